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
		ulong num = 6L;
		if ((ulong)base.gameObject.GetInstanceID() % num != SystemHolder.instance.world.data.currentTick % num)
		{
			return;
		}
		unsafe
		{
			Prop* ptr = tryGetProp();
			if (ptr == null)
			{
				return;
			}
			Node* ptr2 = SystemHolder.instance.world.get(ptr->getNode(0));
			if (ptr2 == null)
			{
				return;
			}
			bool active = true;
			for (int i = 0; i < ptr2->connectionPointCount; i++)
			{
				ConnectionPointHandle connectionPointHandle = ptr2->getConnectionPoint(i);
				ConnectionPoint* ptr3 = SystemHolder.instance.world.get(connectionPointHandle);
				if (SystemHolder.instance.world.tryGet(ptr3->connectedTo) == null)
				{
					active = false;
					break;
				}
			}
			sphereMesh.SetActive(active);
		}
	}
}
