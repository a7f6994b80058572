/*
 * Research node whose indicator shows whether hack spikes are unlocked; it also reports itself as
 * always interactable, with a fixed prompt.
 */
using UnityEngine;

public class ResearchNodeUnlockHackSpikesBehavior : ResearchNodeBehaviour, IInteractable
{
	public ResearchNodeUnlockHackSpikesBehavior()
		: base(PropPrototypeId.ResearchNodeUnlockHackSpikes)
	{
	}

	protected override void UpdateActiveIndicator()
	{
		// Called from the base class's staggered 12-tick update.
		activeIndicator.SetState(SystemHolder.instance.world.data.researchData.getUnlocked(ResearchId.HackSpikes));
	}

	public string GetVerb()
	{
		return "Research Node: Unlock Hack Spike recipe";
	}

	public void Interact(InteractionMode interactionMode)
	{
	}

	public bool IsInteractable(InteractionMode interactionMode)
	{
		return true;
	}

	public GameObject GetGameObject()
	{
		return gameObject;
	}
}
