/*
 * Base class for the player's tool modes: InteractionModeSelector calls SetupMode with the HUD
 * root, then ActivateMode, ModeUpdate once per frame and DeactivateMode as the player switches
 * tools. SetupMode caches three HUD holders by name. ActivateMode builds a label and two click
 * prompts whose names are prefixed with uiID, and DeactivateMode removes them again by those same
 * names. Subclasses override GetUIID, GetEnglishName and requiredResearch, and the prompt helpers
 * find their elements through the uiID-based names.
 */
using UnityEngine;
using UnityEngine.UIElements;
using VisualElements;

public abstract class InteractionMode : MonoBehaviour
{
    public float interactDistance = 5f;

    string toolNameHolder = "bottom-center";
    string interactionPromptHolder = "crosshair-left";
    string tooltipHolder = "crosshair-right";

    public Sprite toolbarSprite;
    public Transform interactorTransform;

    protected VisualElement uiRoot;
    protected VisualElement toolNameElement;
    protected VisualElement interactionPromptElement;
    protected VisualElement tooltipElement;

    /// <summary>
    /// Read through the virtual GetUIID, so each subclass's id becomes the prefix of every HUD
    /// element name this class creates and queries.
    /// </summary>
    public string uiID
    {
        get
        {
            return GetUIID();
        }
    }

    public string englishModeName
    {
        get
        {
            return GetEnglishName();
        }
    }

    public abstract ResearchId requiredResearch { get; }

    public virtual string GetUIID()
    {
        return "default-mode";
    }    

    public virtual string GetEnglishName()
    {
        return "Default Interaction mode";
    }
    
    public virtual void SetupMode(VisualElement root)
    {
        uiRoot = root;
        // SetupMode must run before anything else, because every UI helper below dereferences
        // these cached holders.
        tooltipElement = root.Q<VisualElement>(tooltipHolder);
        toolNameElement = root.Q<VisualElement>(toolNameHolder);
        interactionPromptElement = root.Q<VisualElement>(interactionPromptHolder);
    }

    protected void ChangeModeText(string text)
    {
        // The label is created by BuildModeLabel, so this only finds it while the mode is active.
        toolNameElement.Q<Label>(uiID + "-label").text = text;
    }

    protected virtual void ChangeLeftClickPrompt(string text = "")
    {
        var left = interactionPromptElement.Q<InteractionPromptElement>(uiID + "-left-click");
        // Prompts exist only between BuildModeLabel and DestroyModeLabel, so on an inactive mode
        // this is a no-op.
        if (left == null)
        {
            return;
        }
        left.action = text;
    }
    protected virtual void ChangeRightClickPrompt(string text = "")
    {
        var right = interactionPromptElement.Q<InteractionPromptElement>(uiID + "-right-click");
        if (right == null)
        {
            return;
        }
        right.action = text;
    }

    public virtual void ActivateMode()
    {
        Debug.Log("Activate " + GetEnglishName());
        // The label must exist before ChangeModeText, which looks it up by name.
        BuildModeLabel();
        
        ChangeModeText(englishModeName);
        enabled = true;
    }

    public virtual void BuildModeLabel()
    {
        var modeLabel = new Label
        {
            name = uiID + "-label"
        };
        modeLabel.AddToClassList("hudtext");

        toolNameElement.Add(modeLabel);

        var leftClick = Resources.Load<Sprite>("Glyphs/KeyboardMouse/mouse_left");
        var rightClick = Resources.Load<Sprite>("Glyphs/KeyboardMouse/mouse_right");

        interactionPromptElement.Add(new InteractionPromptElement
        {
            name = uiID + "-left-click",
            icon = leftClick,
            action = ""
        });

        interactionPromptElement.Add(new InteractionPromptElement
        {
            name = uiID + "-right-click",
            icon = rightClick,
            action = ""
        });
    }

    public virtual void DeactivateMode()
    {
        DestroyModeLabel();
        enabled = false;
    }

    public void DestroyModeLabel()
    {
        // Lookups use the same uiID-based names BuildModeLabel assigned, so each mode's uiID has
        // to be unique for the right elements to be removed.
        var modeLabel = uiRoot.Q<Label>(uiID + "-label");

        toolNameElement.Remove(modeLabel);

        interactionPromptElement.Remove(uiRoot.Q<InteractionPromptElement>(uiID + "-left-click"));
        interactionPromptElement.Remove(uiRoot.Q<InteractionPromptElement>(uiID + "-right-click"));
    }

    /// <summary>
    /// The selector calls this each frame, only for the selected mode; it is empty by default.
    /// </summary>
    public virtual void ModeUpdate()
    {

    }
}
