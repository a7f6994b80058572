/*
 * HUD element with a large location label and a sub-location label. Setting either text removes
 * the toast class and starts a timer. UpdateElement, which the owner must call repeatedly, adds
 * toast back once displaySeconds have passed.
 */
using UnityEngine;
using UnityEngine.UIElements;

public class LocationDisplayElement : VisualElement
{
    public new class UxmlFactory : UxmlFactory<LocationDisplayElement>
    { }
    
    public string location
    {
        get => this.Query<Label>().First().text;
        set
        {
            this.Query<Label>().First().text = value;
            ToastOut();
        }
    }

    public string subLocation
    {
        get => this.Query<Label>().AtIndex(1).text;
        set
        {
            this.Query<Label>().AtIndex(1).text = value;
            ToastOut();
        }
    }

    float lastChangedTime;
    
    const float displaySeconds = 2f;

    public LocationDisplayElement()
    {
        // -1 means no timer is running, so UpdateElement does nothing until a text is first set.
        lastChangedTime = -1;
        var loc = new Label()
        {
            name = "location"
        };
        loc.AddToClassList("hudtext-large");
        var subLoc = new Label()
        {
            name = "sub-location"
        };

        Add(loc);
        Add(subLoc);
    }
    
    private void ToastOut()
    {
        RemoveFromClassList("toast");
        lastChangedTime = Time.time;
    }

    private void ToastIn()
    {
        AddToClassList("toast");
        lastChangedTime = -1;
    }

    public void UpdateElement()
    {
        // A text set at 30 s gets toast added on the first update after 32 s, and the timer then
        // resets to -1.
        if (lastChangedTime > -1 && Time.time > lastChangedTime + displaySeconds)
        {
            ToastIn();
        }
    }
}
