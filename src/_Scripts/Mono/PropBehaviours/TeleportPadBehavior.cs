/*
 * Teleport pad prop that moves the player to another pad in the same group. Update sets the group
 * material once and caches node 0's satisfied flag for the prompt text. Interact checks that flag
 * again live, then scans all allocated props for a partner pad.
 */
using UnityEngine;

public class TeleportPadBehavior : PropBehaviour, IInteractable
{
	public int group;

	public FluidPrototypeId fluidRequired;

	private bool satisfied;

	public Material[] groupMaterials;

	private bool matSet;

	public TeleportPadBehavior()
		: base(PropPrototypeId.TeleportPad)
	{
	}

	public string GetVerb()
	{
		if (!satisfied)
		{
			return "Cannot teleport (not connected)";
		}
		return "Teleport";
	}

	public void Interact(InteractionMode interactionMode)
	{
		unsafe
		{
			Prop* prop = tryGetProp();
			if (prop == null)
			{
				return;
			}
			World world = SystemHolder.instance.world;
			if (!world.get(prop->getNode(0))->satisfied)
			{
				return;
			}
			PropHandle handleToSelf = prop->getHandleToSelf();
			// Linear scan over every prop slab; the first allocated TeleportPad with the same
			// group and a different handle is chosen. Example: with pads A and B in group 2,
			// interacting on A skips A by its handle and lands at B's position.
			for (int i = 0; i < world.props.slabs.size; i++)
			{
				Prop* otherPad = world.props.slabs.get(i);
				if (otherPad->slabHeader.allocated && otherPad->prototypeId == PropPrototypeId.TeleportPad && otherPad->data.telepad.group == prop->data.telepad.group && otherPad->getHandleToSelf() != handleToSelf)
				{
					SystemHolder.instance.playerObject.teleport((Vector3)otherPad->position, default(Vector3));
					return;
				}
			}
		}
		// Reached only when no partner pad was found; a missing prop or an unsatisfied node
		// returns earlier.
		SUtil.ReleaseAssert(false, "A player interacted with a pad and no destinations were found, this should never happen");
	}

	public bool IsInteractable(InteractionMode interactionMode)
	{
		return true;
	}

	public GameObject GetGameObject()
	{
		return gameObject;
	}

	public override void Update()
	{
		base.Update();
		unsafe
		{
			Prop* prop = tryGetProp();
			if (prop == null)
			{
				return;
			}
			if (!matSet)
			{
				matSet = true;
				foreach (MeshRenderer meshRenderer in GetComponentsInChildren<MeshRenderer>())
				{
					// The group value indexes groupMaterials directly, so every group in use needs
					// a material slot.
					meshRenderer.material = groupMaterials[prop->data.telepad.group];
				}
			}
			satisfied = SystemHolder.instance.world.get(prop->getNode(0))->satisfied;
		}
	}
}
