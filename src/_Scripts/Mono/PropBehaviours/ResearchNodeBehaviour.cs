/*
 * Base for research nodes. Every 12 ticks, staggered by instance id, it refreshes socket visuals
 * and, when an indicator is assigned, lets the subclass set that indicator.
 */
using UnityEngine;

public abstract class ResearchNodeBehaviour : PropBehaviour
{
	public BaseIndicator activeIndicator;

	public ResearchNodeBehaviour(PropPrototypeId propPrototypeId)
		: base(propPrototypeId)
	{
	}

	public override void Update()
	{
		ulong updateInterval = 12;
		if ((ulong)gameObject.GetInstanceID() % updateInterval != SystemHolder.instance.world.data.currentTick % updateInterval)
		{
			return;
		}
		updateVisualisation();
		if (activeIndicator != null)
		{
			UpdateActiveIndicator();
		}
	}

	protected virtual void UpdateActiveIndicator()
	{
	}
}
