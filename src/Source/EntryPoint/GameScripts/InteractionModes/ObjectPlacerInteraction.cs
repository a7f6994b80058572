/*
 * Tool for placing machines chosen from a fixed list of prop types. SetupMode builds a small
 * toolbar with one icon per option between Q and E key glyphs, and ActivateMode and DeactivateMode
 * attach and detach that toolbar under the tool-name holder. Each frame ModeUpdate moves a
 * hologram to the surface ahead of the interactor, sets the left-click prompt, queues a
 * PlacePropUsingItemData on left click and steps the selection with Q and E. lastInfo carries the
 * last valid surface from DoPlacementHologram to PlaceNewHologram, and the hologram exists only
 * while a valid surface is found.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UIElements;
using VisualElements;

public class ObjectPlacerInteraction : InteractionMode
{
    public float maxPlacementDistance = 5f;
    public GameObject hologram;
    public GameObject hologramPrefab;
    /// <summary>
    /// Index into buildingOptions; it persists across activations, so the last chosen machine stays
    /// selected.
    /// </summary>
    protected int currentPlaceableIndex = 0;
    public LayerMask layersToCheck;
    /// <summary>
    /// This order sets both the toolbar icon order and the Q/E cycle, and each entry's lowercase
    /// name selects its icon sprite.
    /// </summary>
    PropPrototypeId[] buildingOptions = new PropPrototypeId[]
    {
        PropPrototypeId.BioVat,
        PropPrototypeId.Reducer,
        PropPrototypeId.Loom,
        PropPrototypeId.NanitePress,
        PropPrototypeId.Cauldron,
        PropPrototypeId.PipeMaker,
        PropPrototypeId.PlaceableLamp
    };

    public override ResearchId requiredResearch => ResearchId.MachineMoving;

    protected Utils.PlacementInfo lastInfo;
    protected ToolbarElement prefabBar;
    private VisualElement prefabBarHolder;

    public override string GetUIID()
    {
        return "placer-mode";
    }

    public override string GetEnglishName()
    {
        return "Object Placer mode";
    }

    public override void SetupMode(VisualElement root)
    {
        base.SetupMode(root);
        prefabBar = new ToolbarElement
        {
            name = "prefab-toolbar"
        };
        prefabBar.AddToClassList("small");

        var leftPrompt = new VisualElement
        {
            name = "left-prompt"
        };
        leftPrompt.AddToClassList("prompt");
        // The Q and E glyphs bracket the icons, matching the keys that ModeUpdate reads to change
        // the selection.
        leftPrompt.style.backgroundImage = new StyleBackground(Resources.Load<Sprite>("KeyboardGlyphs/Default/keyboard_q"));
        var rightPrompt = new VisualElement
        {
            name = "left-prompt"
        };
        rightPrompt.AddToClassList("prompt");
        rightPrompt.style.backgroundImage = new StyleBackground(Resources.Load<Sprite>("KeyboardGlyphs/Default/keyboard_e"));

        prefabBar.Add(leftPrompt);

        int i = 0;
        foreach (var building in buildingOptions)
        {
            var newButton = new VisualElement
            {
                name = "icon-" + building.ToString().ToLower()
            };
            newButton.AddToClassList("square-icon");
            // Icons load from Sprites/icon- plus the lowercase prop name; e.g. BioVat loads
            // Sprites/icon-biovat.
            newButton.style.backgroundImage = new StyleBackground(Resources.Load<Sprite>("Sprites/icon-" + building.ToString().ToLower()));
            prefabBar.AddSelectableElementToArray(newButton);
            i++;
        }

        prefabBar.Add(rightPrompt);

        prefabBarHolder = new VisualElement();
        prefabBarHolder.style.height = new StyleLength(StyleKeyword.Auto);
        // Auto height with flexShrink 0 keeps the holder at its content size inside the tool-name
        // area.
        prefabBarHolder.style.flexShrink = new StyleFloat(0);

        // The holder is added once, and only prefabBar is added and removed on activation, so the
        // bar returns to the same place in the layout.
        toolNameElement.Add(prefabBarHolder);
    }

    private void DoPlacementHologram()
    {
        // The hologram is created lazily and destroyed when the surface is lost, so its existence
        // means a valid target was found this frame.
        if (hologram == null) SpawnHologram();

        Utils.PlacementInfo info = Utils.GetAttachSurfaceAtCursor(interactorTransform.position, interactorTransform.forward, maxPlacementDistance, layersToCheck);
        if (info.valid)
        {
            //Position the hologram
            hologram.transform.position = info.position;
            hologram.transform.LookAt(info.position + info.normal);
            //Always rotate it 90 down because idk why
            hologram.transform.Rotate(new Vector3(90, 0, 0));

            // lastInfo changes only on valid hits, so after a miss it still holds the previous
            // spot.
            lastInfo = info;
        }
        else
        {
            if (hologram != null)
            {
                Destroy(hologram.gameObject);
                hologram = null;
            }
        }
    }

    private void SpawnHologram()
    {
        hologram = Instantiate(hologramPrefab);
    }

    protected virtual void ChangeSelection(int step)
    {
        // Adding Length before the modulo keeps a step of -1 from index 0 in range: (7 + 0 - 1) %
        // 7 = 6, the last option.
        int newIndex = (buildingOptions.Length + currentPlaceableIndex + step) % buildingOptions.Length;

        if(newIndex == currentPlaceableIndex)
        {
            return;
        }

        currentPlaceableIndex = newIndex;

        prefabBar.SelectByIndex(newIndex);
    }

    protected virtual void PlaceNewHologram()
    {
        // lastInfo is null after a placement until DoPlacementHologram finds a surface again.
        if (lastInfo == null) return;

        if (lastInfo.valid)
        {
            SystemHolder.instance.inputActionManager.add(new PlacePropUsingItemData
            {
                propPrototypeId = buildingOptions[currentPlaceableIndex],
                position = lastInfo.position,
                eulerRotation = Utils.alignObjectToSurface(lastInfo.normal)
            });

            // The hologram is discarded here, and DoPlacementHologram creates a new one on the
            // next frame.
            Destroy(hologram);
            hologram = null;
            lastInfo = null;
        }
    }

    public override void ActivateMode()
    {
        base.ActivateMode();

        prefabBarHolder.Add(prefabBar);
        // Reapplies the stored selection so the highlight is correct after the bar is reattached.
        prefabBar.SelectByIndex(currentPlaceableIndex);
    }

    public override void DeactivateMode()
    {
        base.DeactivateMode();

        prefabBarHolder.Remove(prefabBar);
        if (hologram != null)
        {
            Destroy(hologram.gameObject);
            hologram = null;
        }
        enabled = false;
    }

    // Update is called once per frame
    public override void ModeUpdate()
    {
        // Runs first, so the hologram and lastInfo reflect this frame's aim before the prompts and
        // clicks use them.
        DoPlacementHologram();

        ChangeLeftClickPrompt("");

        if (hologram != null)
        {
            if (lastInfo == null) return;

            if (lastInfo.valid)
            {
                ChangeLeftClickPrompt("LMB: Place " + buildingOptions[currentPlaceableIndex].ToString());
            }
            else
            {
                ChangeLeftClickPrompt("Placement Blocked");
            }
        }

        // This requires a hologram, which exists only when a valid surface was found this frame.
        if (Input.GetMouseButtonDown(0) && hologram != null)
        {
            PlaceNewHologram();
        }

        // Q steps back and E steps forward, wrapping at both ends.
        if (Input.GetKeyDown(KeyCode.Q))
        {
            ChangeSelection(-1);
        }
        if (Input.GetKeyDown(KeyCode.E))
        {
            ChangeSelection(1);
        }
    }
}
