/*
 * HUD row for one inventory item: an icon, a count label and a title label. Setting quantity
 * compares the new value with the last one and tags both labels with an up or down class.
 * UpdateItem, called repeatedly by the owning list, removes those tags once changeTime seconds
 * have passed since the change.
 */
using UnityEngine;
using UnityEngine.UIElements;

public class InventoryItemElement : VisualElement
{
    public new class UxmlFactory : UxmlFactory<InventoryItemElement>
    { }
    
    protected Sprite _icon;
    public Sprite icon
    {
        get => _icon;
        set
        {
            _icon = value;
            this.Q("icon").style.backgroundImage = new StyleBackground(value);
        }
    }

    private int oldValue;

    private float lastChangedTime;

    const float changeTime = 0.2f; 
    
    public int quantity
    {
        // Labels are found by position, so the count must stay the first Label child and the title
        // the second. The getter parses the count text back into an int.
        get => int.Parse(this.Query<Label>().First().text);
        set => SetValue(value);
    }
    
    public string title
    {
        get => this.Query<Label>().AtIndex(1).text;
        set => this.Query<Label>().AtIndex(1).text = value;
    }
    
    public InventoryItemElement()
    {
        var icon = new VisualElement
        {
            name = "icon"
        };
        icon.AddToClassList("icon-16");

        var quantityText = new Label()
        {
            name = "count",
            text = "0"
        };

        var nameText = new Label()
        {
            name = "title"
        };

        Add(icon);
        Add(quantityText);
        Add(nameText);
    }

    private void SetValue(int newValue)
    {
        var counter = this.Query<Label>().First();
        var title = this.Query<Label>().AtIndex(1);
            
        // oldValue starts at 0, so a first value of 5 tags up. Setting the same value again leaves
        // the current tags and timer as they are.
        if (newValue > oldValue)
        {
            counter.AddToClassList("up");
            counter.RemoveFromClassList("down");
            
            title.AddToClassList("up");
            title.RemoveFromClassList("down");
            
            lastChangedTime = Time.time;
        }

        if (newValue < oldValue)
        {
            counter.AddToClassList("down");
            counter.RemoveFromClassList("up");
            
            title.AddToClassList("down");
            title.RemoveFromClassList("up");
            
            lastChangedTime = Time.time;
        }
        
        oldValue = newValue;
        counter.text = newValue.ToString();
    }

    public void UpdateItem()
    {
        // -1 marks no pending tags. After a change at 10.0 s, the first update past 10.2 s clears
        // them.
        if (lastChangedTime > -1 && Time.time > lastChangedTime + changeTime)
        {
            this.Query<Label>().First().RemoveFromClassList("up");
            this.Query<Label>().First().RemoveFromClassList("down");
            
            this.Query<Label>().AtIndex(1).RemoveFromClassList("up");
            this.Query<Label>().AtIndex(1).RemoveFromClassList("down");

            lastChangedTime = -1;
        }
    }

    public void SetNameVisibility(bool state)
    {
        this.Query<Label>().AtIndex(1).style.display = state ? DisplayStyle.Flex : DisplayStyle.None;
    }
}
