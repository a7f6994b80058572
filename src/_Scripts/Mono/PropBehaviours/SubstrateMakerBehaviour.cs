/*
 * Substrate maker prop that hands out substrate from a world-wide pool. Availability is read from
 * PropLogic each time it is needed, so the prompt, interactability and both indicators follow the
 * same count. Interact only queues a collect action.
 */
using UnityEngine;

public class SubstrateMakerBehaviour : PropBehaviour, IInteractable
{
	public BaseIndicator substrateReadyIndicator;

	public BaseContinuousIndicator substrateProgressIndicator;

	public override void Awake()
	{
		base.Awake();
		substrateReadyIndicator.Init(false);
	}

	public SubstrateMakerBehaviour()
		: base(PropPrototypeId.SubstrateMaker)
	{
	}

	public string GetVerb()
	{
		if (PropLogic.getAvailableSubstrates(SystemHolder.instance.world) <= 0)
		{
			return "No Substrate";
		}
		return "Take Substrate";
	}

	public void Interact(InteractionMode interactionMode)
	{
		// Queues a default collect action without checking availability here.
		SystemHolder.instance.inputActionManager.add(default(CollectSubstrateData));
	}

	public bool IsInteractable(InteractionMode interactionMode)
	{
		return PropLogic.getAvailableSubstrates(SystemHolder.instance.world) > 0;
	}

	public GameObject GetGameObject()
	{
		return gameObject;
	}

	public override void Update()
	{
		base.Update();
		bool substrateAvailable = PropLogic.getAvailableSubstrates(SystemHolder.instance.world) > 0;
		// Progress shows the next substrate's completion while none is ready, and stays at 1 once
		// one is available.
		float completion = (substrateAvailable ? 1f : PropLogic.GetNextSubstrateCompletion(SystemHolder.instance.world));
		substrateReadyIndicator.SetState(substrateAvailable);
		substrateProgressIndicator.SetState(substrateAvailable ? 1f : completion);
	}
}
