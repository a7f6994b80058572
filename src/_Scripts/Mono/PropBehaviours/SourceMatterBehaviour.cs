/// <summary>
/// Matter source prop with no behaviour beyond the PropBehaviour base.
/// </summary>
public class SourceMatterBehaviour : PropBehaviour
{
	public SourceMatterBehaviour()
		: base(PropPrototypeId.SourceMatter)
	{
	}
}
