/// <summary>
/// Base for doors whose animation follows their world prop. A door opens when needsItem is set and
/// upgrade slot 0 is filled, or when needsFluid is set and any node is satisfied; with neither flag
/// set it stays shut. resetVisualisation applies the state at once, while Update calls SetState
/// only when the state changes, tracked in lastOpen. Example: needsFluid with nodes 0 and 1, where
/// only node 1 is satisfied, makes the door open.
/// </summary>
public abstract class DoorBehaviour : PropBehaviour
{
	public BaseIndicator doorAnimIndicator;

	protected bool lastOpen;

	public bool needsItem;

	public bool needsFluid;

	public override void resetVisualisation()
	{
		base.resetVisualisation();
		unsafe
		{
			if (SystemHolder.instance.world.tryGet(propHandle, PropPrototypeId) != null)
			{
				lastOpen = ShouldBeOpen();
				doorAnimIndicator.SetState(lastOpen);
			}
		}
	}

	public override void Update()
	{
		unsafe
		{
			if (SystemHolder.instance.world.tryGet(propHandle, PropPrototypeId) == null)
			{
				return;
			}
			bool shouldBeOpen = ShouldBeOpen();
			if (shouldBeOpen != lastOpen)
			{
				lastOpen = shouldBeOpen;
				doorAnimIndicator.SetState(lastOpen);
			}
		}
	}

	private bool ShouldBeOpen()
	{
		unsafe
		{
			Prop* prop = SystemHolder.instance.world.tryGet(propHandle, PropPrototypeId);
			if (prop == null)
			{
				return false;
			}
			bool fluidSatisfied = false;
			bool itemInserted = false;
			if (needsFluid)
			{
				for (int i = 0; i < prop->nodeCount; i++)
				{
					if (SystemHolder.instance.world.get(prop->getNode(i))->satisfied)
					{
						fluidSatisfied = true;
					}
				}
			}
			if (needsItem)
			{
				itemInserted = prop->getUpgraded(0);
			}
			return (needsItem && itemInserted) || (needsFluid && fluidSatisfied);
		}
	}

	protected DoorBehaviour(PropPrototypeId propPrototypeId)
		: base(propPrototypeId)
	{
	}
}
