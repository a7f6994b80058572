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
			bool flag = ShouldBeOpen();
			if (flag != lastOpen)
			{
				lastOpen = flag;
				doorAnimIndicator.SetState(lastOpen);
			}
		}
	}

	private bool ShouldBeOpen()
	{
		unsafe
		{
			Prop* ptr = SystemHolder.instance.world.tryGet(propHandle, PropPrototypeId);
			if (ptr == null)
			{
				return false;
			}
			bool flag = false;
			bool flag2 = false;
			if (needsFluid)
			{
				for (int i = 0; i < ptr->nodeCount; i++)
				{
					NodeHandle nodeHandle = ptr->getNode(i);
					if (SystemHolder.instance.world.get(nodeHandle)->satisfied)
					{
						flag = true;
					}
				}
			}
			if (needsItem)
			{
				flag2 = ptr->getUpgraded(0);
			}
			return (needsItem && flag2) || (needsFluid && flag);
		}
	}

	protected DoorBehaviour(PropPrototypeId propPrototypeId)
		: base(propPrototypeId)
	{
	}
}
