/*
 * Movable lamp prop that can always be disintegrated at no cost; Disintegrate queues a networked
 * action only while the prop still exists in the world.
 */
using UnityEngine;

public class PlaceableLampBehavior : PropBehaviour, IAmMovable, IDisintegrate
{
	public PlaceableLampBehavior()
		: base(PropPrototypeId.PlaceableLamp)
	{
	}

	public PropHandle GetHandle()
	{
		return propHandle;
	}

	public void Disintegrate(InteractionMode interactionMode)
	{
		unsafe
		{
			if (tryGetProp() != null)
			{
				SystemHolder.instance.inputActionManager.add(new DisintegrateData
				{
					prop = new PropNetworkIdentifier(this)
				});
			}
		}
	}

	public bool CanBeDisintegrated(InteractionMode interactionMode)
	{
		return true;
	}

	public InventoryItemPrototypeId GetCost(InteractionMode interactionMode)
	{
		// None means no inventory item is spent.
		return InventoryItemPrototypeId.None;
	}

	public GameObject GetGameObject()
	{
		return gameObject;
	}
}
