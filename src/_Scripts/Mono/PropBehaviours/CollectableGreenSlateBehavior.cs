/// <summary>
/// Collectable prop for the green slate prototype; pickup logic is inherited.
/// </summary>
public class CollectableGreenSlateBehavior : CollectableItemBehavior
{
	public CollectableGreenSlateBehavior()
		: base(PropPrototypeId.CollectableGreenSlate)
	{
	}
}
