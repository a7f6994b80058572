/// <summary>
/// Movable end-goal sink prop that exposes its handle. Each frame it looks up its world prop,
/// returning if the prop is absent, and counts the nodes whose satisfied flag is set.
/// </summary>
public class EndGoalSinkBehaviour : PropBehaviour, IAmMovable
{
	public FluidPrototypeId startingInput = FluidPrototypeId.Matter;

	public override void Update()
	{
		base.Update();
		int satisfiedNodes = 0;
		unsafe
		{
			Prop* prop = SystemHolder.instance.world.tryGet(propHandle);
			if (prop == null)
			{
				return;
			}
			for (int i = 0; i < prop->nodeCount; i++)
			{
				if (SystemHolder.instance.world.get(prop->getNode(i))->satisfied)
				{
					satisfiedNodes++;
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
