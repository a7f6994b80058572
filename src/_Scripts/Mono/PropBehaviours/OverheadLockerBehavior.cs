/// <summary>
/// Overhead locker prop that uses the inherited refreshable loot slot behaviour.
/// </summary>
public class OverheadLockerBehavior : RefreshableLootBehavior
{
	public OverheadLockerBehavior()
		: base(PropPrototypeId.OverheadLocker)
	{
	}
}
