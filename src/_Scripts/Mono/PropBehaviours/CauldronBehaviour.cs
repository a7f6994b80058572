/// <summary>
/// Movable cauldron prop that exposes its world handle for moving.
/// </summary>
public class CauldronBehaviour : PropBehaviour, IAmMovable
{
	public CauldronBehaviour()
		: base(PropPrototypeId.Cauldron)
	{
	}

	public PropHandle GetHandle()
	{
		return propHandle;
	}
}
