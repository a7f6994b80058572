/// <summary>
/// Research node whose indicator shows whether the machine moving research is unlocked, checked
/// every 12 ticks.
/// </summary>
public class ResearchNodeUnlockMachineMovingBehaviour : ResearchNodeBehaviour
{
	public ResearchNodeUnlockMachineMovingBehaviour()
		: base(PropPrototypeId.ResearchNodeUnlockMachineMoving)
	{
	}

	protected override void UpdateActiveIndicator()
	{
		activeIndicator.SetState(SystemHolder.instance.world.data.researchData.getUnlocked(ResearchId.MachineMoving));
	}
}
