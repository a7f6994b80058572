/// <summary>
/// Movable reducer prop that exposes its world handle for moving.
/// </summary>
public class ReducerBehaviour : PropBehaviour, IAmMovable
{
	public ReducerBehaviour()
		: base(PropPrototypeId.Reducer)
	{
	}

	public PropHandle GetHandle()
	{
		return propHandle;
	}
}
