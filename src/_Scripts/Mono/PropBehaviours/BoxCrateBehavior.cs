/// <summary>
/// Box crate prop whose open socket behaviour is inherited from OpenableBehavior.
/// </summary>
public class BoxCrateBehavior : OpenableBehavior
{
	public BoxCrateBehavior()
		: base(PropPrototypeId.BoxCrate)
	{
	}
}
