/// <summary>
/// Research node whose indicator shows whether the platforms research is unlocked, checked every 12
/// ticks.
/// </summary>
public class ResearchNodeUnlockPlatformsBehaviour : ResearchNodeBehaviour
{
	public ResearchNodeUnlockPlatformsBehaviour()
		: base(PropPrototypeId.ResearchNodeUnlockPlatforms)
	{
	}

	protected override void UpdateActiveIndicator()
	{
		activeIndicator.SetState(SystemHolder.instance.world.data.researchData.getUnlocked(ResearchId.Platforms));
	}
}
