/// <summary>
/// Research node whose indicator shows whether the override modules research is unlocked, checked
/// every 12 ticks.
/// </summary>
public class ResearchNodeUnlockOverrideModulesBehavior : ResearchNodeBehaviour
{
	public ResearchNodeUnlockOverrideModulesBehavior()
		: base(PropPrototypeId.ResearchNodeUnlockOverrideModules)
	{
	}

	protected override void UpdateActiveIndicator()
	{
		activeIndicator.SetState(SystemHolder.instance.world.data.researchData.getUnlocked(ResearchId.OverrideModules));
	}
}
