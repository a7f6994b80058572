/// <summary>
/// Oxy rack prop that uses the inherited refreshable loot slot behaviour.
/// </summary>
public class OxyRackBehavior : RefreshableLootBehavior
{
	public OxyRackBehavior()
		: base(PropPrototypeId.OxyRack)
	{
	}
}
