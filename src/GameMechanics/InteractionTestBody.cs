/*
 * Stub IInteractable that returns fixed verb strings, ignores the index and the interaction mode,
 * does nothing on Interact and always reports itself interactable.
 */
using UnityEngine;

public class InteractionTestBody : MonoBehaviour, IInteractable
{
    public string GetVerb()
    {
        return "Action one";
    }

    public string GetIndexedVerb(int index)
    {
        return "Action two";
    }

    public void Interact(InteractionMode interactionMode)
    {
        return;
    }

    public bool IsInteractable(InteractionMode interactionMode)
    {
        return true;
    }

    public GameObject GetGameObject()
    {
        return this.gameObject;
    }
}
