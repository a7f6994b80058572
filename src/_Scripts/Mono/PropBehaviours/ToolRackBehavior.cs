/// <summary>
/// Tool rack prop that uses the inherited refreshable loot slot behaviour.
/// </summary>
public class ToolRackBehavior : RefreshableLootBehavior
{
	public ToolRackBehavior()
		: base(PropPrototypeId.ToolRack)
	{
	}
}
