/// <summary>
/// Pipe pass-through prop that exposes its handle but does not implement IAmMovable.
/// </summary>
public class PipePassThroughBehaviour : PropBehaviour
{
	public PipePassThroughBehaviour()
		: base(PropPrototypeId.PipePassThrough)
	{
	}

	public PropHandle GetHandle()
	{
		return propHandle;
	}
}
