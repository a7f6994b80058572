/*
 * Tool that places lamps on surfaces and removes existing ones. Each frame ModeUpdate finds a
 * placement surface ahead of the interactor and casts a separate ray for a lamp to remove, then
 * updates the click prompts. A left click queues a lamp placement that is charged a LightUnit
 * item, and a right click disintegrates the lamp that was hit.
 */
using UnityEngine;
using UnityEngine.UIElements;
using VisualElements;

public class LightPlacerInteraction : InteractionMode
{
    private PropPrototypeId propPrototypeId;

    public LayerMask placableLayers;
    public LayerMask blockingLayers;

    public LayerMask layersToSearchForDestroy;

    Utils.PlacementInfo lastInfo;

    public override ResearchId requiredResearch => ResearchId.Lights;

    public override string GetUIID()
    {
        return "light-mode";
    }

    public override string GetEnglishName()
    {
        return "Spawn Light mode";
    }      

    public override void SetupMode(VisualElement root)
    {
        base.SetupMode(root);
        // The prototype is fixed here, so this mode only places PlaceableLamp props.
        propPrototypeId = PropPrototypeId.PlaceableLamp;
    }   

    public override void ActivateMode()
    {
        base.ActivateMode();
        // Replaces the English name written by base.ActivateMode with the prototype id's name.
        ChangeModeText(propPrototypeId.ToString());
    }

    public override void ModeUpdate()
    {
        Utils.PlacementInfo info = Utils.GetAttachSurfaceAtCursor(interactorTransform.position, interactorTransform.forward, interactDistance, placableLayers | blockingLayers);
        PlaceableLampBehavior prop = null;

        ChangeLeftClickPrompt(info.valid ? "(LMB) Place Light" : "");

        // This ray adds layersToSearchForDestroy, and a lamp counts only if the first collider hit
        // carries PlaceableLampBehavior.
        if (Physics.Raycast(
            new Ray(interactorTransform.position, interactorTransform.forward),
            out RaycastHit hit,
            interactDistance,
            placableLayers | blockingLayers | layersToSearchForDestroy))
        {
            prop = hit.collider.GetComponent<PlaceableLampBehavior>();
        }

        ChangeRightClickPrompt(prop != null ? "(RMB) Remove Lamp" : "");

        // The mode label is cleared as soon as there is something to place on or remove.
        if (prop != null || info.valid)
        {
            ChangeModeText("");
        }

        // Inventory is checked here, while the charge itself travels in the action's cost field.
        // Placement wins over removal when both are possible in one frame.
        if (Input.GetMouseButtonDown(0) && info.valid && SystemHolder.instance.world.data.inventory.getCount(InventoryItemPrototypeId.LightUnit) > 0)
        {
            SystemHolder.instance.inputActionManager.add(new PlacePropWithCostData
            {
                propPrototypeId = propPrototypeId,
                position = info.position,
                eulerRotation = Utils.alignObjectToSurface(info.normal),
                cost = InventoryItemPrototypeId.LightUnit,
            });
        }
        else if(Input.GetMouseButtonDown(1) && prop != null)
        {
            prop.GetComponent<IDisintegrate>().Disintegrate(this);
        }
    }
}
