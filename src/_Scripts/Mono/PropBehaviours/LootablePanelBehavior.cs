/// <summary>
/// Lootable panel prop that uses the inherited refreshable loot slot behaviour.
/// </summary>
public class LootablePanelBehavior : RefreshableLootBehavior
{
	public LootablePanelBehavior()
		: base(PropPrototypeId.LootablePanel)
	{
	}
}
