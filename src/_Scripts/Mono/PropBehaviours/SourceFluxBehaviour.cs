/// <summary>
/// Flux source prop with no behaviour beyond the PropBehaviour base.
/// </summary>
public class SourceFluxBehaviour : PropBehaviour
{
	public SourceFluxBehaviour()
		: base(PropPrototypeId.SourceFlux)
	{
	}
}
