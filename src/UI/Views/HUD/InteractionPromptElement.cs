/*
 * HUD prompt made of an icon child named icon and one label, usable from UXML through its factory.
 * The action text sets the label and decides whether the whole element is shown.
 */
using UnityEngine;
using UnityEngine.UIElements;

public class InteractionPromptElement : VisualElement
{
    public new class UxmlFactory : UxmlFactory<InteractionPromptElement>
    { }
    
    protected Sprite _icon;
    public Sprite icon
    {
        get => _icon;
        set
        {
            _icon = value;
            // The child is looked up by name on every set, so this depends on the icon built in
            // the constructor.
            this.Q("icon").style.backgroundImage = new StyleBackground(value);
        }
    }
    
    public string action
    {
        get => this.Query<Label>().First().text;
        set
        {
            this.Query<Label>().First().text = value;
            // Only the empty string hides the element; any other value, null included, shows it.
            style.display = value != "" ? DisplayStyle.Flex : DisplayStyle.None;
        }
    }
    
    public InteractionPromptElement()
    {
        var icon = new VisualElement
        {
            name = "icon"
        };
        icon.AddToClassList("icon-32");
        icon.AddToClassList("prompt");
        var actionName = new Label()
        {
            name = "action"
        };
        actionName.AddToClassList("hudtext");

        Add(icon);
        Add(actionName);
    }
}
