/*
 * Fetches the root visual element of the scene's ScreenUIHolder UIDocument in Awake and keeps it
 * in a public field; a ScreenUIHolder carrying a UIDocument must exist by then.
 */
using UnityEngine;
using UnityEngine.UIElements;

public class PlayerHudController : MonoBehaviour
{
    public VisualElement rootVisualElement;

    void Awake()
    {
        rootVisualElement = FindObjectOfType<ScreenUIHolder>().
            GetComponent<UIDocument>().rootVisualElement;
    }
}
