/*
 * Movable recycler prop whose input and output slot visuals mirror the item counts in its world
 * prop. The slots are set up in OnEnable. Every 12 ticks, staggered by instance id, Update copies
 * inputCount and storedCount and then refreshes its sockets.
 */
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
		outputSlot.Setup(gameObject);
		inputSlot.Setup(gameObject);
	}

	public override void Update()
	{
		base.Update();
		ulong updateInterval = 12;
		if ((ulong)gameObject.GetInstanceID() % updateInterval != SystemHolder.instance.world.data.currentTick % updateInterval)
		{
			return;
		}
		unsafe
		{
			Prop* prop = SystemHolder.instance.world.tryGet(propHandle, PropPrototypeId.Recycler);
			if (prop != null)
			{
				outputSlot.SetAmount(prop->data.itemMaker.storedCount);
				inputSlot.SetAmount(prop->data.itemMaker.inputCount);
				updateVisualisation();
			}
		}
	}
}
