/// <summary>
/// Movable bio vat prop that exposes its world handle for moving.
/// </summary>
public class BioVatBehaviour : PropBehaviour, IAmMovable
{
	public BioVatBehaviour()
		: base(PropPrototypeId.BioVat)
	{
	}

	public PropHandle GetHandle()
	{
		return propHandle;
	}
}
