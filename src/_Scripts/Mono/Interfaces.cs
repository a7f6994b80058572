/*
 * Contracts for objects that can be interacted with, or disintegrated for an item cost, each
 * checked per interaction mode, plus an empty marker interface.
 */
using UnityEngine;

public interface IInteractable
{
	string GetVerb();

	void Interact(InteractionMode interactionMode);

	bool IsInteractable(InteractionMode interactionMode);

	GameObject GetGameObject();
}

public interface IDisintegrate
{
	void Disintegrate(InteractionMode interactionMode);

	bool CanBeDisintegrated(InteractionMode interactionMode);

	InventoryItemPrototypeId GetCost(InteractionMode interactionMode);

	GameObject GetGameObject();
}

public interface IOwnParts
{
}
