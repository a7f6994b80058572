/// <summary>
/// Movable nanite press prop that exposes its world handle for moving.
/// </summary>
public class NanitePressBehaviour : PropBehaviour, IAmMovable
{
	public NanitePressBehaviour()
		: base(PropPrototypeId.NanitePress)
	{
	}

	public PropHandle GetHandle()
	{
		return propHandle;
	}
}
