/*
 * Tool for picking up a placed prop and moving it elsewhere. While nothing is selected, ModeUpdate
 * looks for an IAmMovable under the camera, and a left click records the prop's network identifier
 * and handle. While something is selected, a hologram follows the surface under the camera and the
 * scroll wheel turns it. A right click cancels, and a left click queues a MovePropData if the
 * hologram is in range. The hologram is created once in SetupMode and afterwards only shown or
 * hidden.
 */
using UnityEngine;
using UnityEngine.UIElements;
using VisualElements;

/// <summary>
/// Implemented by whatever this tool can pick up. BeforeDeleted defaults to doing nothing and is
/// called just before the move action is queued.
/// </summary>
public interface IAmMovable
{
    public PropHandle GetHandle();

    public void BeforeDeleted()
    {
    }
}

public class MoveObjectInteraction : InteractionMode
{
    public float interactionRange = 10f;

    /// <summary>
    /// Network identity of the held prop; it is resolved again each frame to detect that the prop
    /// is gone.
    /// </summary>
    PropNetworkIdentifier currentlyMoving;
    /// <summary>
    /// Local handle used to reach the prop's synced game object when the move is committed.
    /// </summary>
    PropHandle selectedHandle;
    // "If" is whether I'm doing something
    bool selectedSomething = false;

    // Holds a pending game object's model while placing.
    GameObject hologramInstance;
    public GameObject hologramPrefab;

    public Camera mainCamera;

    public LayerMask moveableLayers;
    public LayerMask layersToCheckForPlacement;
    public LayerMask interactionBlockingLayers;

    /// <summary>
    /// Accumulated yaw in degrees applied to the hologram; it persists across selections, so a new
    /// pick starts at the previous rotation.
    /// </summary>
    public float rotationAmount = 37f;
    /// <summary>
    /// Degrees added per unit of scroll delta; e.g. a delta of 1 turns the hologram by 6 degrees.
    /// </summary>
    private const float rotateSpeed = 6f;

    public override ResearchId requiredResearch => ResearchId.MachineMoving;

    public override string GetUIID()
    {
        return "move-mode";
    }

    public override string GetEnglishName()
    {
        return "Move Machine mode";
    }

    public void Awake()
    {
        // The camera must be a child of this object, because every aim ray in this mode starts
        // from it.
        mainCamera = GetComponentInChildren<Camera>();
        SUtil.ReleaseAssert(mainCamera != null, "");
    }

    public override void SetupMode(VisualElement root)
    {
        base.SetupMode(root);
        hologramInstance = Instantiate(hologramPrefab);
    }

    public override void ActivateMode()
    {
        base.ActivateMode();
        ChangeModeText("Move Object mode");
        // Shows the hologram again when returning to this tool with a move still in progress.
        hologramInstance.SetActive(selectedSomething);
    }

    public override void DeactivateMode()
    {
        base.DeactivateMode();
        hologramInstance.SetActive(false);
    }

    // Update is called once per frame

    public override unsafe void ModeUpdate()
    {
        base.ModeUpdate();

        ChangeLeftClickPrompt("");


        // If the held prop no longer resolves in the world, the selection is dropped for this
        // frame.
        if (selectedSomething && currentlyMoving.tryGet(SystemHolder.instance.world) == null)
        {
            selectedSomething = false;

            return;
        }

        if (!selectedSomething)
        {
            IAmMovable currentlyPointingAt = Utils.CheckMovableEndUnderCursor(
                mainCamera.transform.position,
                mainCamera.transform.forward,
                interactionRange,
                moveableLayers | interactionBlockingLayers);

            if (currentlyPointingAt != null)
            {
                World world = SystemHolder.instance.world;
                PropHandle handle = currentlyPointingAt.GetHandle();
                // world.get returns a pointer to the prop's data, which is why this method is
                // declared unsafe.
                PropPrototypeId type = world.get(handle)->prototypeId;
                ChangeLeftClickPrompt($"LMB: Start moving ({type})");

                if (Input.GetMouseButtonDown(0))
                {
                    // The identifier both proves the prop still exists and names it in the move
                    // action; the handle is kept to reach its synced object.
                    currentlyMoving = new PropNetworkIdentifier(world.get(handle));
                    selectedHandle = handle;
                    selectedSomething = true;
                    hologramInstance.SetActive(true);
                }
            }
        }
        else
        {
            if (selectedSomething)
            {
                //Cancel movement of selected prop
                if (Input.GetMouseButtonDown(1))
                {
                    selectedSomething = false;
                    hologramInstance.SetActive(false);
                    return;
                }

                //Raycast from cursor
                Utils.PlacementInfo info = Utils.GetAttachSurfaceAtCursor(
                    mainCamera.transform.position,
                    mainCamera.transform.forward,
                    5000,
                    layersToCheckForPlacement);

                // Without a surface hit, the hologram keeps its last pose and no move can be
                // committed.
                if (!info.valid) return;


                //Rotate the hologram if you scroll around
                rotationAmount += Input.mouseScrollDelta.y * rotateSpeed;



                //Position the hologram
                hologramInstance.transform.position = info.position + info.normal * 0.01f;
                // LookAt aims the forward axis along the surface normal, and the 90-degree pitch
                // then turns local up onto that normal.
                hologramInstance.transform.LookAt(info.position + info.normal);
                //Always rotate it 90 down because idk why
                hologramInstance.transform.Rotate(new Vector3(90, 0, 0));
                // The yaw turns about local up, which now lies along the surface normal.
                hologramInstance.transform.Rotate(new Vector3(0, rotationAmount, 0));

                // Range is measured from this object to the hologram, so a surface found by the
                // long cast can still be refused.
                if (!HologramInInteractionRange()) return;

                if (Input.GetMouseButtonDown(0))
                {
                    // BeforeDeleted runs on the prop's synced object before the move is queued.
                    SystemHolder.instance.syncer.propSyncer.tryGet(selectedHandle).GetComponent<IAmMovable>().BeforeDeleted();
                    //Move the prop
                    SystemHolder.instance.inputActionManager.add(
                        new MovePropData
                        {
                            prop = currentlyMoving,
                            position = info.position,
                            eulerRotation = hologramInstance.transform.eulerAngles
                        }
                    );
                    // Resets to a default identifier, so the moved prop is no longer tracked.
                    currentlyMoving = new PropNetworkIdentifier();
                    hologramInstance.SetActive(false);
                    selectedSomething = false;
                }
            }
        }
    }

    private bool HologramInInteractionRange()
    {
        if (hologramInstance == null)
        {
            return false;
        }

        // The comparison is strict, so a hologram exactly interactionRange away counts as out of
        // range.
        return Vector3.Distance(transform.position, hologramInstance.transform.position) < interactionRange;
    }
}
