/// <summary>
/// An input slot that queues inserting scrap into its owner prop when used. It is usable only while
/// the inventory holds scrap, and amount only feeds the verb text.
/// </summary>
public class StackInputSlot : PropPart, IInteractable
{
	public int amount;

	public void SetAmount(int amount)
	{
		this.amount = amount;
	}

	public string GetVerb()
	{
		return "Insert Scrap (" + amount + ")";
	}

	public void Interact(InteractionMode interactionMode)
	{
		SystemHolder.instance.inputActionManager.add(new InsertInputData
		{
			prop = new PropNetworkIdentifier(owner)
		});
	}

	public bool IsInteractable(InteractionMode interactionMode)
	{
		return SystemHolder.instance.world.data.inventory.getCount(InventoryItemPrototypeId.Scrap) > 0;
	}
}
