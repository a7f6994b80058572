/// <summary>
/// Canister rack prop that uses the inherited refreshable loot slot behaviour.
/// </summary>
public class CanisterRackBehavior : RefreshableLootBehavior
{
	public CanisterRackBehavior()
		: base(PropPrototypeId.CanisterRack)
	{
	}
}
