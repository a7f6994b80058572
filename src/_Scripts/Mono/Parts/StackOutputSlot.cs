/// <summary>
/// An output slot that queues collecting its owner prop's items when used. It is usable only while
/// its stored amount, set from outside, is above zero.
/// </summary>
public class StackOutputSlot : PropPart, IInteractable
{
	public int amount;

	public int maxSize;

	public void SetAmount(int amount)
	{
		this.amount = amount;
	}

	public void SetSlotMaxSize(int maxSize)
	{
		this.maxSize = maxSize;
	}

	public string GetVerb()
	{
		return "Take (" + amount + ")";
	}

	public void Interact(InteractionMode interactionMode)
	{
		SystemHolder.instance.inputActionManager.add(new CollectItemsData
		{
			prop = new PropNetworkIdentifier(owner)
		});
	}

	public bool IsInteractable(InteractionMode interactionMode)
	{
		return amount > 0;
	}
}
