using UnityEngine;

public class RecyclerBehavior : PropBehaviour, IAmMovable, IOwnParts
{
	public StackOutputSlotContinuous outputSlot;

	public StackInputSlot inputSlot;

	public RecyclerBehavior()
		: base(PropPrototypeId.Recycler)
	{
	}

	public PropHandle GetHandle()
	{
		return propHandle;
	}

	public override void OnEnable()
	{
		base.OnEnable();
		outputSlot.Setup(base.gameObject);
		inputSlot.Setup(base.gameObject);
	}

	public override void Update()
	{
		base.Update();
		ulong num = 12L;
		if ((ulong)base.gameObject.GetInstanceID() % num != SystemHolder.instance.world.data.currentTick % num)
		{
			return;
		}
		unsafe
		{
			Prop* ptr = SystemHolder.instance.world.tryGet(propHandle, PropPrototypeId.Recycler);
			if (ptr != null)
			{
				outputSlot.SetAmount(ptr->data.itemMaker.storedCount);
				inputSlot.SetAmount(ptr->data.itemMaker.inputCount);
				updateVisualisation();
			}
		}
	}
}
