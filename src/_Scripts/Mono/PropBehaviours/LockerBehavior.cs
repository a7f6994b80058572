/// <summary>
/// Locker prop whose open socket behaviour is inherited from OpenableBehavior.
/// </summary>
public class LockerBehavior : OpenableBehavior
{
	public LockerBehavior()
		: base(PropPrototypeId.Locker)
	{
	}
}
