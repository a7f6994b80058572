/*
 * Keeps the list of unlocked tool modes, draws them as a numbered toolbar and passes per-frame
 * updates to the selected one. Awake sets every mode up against the shared UIDocument, enables
 * FingerInteraction (or all modes with DEBUG_UNLOCK) and selects the first. Unless DEBUG_UNLOCK is
 * set, Update compares each mode's research unlock state with the previous frame's snapshot and
 * enables or disables the modes that changed. It then handles number keys and calls ModeUpdate on
 * the current mode. currentModeIndex indexes activeModes, with -1 meaning no selection, and the
 * toolbar is rebuilt whenever activeModes changes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UIElements;
using VisualElements;

public class InteractionModeSelector : MonoBehaviour
{
    List<InteractionMode> activeModes = new List<InteractionMode>();
    public List<InteractionMode> allModes;

    /// <summary>
    /// -1 means nothing is selected; Update then selects index 0 on its next pass.
    /// </summary>
    int currentModeIndex = -1;
    public UIDocument uiRoot;

    VisualElements.ToolbarElement toolbar;

    public bool DEBUG_UNLOCK = false;

    /// <summary>
    /// Previous frame's research state, compared against the live data to detect modes that became
    /// unlocked or locked.
    /// </summary>
    ResearchData lastResearchData;

    private void Awake()
    {
        foreach (var mode in allModes)
        {
            mode.SetupMode(uiRoot.rootVisualElement);
        }

        foreach (var mode in allModes)
        {
            // FingerInteraction is enabled here regardless of research; with DEBUG_UNLOCK every
            // mode is.
            if (mode is FingerInteraction || DEBUG_UNLOCK)
            {
                enableMode(mode);
            }
        }

        // Indexes activeModes[0] directly, so at least one mode must have been enabled above.
        SkipToMode(0);
    }

    void setupUi(int newSelectedModeIndex)
    {
        Debug.Log("Setup UI");

        // The toolbar shares the bottom-center holder that InteractionMode uses for the tool-name
        // label.
        VisualElement toolHolder = uiRoot.rootVisualElement.Q<VisualElement>("bottom-center");

        if (toolbar != null)
        {
            // The toolbar is rebuilt from scratch rather than patched, so its order always matches
            // activeModes.
            toolHolder.Remove(toolbar);
        }

        if (activeModes.Count == 0)
        {
            SUtil.ReleaseAssert(newSelectedModeIndex == -1, "");
            currentModeIndex = -1;
            return;
        }

        // Add toolbar
        toolbar = new ToolbarElement
        {
            name = "mode-toolbar"
        };

        // Numbering starts at 1 to match the key array in Update; e.g. the third mode shows 3 and
        // is chosen with Alpha3.
        int i = 1;
        foreach (var mode in activeModes)
        {
            VisualElement button = new VisualElement { name = "icon-" + mode.uiID };
            button.AddToClassList("square-icon");
            button.style.backgroundImage = new StyleBackground(mode.toolbarSprite);
            button.Add(new Label { text = i.ToString() });
            toolbar.AddSelectableElementToArray(button);
            i++;
        }

        toolHolder.Add(toolbar);
    }

    void enableMode(InteractionMode mode)
    {
        // Duplicates are ignored, so repeated enables leave the list unchanged.
        if (activeModes.Contains(mode))
        {
            return;
        }

        activeModes.Add(mode);

        //Adding to the end doesn't shift the existing selection around
        setupUi(0);
    }

    void disableMode(InteractionMode mode)
    {
        if (!activeModes.Contains(mode))
        {
            return;
        }

        int newIndex;
        // A removed selected mode is deactivated first, and a replacement index is derived from
        // its old position; e.g. with 4 modes and index 3 selected, 3 % 3 gives 0, which wraps to
        // the first remaining mode.
        if (activeModes[currentModeIndex] == mode)
        {
            mode.DeactivateMode();
            newIndex = (activeModes.Count == 1) ? -1 : (currentModeIndex % (activeModes.Count - 1));
            activeModes.Remove(mode);
            currentModeIndex = -1;
        }
        //Selection may shift around, because there were some things in front of selected mode
        else
        {
            // The selected mode stays active, but its index drops by one if the removed mode sat
            // before it, so it is looked up again after removal.
            var activatedMode = activeModes[currentModeIndex];
            activeModes.Remove(mode);
            currentModeIndex = activeModes.IndexOf(activatedMode);
            newIndex = currentModeIndex;
        }

        setupUi(newIndex);
        // Only the selected-mode branch leaves currentModeIndex at -1, so only that branch
        // activates a replacement here.
        if (currentModeIndex == -1 && newIndex != -1)
            SkipToMode(newIndex);
    }

    void setModeEnabled(InteractionMode mode, bool enabled)
    {
        if (enabled)
        {
            enableMode(mode);
        }
        else
        {
            disableMode(mode);
        }
    }

    // Update is called once per frame
    void Update()
    {
        World world = SystemHolder.instance.world;

        if (!DEBUG_UNLOCK)
        {
            foreach (var mode in allModes)
            {
                // Only transitions trigger changes; a mode whose unlock state did not change is
                // left alone.
                if (world.data.researchData.getUnlocked(mode.requiredResearch) !=
                    lastResearchData.getUnlocked(mode.requiredResearch))
                {
                    setModeEnabled(mode, world.data.researchData.getUnlocked(mode.requiredResearch));

                    //Redo the UI
                    // Something changed, so evaluate everything
                    if (currentModeIndex >= activeModes.Count || activeModes[currentModeIndex].GetType() == mode.GetType())
                    {
                        // Clearing the index makes the check below select index 0 in this same
                        // frame.
                        currentModeIndex = -1;
                    }
                }
            }

            // The snapshot is taken after the loop, so every mode is compared with the same
            // previous state.
            lastResearchData = world.data.researchData;
        }


        if (currentModeIndex == -1)
        {
            SkipToMode(0);
            return;
        }

        // Alpha1 maps to index 0 and Alpha0 to index 9, so at most ten modes can be reached by
        // keyboard.
        KeyCode[] numbers = new KeyCode[]
        {
            KeyCode.Alpha1, KeyCode.Alpha2, KeyCode.Alpha3, KeyCode.Alpha4, KeyCode.Alpha5, KeyCode.Alpha6, KeyCode.Alpha7, KeyCode.Alpha8, KeyCode.Alpha9, KeyCode.Alpha0,
        };
        for (int i = 0; i < Math.Min(activeModes.Count, numbers.Length); i++)
        {
            if (Input.GetKeyDown(numbers[i]))
            {
                if (!(activeModes.Count < i))
                {
                    // Pressing the key of the mode that is already selected does nothing.
                    if (currentModeIndex != i)
                    {
                        // Return so the newly activated mode gets its first ModeUpdate on the next
                        // frame.
                        SkipToMode(i);
                        return;
                    }
                }
            }
        }

        if (activeModes[currentModeIndex] != null)
        {
            activeModes[currentModeIndex].ModeUpdate();
        }
    }

    /// <summary>
    /// Callers pass an index within activeModes. The current mode is deactivated before the new one
    /// is activated, and the toolbar highlight and currentModeIndex then follow the new index.
    /// </summary>
    void SkipToMode(int mode)
    {
        if (currentModeIndex != -1)
        {
            activeModes[currentModeIndex].DeactivateMode();
        }

        InteractionMode newMode = activeModes[mode];

        if (currentModeIndex != -1 && newMode == activeModes[currentModeIndex])
        {
            return;
        }

        newMode.ActivateMode();

        toolbar.SelectByIndex(mode);

        currentModeIndex = mode % activeModes.Count;
    }

    public void ResetMode()
    {
        // Runs deactivate and then activate on the selected mode, which rebuilds its HUD label and
        // prompts from scratch.
        var newMode = activeModes[currentModeIndex];
        if (currentModeIndex != -1)
        {
            newMode.DeactivateMode();
        }
        newMode.ActivateMode();

        toolbar.SelectByIndex(currentModeIndex);
    }

    void ChangeMode(int step)
    {
        // Adding Count before the modulo keeps negative steps in range; e.g. with 3 modes, index 0
        // and step -1, (3 + 0 - 1) % 3 = 2.
        SkipToMode((activeModes.Count + currentModeIndex + step) % activeModes.Count);
    }
}
