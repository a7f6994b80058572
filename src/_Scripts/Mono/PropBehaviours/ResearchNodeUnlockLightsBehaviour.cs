/// <summary>
/// Research node whose indicator shows whether the lights research is unlocked.
/// </summary>
public class ResearchNodeUnlockLightsBehaviour : ResearchNodeBehaviour
{
	public ResearchNodeUnlockLightsBehaviour()
		: base(PropPrototypeId.ResearchNodeUnlockLights)
	{
	}

	protected override void UpdateActiveIndicator()
	{
		activeIndicator.SetState(SystemHolder.instance.world.data.researchData.getUnlocked(ResearchId.Lights));
	}
}
