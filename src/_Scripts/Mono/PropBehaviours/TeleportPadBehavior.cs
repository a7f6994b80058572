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
			Prop* ptr = tryGetProp();
			if (ptr == null)
			{
				return;
			}
			World world = SystemHolder.instance.world;
			if (!world.get(ptr->getNode(0))->satisfied)
			{
				return;
			}
			PropHandle handleToSelf = ptr->getHandleToSelf();
			for (int i = 0; i < world.props.slabs.size; i++)
			{
				Prop* ptr2 = world.props.slabs.get(i);
				if (ptr2->slabHeader.allocated && ptr2->prototypeId == PropPrototypeId.TeleportPad && ptr2->data.telepad.group == ptr->data.telepad.group && ptr2->getHandleToSelf() != handleToSelf)
				{
					SystemHolder.instance.playerObject.teleport((Vector3)ptr2->position, default(Vector3));
					return;
				}
			}
		}
		SUtil.ReleaseAssert(condition: false, "A player interacted with a pad and no destinations were found, this should never happen");
	}

	public bool IsInteractable(InteractionMode interactionMode)
	{
		return true;
	}

	public GameObject GetGameObject()
	{
		return base.gameObject;
	}

	public override void Update()
	{
		base.Update();
		unsafe
		{
			Prop* ptr = tryGetProp();
			if (ptr == null)
			{
				return;
			}
			if (!matSet)
			{
				matSet = true;
				MeshRenderer[] componentsInChildren = GetComponentsInChildren<MeshRenderer>();
				foreach (MeshRenderer meshRenderer in componentsInChildren)
				{
					meshRenderer.material = groupMaterials[ptr->data.telepad.group];
				}
			}
			satisfied = SystemHolder.instance.world.get(ptr->getNode(0))->satisfied;
		}
	}
}
