/*
 * Junk prop that can be disintegrated, optionally at the cost of an inventory item, and takes its
 * mesh from the mesh index stored in its world prop.
 */
using UnityEngine;

public class JunkObjectBehavior : PropBehaviour, IDisintegrate
{
	public InventoryItemPrototypeId givenItem;

	public InventoryItemPrototypeId neededItem;

	public Mesh[] meshes;

	public int meshIndex;

	public JunkObjectBehavior()
		: base(PropPrototypeId.JunkObject)
	{
	}

	public void Disintegrate(InteractionMode interactionMode)
	{
		unsafe
		{
			if (tryGetProp() != null)
			{
				// Queues a networked disintegrate action; nothing is queued if the prop no longer
				// exists.
				SystemHolder.instance.inputActionManager.add(new DisintegrateData
				{
					prop = new PropNetworkIdentifier(this)
				});
			}
		}
	}

	public bool CanBeDisintegrated(InteractionMode interactionMode)
	{
		// None means disintegration is free; otherwise the shared inventory must hold at least one
		// neededItem.
		return neededItem == InventoryItemPrototypeId.None || SystemHolder.instance.world.data.inventory.getCount(neededItem) > 0;
	}

	public InventoryItemPrototypeId GetCost(InteractionMode interactionMode)
	{
		return neededItem;
	}

	public GameObject GetGameObject()
	{
		return gameObject;
	}

	public override void resetVisualisation()
	{
		base.resetVisualisation();
		unsafe
		{
			// The stored index must lie within the meshes array.
			meshIndex = tryGetProp()->data.junk.meshIndex;
			GetComponent<MeshFilter>().mesh = meshes[meshIndex];
		}
	}
}
