/// <summary>
/// Multi-source prop with two upgrade sockets, set up on enable, and a fluid type defaulting to
/// Spark; it also exposes its handle.
/// </summary>
public class SourceMultiBehaviour : PropBehaviour, IOwnParts
{
	public ItemSocket upgrade0;

	public ItemSocket upgrade1;

	public FluidPrototypeId fluidType = FluidPrototypeId.Spark;

	public SourceMultiBehaviour()
		: base(PropPrototypeId.SourceMulti)
	{
	}

	private void OnEnable()
	{
		upgrade0.Setup(gameObject);
		upgrade1.Setup(gameObject);
	}

	public PropHandle GetHandle()
	{
		return propHandle;
	}
}
