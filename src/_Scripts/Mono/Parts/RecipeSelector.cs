/// <summary>
/// A purchase button on a prop. On a MachineMakerBehaviour owner it queues building the chosen
/// machine; on any other owner it queues buying the chosen item. Its verb shows the matching
/// Obtainium cost. It is always interactable, and setOwnerRecipe marks whether this selector's
/// recipe is the owner's current one.
/// </summary>
public class RecipeSelector : PropPart, IInteractable
{
	public InventoryItemPrototypeId recipe;

	public PropPrototypeId machine;

	public bool isOwnerRecipe;

	public void setOwnerRecipe(InventoryItemPrototypeId ownerRecipe)
	{
		isOwnerRecipe = ownerRecipe == recipe;
	}

	public string GetVerb()
	{
		if (owner is MachineMakerBehaviour)
		{
			return "Make " + machine + " (" + PropPrototypes.instance[machine].craftCost + " Obtainium)";
		}
		return "Buy " + InventoryItemPrototypes.instance[recipe].name + " (" + InventoryItemPrototypes.instance[recipe].recipe.cost + " Obtainium)";
	}

	public void Interact(InteractionMode interactionMode)
	{
		if (owner is MachineMakerBehaviour)
		{
			SystemHolder.instance.inputActionManager.add(new BuyMachineData
			{
				machineMaker = new PropNetworkIdentifier(owner),
				machineId = machine
			});
		}
		else
		{
			SystemHolder.instance.inputActionManager.add(new BuyItemData
			{
				itemId = recipe
			});
		}
	}

	public bool IsInteractable(InteractionMode interactionMode)
	{
		return true;
	}
}
