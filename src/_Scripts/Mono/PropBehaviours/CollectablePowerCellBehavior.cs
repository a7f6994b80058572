/// <summary>
/// Collectable prop for the power cell prototype; pickup logic is inherited.
/// </summary>
public class CollectablePowerCellBehavior : CollectableItemBehavior
{
	public CollectablePowerCellBehavior()
		: base(PropPrototypeId.CollectablePowerCell)
	{
	}
}
