/// <summary>
/// Movable refinery prop that exposes its world handle for moving.
/// </summary>
public class RefineryBehavior : PropBehaviour, IAmMovable
{
	public RefineryBehavior()
		: base(PropPrototypeId.Refinery)
	{
	}

	public PropHandle GetHandle()
	{
		return propHandle;
	}
}
