/// <summary>
/// Base for collectable props, defaulting to one GreenSlate. The prompt text takes the given item's
/// name from the prototype table. Interact queues a networked collect action for this prop only
/// while it still exists, and interaction is always offered.
/// </summary>
public class CollectableItemBehavior : PropBehaviour, IInteractable
{
	public InventoryItemPrototypeId givenItem = InventoryItemPrototypeId.GreenSlate;

	public int amount = 1;

	public CollectableItemBehavior(PropPrototypeId propPrototypeId)
		: base(propPrototypeId)
	{
	}

	public string GetVerb()
	{
		return "Collect " + InventoryItemPrototypes.instance[givenItem].name;
	}

	public void Interact(InteractionMode interactionMode)
	{
		unsafe
		{
			if (tryGetProp() != null)
			{
				SystemHolder.instance.inputActionManager.add(new CollectCollectableData
				{
					prop = new PropNetworkIdentifier(this)
				});
			}
		}
	}

	public bool IsInteractable(InteractionMode interactionMode)
	{
		return true;
	}

	public UnityEngine.GameObject GetGameObject()
	{
		return gameObject;
	}
}
