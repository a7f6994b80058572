/// <summary>
/// Collectable prop for the hack spike prototype; pickup logic is inherited.
/// </summary>
public class CollectableHackSpikeBehavior : CollectableItemBehavior
{
	public CollectableHackSpikeBehavior()
		: base(PropPrototypeId.CollectableHackSpike)
	{
	}
}
