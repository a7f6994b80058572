/// <summary>
/// Movable congealer prop that exposes its world handle for moving.
/// </summary>
public class CongealerBehaviour : PropBehaviour, IAmMovable
{
	public CongealerBehaviour()
		: base(PropPrototypeId.Congealer)
	{
	}

	public PropHandle GetHandle()
	{
		return propHandle;
	}
}
