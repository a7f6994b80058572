/*
 * Tool for building pipes between connection points, using a single pipe hologram (a FakePipeBody)
 * created in SetupMode and reused afterwards. ModeUpdate runs doUpdate and then refreshes the
 * hologram mesh, so changes made to the hologram during the frame are rebuilt once at its end.
 * buildingFromHandle holds the connection point a pipe is being drawn from, or null when none. The
 * private helpers raycast for pipe ends, move the hologram's end point, test a straight path for
 * obstructions and tint the hologram.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UIElements;

public partial class PipeInteraction : InteractionMode
{
    public Camera mainCamera;
    private ConnectionPointBody highlighted;

    private FakePipeBody temporaryPipeBody;
    public GameObject pipeHologramPrefab;

    private float pipePlacementHeight;
    /// <summary>
    /// null means no pipe is currently being drawn.
    /// </summary>
    private ConnectionPointNetworkIdentifier? buildingFromHandle = null;

    public float interactionRange = 10f;
    public float maxPipeLength = 20f;
    public Material goodPlacement;
    public Material badPlacement;
    public LayerMask layersToCheck;
    public LayerMask pipeEndLayer;

    public LayerMask pipesCannotIntersectWith;
    public LayerMask pipeLayer;

    public PlacementTargetProvider.PlacementTypes pipesPlacedOn = PlacementTargetProvider.PlacementTypes.Pipes;

    public bool DEBUG_NO_COST = false;

    public override ResearchId requiredResearch => ResearchId.Pipes;

    public override string GetUIID()
    {
        return "pipe-mode";
    }

    public override string GetEnglishName()
    {
        return "Pipe manipulation mode";
    }

    public override void SetupMode(VisualElement root)
    {
        base.SetupMode(root);

        SUtil.DebugAssert(pipeHologramPrefab != null, "");

        // The hologram is created once here and reused for every pipe this mode draws.
        temporaryPipeBody = Instantiate(pipeHologramPrefab).GetComponent<FakePipeBody>();

        buildingFromHandle = null;
    }

    public override void DeactivateMode()
    {
        base.DeactivateMode();

        // The hologram is invalidated and its mesh refreshed, so the refreshed mesh reflects the
        // invalidated state when the tool is switched away.
        temporaryPipeBody.invalidate();

        buildingFromHandle = null;

        temporaryPipeBody.refreshMesh();
    }

    // Update is called once per frame
    public override void ModeUpdate()
    {
        doUpdate();

        temporaryPipeBody.refreshMesh();
    }

    private bool PipePathIsClear(Transform[] froms, Vector3 startIn, Vector3 end)
    {
        // The sweep starts 0.51 units in from startIn and covers the rest of the path; e.g. a
        // 10-unit path is swept from 0.51 to 10.
        float distance = (startIn - end).magnitude - 0.51f;
        Vector3 direction = (end - startIn).normalized;

        RaycastHit[] results = Physics.SphereCastAll(startIn + direction * 0.51f, 0.125f, direction, distance, pipesCannotIntersectWith);
        foreach (RaycastHit result in results)
        {
            // Hits on the hologram, its children, the source transforms or their children are
            // skipped, and any other hit blocks the path.
            if (result.transform.parent == temporaryPipeBody.transform)
            {
                continue;
            }
            if (froms.ToList().Contains(result.transform))
            {
                continue;
            }
            if (froms.ToList().Contains(result.transform.parent))
            {
                continue;
            }
            if (result.transform == temporaryPipeBody.transform)
            {
                continue;
            }
            return false;
        }

        return true;
    }

    private void UpdatePipeMeshMaterial(bool good)
    {
        temporaryPipeBody.pipeMesh.GetComponent<MeshRenderer>().material = good ? goodPlacement : badPlacement;
    }

    private void StartHighlightingPipeEnd(ConnectionPointBody end)
    {
        if (highlighted)
        {
            StopHighlightingPipeEnd();
        }
        highlighted = end;
    }

    private void StopHighlightingPipeEnd()
    {
        highlighted = null;
    }

    private ConnectionPointBody CheckPipeEndUnderCursor()
    {
        RaycastHit hit;
        // The mask limits the ray to pipeEndLayer, so colliders on other layers in front do not
        // block it.
        if (Physics.Raycast(new Ray(mainCamera.transform.position, mainCamera.transform.forward), out hit, 5000, pipeEndLayer))
        {
            ConnectionInteractionCollider c = hit.collider.GetComponent<ConnectionInteractionCollider>();
            // The collider must carry ConnectionInteractionCollider; otherwise no pipe end is
            // reported.
            if (c == null) return null;
            ConnectionPointBody pipeEnd = c.GetConnectionPoint();
            if (pipeEnd)
            {
                return pipeEnd;
            }
        }

        return null;
    }

    private void UpdateCurrentPipeEndpoint()
    {
        RaycastHit hit;
        // This ray has no layer mask and is limited to interactionRange; on a miss, the end point
        // floats 3 units ahead of the camera.
        if (Physics.Raycast(new Ray(mainCamera.transform.position, mainCamera.transform.forward), out hit, interactionRange))
        {
            temporaryPipeBody.toPos = hit.point;
        }
        else
        {
            temporaryPipeBody.toPos = mainCamera.transform.position + mainCamera.transform.forward * 3f;
        }

        return;
    }
}
