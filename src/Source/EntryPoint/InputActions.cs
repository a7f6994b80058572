/*
 * Queues player actions as plain data and applies them to the World in one pass. Each action is a
 * struct naming props or connection points through handle wrappers; add stores it boxed, and apply
 * matches it by type, checks in the case guard that its targets still exist and that the player
 * can pay, then calls PropLogic, NodeLogic or the World. Actions run in the order added, one whose
 * guard fails is dropped without notice, and the queue is emptied afterwards.
 */
using System.Collections.Generic;

public readonly record struct PropNetworkIdentifier(PropHandle handle)
{
    public PropNetworkIdentifier(PropBehaviour behaviour) : this(behaviour.propHandle) { }
    public unsafe PropNetworkIdentifier(Prop* prop) : this(prop->getHandleToSelf()) { }

    /// <summary>
    /// apply treats a null result as a prop that is gone and skips the action.
    /// </summary>
    public unsafe Prop* tryGet(World world) => world.tryGet(handle);
}

public readonly record struct ConnectionPointNetworkIdentifier(ConnectionPointHandle handle)
{
    public unsafe ConnectionPoint* tryGet(World world) => world.tryGet(handle);
}

public struct PlacePropWithCostData
{
    public PropPrototypeId propPrototypeId;
    public Vec3f position;
    public Vec3f eulerRotation;
    /// <summary>
    /// One of this item is taken before placing; None places the prop for free.
    /// </summary>
    public InventoryItemPrototypeId cost;
}

public struct PlacePropUsingItemData
{
    public PropPrototypeId propPrototypeId;
    public Vec3f position;
    public Vec3f eulerRotation;
}

public struct MovePropData
{
    public PropNetworkIdentifier prop;
    public Vec3f position;
    public Vec3f eulerRotation;
}

public struct CollectCollectableData
{
    public PropNetworkIdentifier prop;
}

public struct DisintegrateData
{
    public PropNetworkIdentifier prop;
}

public struct CollectSubstrateData
{
}

public struct CollectItemsData
{
    public PropNetworkIdentifier prop;
}

public struct InsertInputData
{
    public PropNetworkIdentifier prop;
}

public struct SetUpgradeSlotData
{
    public PropNetworkIdentifier prop;
    public int index;
    public bool upgraded;
}

public struct BuyItemData
{
    public InventoryItemPrototypeId itemId;
}

public struct BuyMachineData
{
    public PropNetworkIdentifier machineMaker;
    public PropPrototypeId machineId;
}

public struct ConnectPipeData
{
    public ConnectionPointNetworkIdentifier from;
    public ConnectionPointNetworkIdentifier to;
    public InventoryItemPrototypeId cost;
}

public struct RemovePipeData
{
    public ConnectionPointNetworkIdentifier point;
    public InventoryItemPrototypeId refund;
}

public class InputActionManager
{
    readonly List<object> queued = new List<object>();

    public void add(object action)
    {
        queued.Add(action);
    }

    public unsafe void apply(World world)
    {
        // Nothing may call add while this loop runs: changing a List during foreach throws
        // InvalidOperationException.
        foreach (object action in queued)
        {
            // Reset for every action; the case guards below look the prop up and assign it here,
            // so each case body uses the pointer its guard checked against null.
            Prop* prop = null;
            // A case whose when clause fails does not match, and no later case matches that type
            // either, so the action is dropped; unknown action types are dropped the same way.
            switch (action)
            {
                // canPay asks for at least one item and pay takes exactly one, whatever the stock.
                case PlacePropWithCostData data when canPay(world, data.cost):
                    pay(world, data.cost, -1);
                    placeProp(world, data.propPrototypeId, data.position, data.eulerRotation);
                    break;
                // The cost is the item the prototype names, e.g. the Loom item for a Loom, so
                // placing spends one machine item.
                case PlacePropUsingItemData data when canPay(world, PropPrototypes.instance[data.propPrototypeId].itemId):
                    pay(world, PropPrototypes.instance[data.propPrototypeId].itemId, -1);
                    placeProp(world, data.propPrototypeId, data.position, data.eulerRotation);
                    break;
                case MovePropData data when (prop = data.prop.tryGet(world)) != null:
                    prop->position = data.position;
                    prop->eulerRotation = data.eulerRotation;
                    break;
                case CollectCollectableData data when (prop = data.prop.tryGet(world)) != null:
                    PropLogic.CollectCollectable(world, prop);
                    world.remove(data.prop.handle);
                    break;
                case DisintegrateData data when (prop = data.prop.tryGet(world)) != null:
                    if (PropLogic.tryDisintegrateJunk(world, prop))
                        world.remove(data.prop.handle);
                    break;
                case CollectSubstrateData:
                    // Each claim is checked on its own; in the tests two claims queued in one
                    // frame raise substratesClaimed only to 1.
                    if (PropLogic.getAvailableSubstrates(world) > 0)
                        world.data.goalData.substratesClaimed++;
                    break;
                case CollectItemsData data when (prop = data.prop.tryGet(world)) != null:
                    PropLogic.tryCollectItems(world, prop);
                    break;
                case InsertInputData data when (prop = data.prop.tryGet(world)) != null:
                    PropLogic.tryInsertInput(world, prop);
                    break;
                case SetUpgradeSlotData data when (prop = data.prop.tryGet(world)) != null:
                    PropLogic.trySetUpgradeSlot(world, prop, data.index, data.upgraded);
                    break;
                case BuyItemData data:
                    PropLogic.tryBuyItem(world, data.itemId);
                    break;
                case BuyMachineData data when (prop = data.machineMaker.tryGet(world)) != null:
                    PropLogic.tryBuyMachine(world, data.machineId, prop);
                    break;
                // && runs left to right: without the cost item tryConnect is never called, and the
                // item is taken only after tryConnect succeeds, so a failed connection costs
                // nothing.
                case ConnectPipeData data when canPay(world, data.cost) && NodeLogic.tryConnect(world, data.from.handle, data.to.handle):
                    pay(world, data.cost, -1);
                    break;
                // The point must exist and its connectedTo must still lead to a point; the second
                // tryGet reads the same point the first one checked.
                case RemovePipeData data when data.point.tryGet(world) != null && world.tryGet(data.point.tryGet(world)->connectedTo) != null:
                    NodeLogic.disconnect(world, data.point.handle);
                    pay(world, data.refund, 1);
                    break;
            }
        }
        queued.Clear();
    }

    private static bool canPay(World world, InventoryItemPrototypeId item)
    {
        return item == InventoryItemPrototypeId.None || world.data.inventory.getCount(item) > 0;
    }

    private static void pay(World world, InventoryItemPrototypeId item, int change)
    {
        if (item != InventoryItemPrototypeId.None)
            world.data.inventory.adjustCount(item, change);
    }

    private static unsafe void placeProp(World world, PropPrototypeId id, Vec3f position, Vec3f eulerRotation)
    {
        // The new prop's fields are set before setupProp so setup sees its prototype id, position
        // and rotation.
        Prop* prop = world.get(world.props.allocate());
        prop->prototypeId = id;
        prop->position = position;
        prop->eulerRotation = eulerRotation;
        PropLogic.setupProp(world, prop);
    }
}
