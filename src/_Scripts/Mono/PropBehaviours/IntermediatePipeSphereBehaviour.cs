/*
 * Pipe junction prop that shows its sphere mesh only when every connection point on its first node
 * links to something that still exists in the world.
 */
using UnityEngine;

public class IntermediatePipeSphereBehaviour : PropBehaviour
{
	[SerializeField]
	private GameObject sphereMesh;

	public IntermediatePipeSphereBehaviour()
		: base(PropPrototypeId.IntermediatePipeSphere)
	{
	}

	public override void Update()
	{
		ulong updateInterval = 6;
		// Checks every 6 ticks, staggered by instance id. Example: id 20 gives 20 % 6 = 2, so it
		// runs on ticks 2, 8 and 14.
		if ((ulong)gameObject.GetInstanceID() % updateInterval != SystemHolder.instance.world.data.currentTick % updateInterval)
		{
			return;
		}
		unsafe
		{
			Prop* prop = tryGetProp();
			if (prop == null)
			{
				return;
			}
			Node* node = SystemHolder.instance.world.get(prop->getNode(0));
			if (node == null)
			{
				return;
			}
			// A node with no connection points leaves the sphere visible.
			bool active = true;
			for (int i = 0; i < node->connectionPointCount; i++)
			{
				ConnectionPoint* point = SystemHolder.instance.world.get(node->getConnectionPoint(i));
				if (SystemHolder.instance.world.tryGet(point->connectedTo) == null)
				{
					active = false;
					break;
				}
			}
			sphereMesh.SetActive(active);
		}
	}
}
