/// <summary>
/// Collectable prop for the plasma cell prototype; pickup logic is inherited.
/// </summary>
public class CollectablePlasmaCellBehavior : CollectableItemBehavior
{
	public CollectablePlasmaCellBehavior()
		: base(PropPrototypeId.CollectablePlasmaCell)
	{
	}
}
