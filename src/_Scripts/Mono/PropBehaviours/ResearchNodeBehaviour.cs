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
		ulong num = 12L;
		if ((ulong)base.gameObject.GetInstanceID() % num != SystemHolder.instance.world.data.currentTick % num)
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
