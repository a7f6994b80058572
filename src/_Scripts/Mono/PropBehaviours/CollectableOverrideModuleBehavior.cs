/// <summary>
/// Collectable prop for the override module prototype; pickup logic is inherited.
/// </summary>
public class CollectableOverrideModuleBehavior : CollectableItemBehavior
{
	public CollectableOverrideModuleBehavior()
		: base(PropPrototypeId.CollectableOverrideModule)
	{
	}
}
