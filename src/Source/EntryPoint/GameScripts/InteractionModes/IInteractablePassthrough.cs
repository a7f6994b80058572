/*
 * Relays every IInteractable call to the IInteractable component on target, so this object answers
 * verb, interaction and ownership queries as if it were target.
 */
using UnityEngine;
public class IInteractablePassthrough : MonoBehaviour, IInteractable
{
    public GameObject target;
    private void Awake()
    {
    }

    public string GetVerb()
    {
        // The component is looked up on each call, so reassigning target takes effect on the next
        // call.
        return target.GetComponent<IInteractable>().GetVerb();
    }

    public void Interact(InteractionMode interactionMode)
    {
        target.GetComponent<IInteractable>().Interact(interactionMode);
    }

    public bool IsInteractable(InteractionMode interactionMode)
    {
        return target.GetComponent<IInteractable>().IsInteractable(interactionMode);
    }

    public GameObject GetGameObject()
    {
        return target.GetComponent<IInteractable>().GetGameObject();
    }
}
