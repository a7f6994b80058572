/*
 * List of InventoryItemElement rows that passes each update to every row and shows or hides all
 * titles together. Every direct child must be an InventoryItemElement, or the casts throw.
 */
using UnityEngine.UIElements;

public class InventoryListElement : VisualElement
{
    public new class UxmlFactory : UxmlFactory<InventoryListElement>
    { }

    /// <summary>
    /// Names start shown, so the first ToggleNames hides them.
    /// </summary>
    private bool namesDisplayed = true;

    public void UpdateElement()
    {
        foreach (var item in this.hierarchy.Children())
        {
            ((InventoryItemElement)item).UpdateItem();
        }
    }

    public void ToggleNames()
    {
        namesDisplayed = !namesDisplayed;

        foreach (var item in this.hierarchy.Children())
        {
            ((InventoryItemElement)item).SetNameVisibility(namesDisplayed);
        }
    }
}
