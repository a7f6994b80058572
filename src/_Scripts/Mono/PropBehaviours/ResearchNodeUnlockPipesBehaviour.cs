/// <summary>
/// Research node whose indicator shows whether the pipes research is unlocked.
/// </summary>
public class ResearchNodeUnlockPipesBehaviour : ResearchNodeBehaviour
{
	public ResearchNodeUnlockPipesBehaviour()
		: base(PropPrototypeId.ResearchNodeUnlockPipes)
	{
	}

	protected override void UpdateActiveIndicator()
	{
		activeIndicator.SetState(SystemHolder.instance.world.data.researchData.getUnlocked(ResearchId.Pipes));
	}
}
