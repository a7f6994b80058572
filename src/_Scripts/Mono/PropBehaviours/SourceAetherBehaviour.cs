/// <summary>
/// Aether source prop with no behaviour beyond the PropBehaviour base.
/// </summary>
public class SourceAetherBehaviour : PropBehaviour
{
	public SourceAetherBehaviour()
		: base(PropPrototypeId.SourceAether)
	{
	}
}
