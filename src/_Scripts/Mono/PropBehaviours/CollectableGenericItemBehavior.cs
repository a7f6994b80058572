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
			base.givenItem = (InventoryItemPrototypeId)prop->data.collectable.givenItem;
			for (int i = 0; i < base.transform.childCount; i++)
			{
				if (base.transform.GetChild(i).gameObject.name == base.givenItem.ToString())
				{
					base.transform.GetChild(0).gameObject.SetActive(false);
					base.transform.GetChild(i).gameObject.SetActive(true);
					break;
				}
			}
		}
		visSet = true;
	}
}
