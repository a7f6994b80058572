/*
 * Paint tool mode available from base research; it sets up its HUD through the base class and does
 * nothing per frame.
 */
using UnityEngine;
using UnityEngine.UIElements;

public class PipePaintTool : InteractionMode
{
    public LayerMask pipeLayer;
    public float interactionRange = 10f;

    public override ResearchId requiredResearch => ResearchId.Base;

    public override string GetUIID()
    {
        return "paint-mode";
    }

    public override string GetEnglishName()
    {
        return "Paint mode";
    }

    // Update is called once per frame
    public override void ModeUpdate()
    {
    }
}
