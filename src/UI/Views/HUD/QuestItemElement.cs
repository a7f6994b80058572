/*
 * HUD entry for one quest objective with a title label and a description label; an empty
 * description hides its label. SetOffScreen and SetOnScreen add and remove the offscreen class.
 */
using UnityEngine.UIElements;

public class QuestItemElement : VisualElement
{
    public new class UxmlFactory : UxmlFactory<QuestItemElement>
    { }
    
    public string title
    {
        get => this.Query<Label>().First().text;
        set => this.Query<Label>().First().text = value;
    }

    public string description
    {
        get => this.Query<Label>().AtIndex(1).text;
        set
        {
            this.Query<Label>().AtIndex(1).text = value;
            this.Query<Label>().AtIndex(1).style.display = value != "" ? DisplayStyle.Flex : DisplayStyle.None;
        }
    }

    public QuestItemElement()
    {
        var titleLabel = new Label()
        {
            text = "Quest objective"
        };
        titleLabel.AddToClassList("quest-item-title");
        titleLabel.AddToClassList("hudtext-large");
        
        var descriptionLabel = new Label();
        descriptionLabel.AddToClassList("quest-item-description");

        Add(titleLabel);
        Add(descriptionLabel);

        // This must come after both Add calls, because the setter finds the description as the
        // second Label. The empty value makes it start hidden.
        description = "";
    }

    public void SetOffScreen()
    {
        AddToClassList("offscreen");
    }

    public void SetOnScreen()
    {
        RemoveFromClassList("offscreen");
    }
}
