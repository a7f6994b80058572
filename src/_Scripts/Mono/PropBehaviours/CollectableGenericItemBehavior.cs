/// <summary>
/// Generic collectable that waits until its world prop exists, then reads the given item from prop
/// data and hides placeholder child 0 while showing the child named after that item. After that
/// first pass, visSet blocks further attempts, even when no child name matched.
/// </summary>
public class CollectableGenericItemBehavior : CollectableItemBehavior
{
	public bool visSet;

	public CollectableGenericItemBehavior()
		: base(PropPrototypeId.CollectableGeneric)
	{
	}

	public override void Update()
	{
		base.Update();
		if (visSet)
		{
			return;
		}
		unsafe
		{
			Prop* prop = tryGetProp();
			if (prop == null)
			{
				return;
			}
			givenItem = (InventoryItemPrototypeId)prop->data.collectable.givenItem;
			for (int i = 0; i < transform.childCount; i++)
			{
				if (transform.GetChild(i).gameObject.name == givenItem.ToString())
				{
					transform.GetChild(0).gameObject.SetActive(false);
					transform.GetChild(i).gameObject.SetActive(true);
					break;
				}
			}
		}
		visSet = true;
	}
}
