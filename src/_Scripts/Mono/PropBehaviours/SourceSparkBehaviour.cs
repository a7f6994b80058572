/// <summary>
/// Spark source prop with no behaviour beyond the PropBehaviour base.
/// </summary>
public class SourceSparkBehaviour : PropBehaviour
{
	public SourceSparkBehaviour()
		: base(PropPrototypeId.SourceSpark)
	{
	}
}
