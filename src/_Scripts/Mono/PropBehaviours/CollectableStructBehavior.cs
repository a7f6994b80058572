/// <summary>
/// Collectable prop for the struct prototype; pickup logic is inherited.
/// </summary>
public class CollectableStructBehavior : CollectableItemBehavior
{
	public CollectableStructBehavior()
		: base(PropPrototypeId.CollectableStruct)
	{
	}
}
