/*
 * Interaction mode that raycasts from the interactor's forward direction up to interactDistance
 * and shows the hit IInteractable's verb as the left-click prompt. A left-click press calls
 * Interact when the target accepts this mode.
 */
using UnityEngine;

public class FingerInteraction : InteractionMode
{
    public override ResearchId requiredResearch => ResearchId.Base;

    public override string GetUIID()
    {
        return "finger-mode";
    }

    public override string GetEnglishName()
    {
        return "Finger mode";
    }

    public override void ModeUpdate()
    {
        IInteractable interactable = null;
        if (Physics.Raycast(new Ray(interactorTransform.position, interactorTransform.forward), out RaycastHit hit, interactDistance))
        {
            // Looks only on the hit collider's own object.
            interactable = hit.collider.GetComponent<IInteractable>();
        }

        ChangeLeftClickPrompt(interactable != null ? interactable.GetVerb() : "");

        if (Input.GetMouseButtonDown(0) && interactable != null && interactable.IsInteractable(this))
        {
            interactable.Interact(this);
        }
    }
}
