public class EndGoalSinkBehaviour : PropBehaviour, IAmMovable
{
	public FluidPrototypeId startingInput = FluidPrototypeId.Matter;

	public override void Update()
	{
		base.Update();
		int num = 0;
		unsafe
		{
			Prop* ptr = SystemHolder.instance.world.tryGet(propHandle);
			if (ptr == null)
			{
				return;
			}
			for (int i = 0; i < ptr->nodeCount; i++)
			{
				NodeHandle nodeHandle = ptr->getNode(i);
				if (SystemHolder.instance.world.get(nodeHandle)->satisfied)
				{
					num++;
				}
			}
		}
	}

	public EndGoalSinkBehaviour()
		: base(PropPrototypeId.EndGoalSink)
	{
	}

	public PropHandle GetHandle()
	{
		return propHandle;
	}
}
