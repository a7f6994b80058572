/// <summary>
/// Movable loom prop that exposes its world handle for moving.
/// </summary>
public class LoomBehaviour : PropBehaviour, IAmMovable
{
	public LoomBehaviour()
		: base(PropPrototypeId.Loom)
	{
	}

	public PropHandle GetHandle()
	{
		return propHandle;
	}
}
