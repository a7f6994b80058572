/// <summary>
/// Collectable prop for the component prototype; pickup logic is inherited.
/// </summary>
public class CollectableComponentBehavior : CollectableItemBehavior
{
	public CollectableComponentBehavior()
		: base(PropPrototypeId.CollectableComponent)
	{
	}
}
