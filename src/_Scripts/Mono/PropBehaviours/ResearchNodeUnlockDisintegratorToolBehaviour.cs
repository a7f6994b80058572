/// <summary>
/// Research node whose indicator shows whether the disintegration tool research is unlocked,
/// checked on the base 12-tick schedule.
/// </summary>
public class ResearchNodeUnlockDisintegratorToolBehaviour : ResearchNodeBehaviour
{
	public ResearchNodeUnlockDisintegratorToolBehaviour()
		: base(PropPrototypeId.ResearchNodeUnlockDisintegratorTool)
	{
	}

	protected override void UpdateActiveIndicator()
	{
		activeIndicator.SetState(SystemHolder.instance.world.data.researchData.getUnlocked(ResearchId.DisintegrationTool));
	}
}
