/// <summary>
/// An upgrade slot on a prop. Its item comes from the owner prototype's upgrade slot at index, and
/// its upgraded flag is read live from the prop. Interacting queues an action that flips the flag.
/// The slot is usable while the prop exists and the slot is already upgraded, needs no item, or the
/// inventory holds that item.
/// </summary>
public class ItemSocket : PropPart, IInteractable
{
	public int index;

	public bool filled;

	private InventoryItemPrototypeId item => PropPrototypes.instance[owner.PropPrototypeId].upgradeSlots[index].itemType;

	private unsafe bool upgraded => owner.tryGetProp() != null && owner.tryGetProp()->getUpgraded(index);

	public void UpdateVisuals()
	{
		filled = upgraded;
	}

	public string GetVerb()
	{
		if (item == InventoryItemPrototypeId.None)
		{
			return upgraded ? "Close" : "Open";
		}
		return (upgraded ? "Take " : "Insert ") + InventoryItemPrototypes.instance[item].name;
	}

	public void Interact(InteractionMode interactionMode)
	{
		SystemHolder.instance.inputActionManager.add(new SetUpgradeSlotData
		{
			prop = new PropNetworkIdentifier(owner),
			index = index,
			upgraded = !upgraded
		});
	}

	public unsafe bool IsInteractable(InteractionMode interactionMode)
	{
		return owner.tryGetProp() != null && (upgraded || item == InventoryItemPrototypeId.None || SystemHolder.instance.world.data.inventory.getCount(item) > 0);
	}
}
