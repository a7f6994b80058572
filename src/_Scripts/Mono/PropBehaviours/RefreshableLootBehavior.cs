/*
 * Loot container prop whose output slot mirrors a stored amount kept in its world prop. Awake
 * readies the slot, resetVisualisation sets up the optional open socket and applies the maxAmount
 * cap, and Update refreshes both every 12 ticks.
 */
using UnityEngine;

public class RefreshableLootBehavior : PropBehaviour, IOwnParts
{
	public ItemSocket openSocket;

	public StackOutputSlot outputSlot;

	public InventoryItemPrototypeId itemGiven = InventoryItemPrototypeId.Scrap;

	public int maxAmount = 1;

	public int amountPerPull = 1;

	[HideInInspector]
	public float secondsPerItem = 1f;

	public RefreshableLootBehavior(PropPrototypeId id)
		: base(id)
	{
	}

	public override void Awake()
	{
		base.Awake();
		outputSlot.Setup(gameObject);
	}

	public override void resetVisualisation()
	{
		if (openSocket != null)
		{
			openSocket.Setup(gameObject);
		}
		outputSlot.SetSlotMaxSize(maxAmount);
	}

	public override void Update()
	{
		// Runs only on ticks that match this object's instance id modulo 12. Example: id 30 gives
		// 30 % 12 = 6, so it updates on ticks 6, 18 and 30.
		ulong updateInterval = 12;
		if ((ulong)gameObject.GetInstanceID() % updateInterval != SystemHolder.instance.world.data.currentTick % updateInterval)
		{
			return;
		}
		unsafe
		{
			Prop* prop = SystemHolder.instance.world.tryGet(propHandle, PropPrototypeId);
			if (prop == null)
			{
				return;
			}
			outputSlot.SetAmount(prop->data.refreshable.storedAmount);
			if (openSocket != null)
			{
				openSocket.UpdateVisuals();
			}
		}
	}
}
