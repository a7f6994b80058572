/*
 * Runs the simulation for world props and the player actions on them. setupProp builds a prop's
 * nodes from its prototype and sets its per-type state. update runs every tick: it rebuilds the
 * research unlocks and the goal assignments, advances timers on refreshable containers, recyclers
 * and machine makers, and adds research points once every 60 ticks. The try* methods move items
 * between the shared world inventory and a prop. world.goals and world.goalSinkToGoalMap are
 * rebuilt by recalculateGoalAssignments, and update calls it before anything reads them. The
 * Substrates region turns cumulative research points into substrate counts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class PropLogic
{
    /// <summary>
    /// Creates one world node for each prototype node and records the prop as its owner along with
    /// the node's index. This lets code that starts from a node, such as outputPointSatisfied, find
    /// the prop and the slot. Refreshable types start with nextRefreshTick at 0 rather than
    /// ulong.MaxValue, so their first update sees the timer as already due and adds one unit at
    /// once if they are below maxAmount.
    /// </summary>
    public static unsafe void setupProp(World world, Prop* prop)
    {
        PropPrototype prototype = PropPrototypes.instance[prop->prototypeId];

        for (int nodeIndex = 0; nodeIndex < prototype.nodes.Count; nodeIndex++)
        {
            NodeHandle nodeHandle = NodeLogic.addNode(world, prototype.nodes[nodeIndex].connections);

            world.get(nodeHandle)->owner = prop->getHandleToSelf();
            world.get(nodeHandle)->indexInOwner = nodeIndex;

            // Node handles are added in prototype order, so getNode(i) matches prototype.nodes[i]
            // and indexInOwner.
            prop->addNode(nodeHandle);
        }

        switch (prop->prototypeId)
        {
            case PropPrototypeId.PlaceableLamp:
                prop->data.junk.givenItem = (int)InventoryItemPrototypeId.LightUnit;
                break;
            case PropPrototypeId.OverheadLocker:
            case PropPrototypeId.ToolRack:
            case PropPrototypeId.OxyRack:
            case PropPrototypeId.LootablePanel:
            case PropPrototypeId.CanisterRack:
                prop->data.refreshable.nextRefreshTick = 0;
                break;
        }


    }

    /// <summary>
    /// Research unlocks are rebuilt from scratch each tick. Only Base stays unlocked on its own;
    /// each research-node prop must unlock its entry again every tick, so removing the prop or
    /// losing its condition relocks it on the next tick. Goal assignments are recomputed before the
    /// prop loop because the MachineMaker case reads them. After the loop, research points are
    /// added once every 60 ticks, and only while the player has claimed every substrate the current
    /// research level allows.
    /// </summary>
    public static unsafe void update(World world)
    {
        world.data.researchData = new ResearchData();
        world.data.researchData.setUnlocked(ResearchId.Base, true);

        recalculateGoalAssignments(world);

        for (int propIndex = 0; propIndex < world.props.slabs.size; propIndex++)
        {
            Prop* prop = world.props.slabs.get(propIndex);

            if (prop->slabHeader.allocated)
            {
                switch (prop->prototypeId)
                {
                    case PropPrototypeId.ToolRack:
                    case PropPrototypeId.OverheadLocker:
                    case PropPrototypeId.OxyRack:
                    case PropPrototypeId.LootablePanel:
                    case PropPrototypeId.CanisterRack:


                        // The refill timer runs only while upgrade slot 0 is empty and the
                        // container is below maxAmount. An unarmed timer (ulong.MaxValue) is armed
                        // at currentTick + refreshTicks, and an armed one keeps its deadline. For
                        // example, with refreshTicks 100 and arming at tick 500, one unit is added
                        // at tick 600 and the timer is rearmed for 700.
                        if (!prop->getUpgraded(0) && prop->data.refreshable.storedAmount < prop->data.refreshable.maxAmount)
                        {
                            if (prop->data.refreshable.nextRefreshTick == ulong.MaxValue)
                                prop->data.refreshable.nextRefreshTick = world.data.currentTick + prop->data.refreshable.refreshTicks;
                        }
                        else
                        {
                            // Any other state disarms the timer, so the comparison below skips the
                            // refill.
                            prop->data.refreshable.nextRefreshTick = ulong.MaxValue;
                        }

                        // In this switch, continue moves on to the next prop; it has the same
                        // effect as break.
                        if (world.data.currentTick < prop->data.refreshable.nextRefreshTick || prop->data.refreshable.storedAmount >= prop->data.refreshable.maxAmount)
                            continue;

                        prop->data.refreshable.storedAmount += 1;
                        prop->data.refreshable.nextRefreshTick = world.data.currentTick + prop->data.refreshable.refreshTicks;
                        break;
                    // The maker collects "goal juice" from every EndGoalSink assigned to it,
                    // checked once each 60 ticks (ticks 0, 60, 120, ...). Each satisfied sink node
                    // adds the value for the item type of its first connection point. The total is
                    // capped at machineMakerGoalJuiceNeeded, so surplus juice is lost rather than
                    // stored.
                    case PropPrototypeId.MachineMaker:
                        {
                            if (world.data.currentTick % 60 != 0)
                                continue;

                            foreach (var kvp in world.goalSinkToGoalMap)
                            {
                                PropHandle goalSinkHandle = kvp.Key;
                                if (kvp.Value != prop->getHandleToSelf())
                                    continue;

                                Prop* goalSink = world.get(goalSinkHandle);
                                for (int nodeIndex = 0; nodeIndex < goalSink->nodeCount; nodeIndex++)
                                {
                                    Node* node = world.get(goalSink->getNode(nodeIndex));
                                    if (node->satisfied)
                                    {
                                        long amountGained = Constants.goalSinkNodeValues[world.get(node->getConnectionPoint(0))->PointPrototype.staticItemType];
                                        prop->data.machineMaker.storedGoalJuice = Math.Min(prop->data.machineMaker.storedGoalJuice + amountGained, Constants.machineMakerGoalJuiceNeeded);
                                    }
                                }
                            }

                            break;
                        }
                    case PropPrototypeId.Recycler:
                        // The recycler works only while node 0 is satisfied, fewer than 50 outputs
                        // are stored and at least one input is waiting. When these hold, an idle
                        // timer is armed for getTickCountToMakeRecipe ticks, which is 360.
                        if (world.get(prop->getNode(0))->satisfied && prop->data.itemMaker.storedCount < 50 && prop->data.itemMaker.inputCount >= 1)
                        {
                            if (prop->data.itemMaker.nextMakeTick == ulong.MaxValue)
                                prop->data.itemMaker.nextMakeTick = world.data.currentTick + getTickCountToMakeRecipe(prop);
                        }
                        else
                        {
                            prop->data.itemMaker.nextMakeTick = ulong.MaxValue;
                        }

                        if (world.data.currentTick < prop->data.itemMaker.nextMakeTick)
                            continue;

                        // Each completed cycle turns exactly one input into one stored output and
                        // rearms for another 360 ticks.
                        prop->data.itemMaker.storedCount += 1;
                        prop->data.itemMaker.inputCount -= 1;
                        prop->data.itemMaker.nextMakeTick = world.data.currentTick + 360;
                        break;
                    case PropPrototypeId.ResearchNodeUnlockHackSpikes:
                        {
                            // The HackSpikes, Platforms, MachineMoving, DisintegrationTool and
                            // OverrideModules nodes need both upgrade slot 0 and a satisfied node
                            // 0. The Pipes and Lights nodes need only the upgrade.
                            world.data.researchData.setUnlocked(ResearchId.HackSpikes, prop->getUpgraded(0) && world.get(prop->getNode(0))->satisfied);

                            break;
                        }
                    case PropPrototypeId.ResearchNodeUnlockPlatforms:
                        {
                            world.data.researchData.setUnlocked(ResearchId.Platforms, prop->getUpgraded(0) && world.get(prop->getNode(0))->satisfied);

                            break;
                        }
                    case PropPrototypeId.ResearchNodeUnlockPipes:
                        {
                            world.data.researchData.setUnlocked(ResearchId.Pipes, prop->getUpgraded(0));

                            break;
                        }
                    case PropPrototypeId.ResearchNodeUnlockLights:
                        {
                            world.data.researchData.setUnlocked(ResearchId.Lights, prop->getUpgraded(0));

                            break;
                        }
                    case PropPrototypeId.ResearchNodeUnlockMachineMoving:
                        {
                            world.data.researchData.setUnlocked(ResearchId.MachineMoving, prop->getUpgraded(0) && world.get(prop->getNode(0))->satisfied);

                            break;
                        }
                    case PropPrototypeId.ResearchNodeUnlockDisintegratorTool:
                        {
                            world.data.researchData.setUnlocked(ResearchId.DisintegrationTool, prop->getUpgraded(0) && world.get(prop->getNode(0))->satisfied);

                            break;
                        }
                    case PropPrototypeId.ResearchNodeUnlockOverrideModules:
                        {
                            world.data.researchData.setUnlocked(ResearchId.OverrideModules, prop->getUpgraded(0) && world.get(prop->getNode(0))->satisfied);

                            break;
                        }
                    default:
                        // Prop types not listed here have no per-tick behaviour.
                        continue;
                }
            }
        }

        // Calculate research
        if (world.data.currentTick % 60 == 0 && world.data.goalData.substratesClaimed >= getTotalSubstratesAtCurrentResearchLevel(world))
            world.data.goalData.researchPointsProduced += calculateResearchPointsProducedPerSecond(world);
    }

    /// <summary>
    /// Rebuilds the list of goals from every allocated SubstrateMaker and MachineMaker, in slab
    /// order. Each EndGoalSink is then mapped to its nearest goal. Squared distance is used because
    /// it orders distances the same way without a square root. The strict &lt; means the earlier
    /// goal in slab order wins a tie. A sink gets no map entry when there are no goals, so the map
    /// never holds PropHandle.Null.
    /// </summary>
    public static unsafe void recalculateGoalAssignments(World world)
    {
        world.goals.Clear();
        world.goalSinkToGoalMap.Clear();

        for (int i = 0; i < world.props.slabs.size; i++)
        {
            Prop* prop = world.props.slabs.get(i);
            if (!prop->slabHeader.allocated)
                continue;

            if (prop->prototypeId == PropPrototypeId.SubstrateMaker || prop->prototypeId == PropPrototypeId.MachineMaker)
                world.goals.Add(prop->getHandleToSelf());
        }

        for (int i = 0; i < world.props.slabs.size; i++)
        {
            Prop* prop = world.props.slabs.get(i);
            if (!prop->slabHeader.allocated || prop->prototypeId != PropPrototypeId.EndGoalSink)
                continue;

            double closestDistance = double.MaxValue;
            PropHandle closestHandle = PropHandle.Null;
            foreach (PropHandle goal in world.goals)
            {
                double distance = ((Vector3)(world.get(goal)->position - prop->position)).sqrMagnitude;
                if (distance < closestDistance)
                {
                    closestDistance = distance;
                    closestHandle = goal;
                }
            }

            if (closestHandle != PropHandle.Null)
                world.goalSinkToGoalMap[prop->getHandleToSelf()] = closestHandle;
        }
    }

    /// <summary>
    /// Only sinks assigned to the first SubstrateMaker in world.goals count. For each of them, the
    /// values of its satisfied nodes are summed and 1 is added as a baseline. With no
    /// SubstrateMaker, inputSubstrateMaker stays Null; since recalculateGoalAssignments never
    /// stores Null, no sink matches and the result is 1. For example, two satisfied nodes each
    /// worth 10 give 21.
    /// </summary>
    public static unsafe long calculateResearchPointsProducedPerSecond(World world)
    {
        long researchPointsGenerated = 0;

        PropHandle inputSubstrateMaker = PropHandle.Null;

        for (int goalIndex = 0; goalIndex < world.goals.Count; goalIndex++)
        {
            Prop* goal = world.tryGet(world.goals[goalIndex]);
            if (goal != null && goal->prototypeId == PropPrototypeId.SubstrateMaker)
            {
                inputSubstrateMaker = world.goals[goalIndex];
                break;
            }
        }

        {
            for (int goalSinkIndex = 0; goalSinkIndex < world.props.slabs.size; goalSinkIndex++)
            {
                Prop* goalSink = world.props.slabs.get(goalSinkIndex);
                if (!goalSink->slabHeader.allocated || goalSink->prototypeId != PropPrototypeId.EndGoalSink || !world.goalSinkToGoalMap.TryGetValue(goalSink->getHandleToSelf(), out PropHandle assignedGoal) || assignedGoal != inputSubstrateMaker)
                    continue;

                for (int nodeIndex = 0; nodeIndex < goalSink->nodeCount; nodeIndex++)
                {
                    Node* node = world.get(goalSink->getNode(nodeIndex));
                    if (node->satisfied)
                        researchPointsGenerated += Constants.goalSinkNodeValues[world.get(node->getConnectionPoint(0))->PointPrototype.staticItemType];
                }
            }
        }

        return researchPointsGenerated + 1;
    }

    /// <summary>
    /// Returns the same 360-tick duration for every prop, whatever the prop argument.
    /// </summary>
    public static unsafe ulong getTickCountToMakeRecipe(Prop* prop)
    {
        return 360;
    }

    /// <summary>
    /// Returns a multiplier of 1 for every prop.
    /// </summary>
    private static unsafe int getStackModForRecipe(Prop* prop)
    {
        return 1;
    }

    /// <summary>
    /// Decides whether an output point on a node counts as live, using the owning prop's type.
    /// Spark outputs on BioVat and NanitePress need a satisfied Spark input on the same node, while
    /// their other outputs fall through to the node's own state. On SourceMulti, point 0 is always
    /// live and point i needs upgrade slot i-1; for example, point 2 needs slot 1. Nodes without an
    /// owner prop use node-&gt;satisfied.
    /// </summary>
    public static unsafe bool outputPointSatisfied(World world, Node* node, ConnectionPoint* point)
    {
        Prop* owner = world.tryGet(node->owner);
        if (owner != null)
        {
            switch (owner->prototypeId)
            {
                case PropPrototypeId.BioVat:
                case PropPrototypeId.NanitePress:
                    {
                        if (point->PointPrototype.staticItemType == FluidPrototypeId.Spark)
                        {
                            return hasConnectedSparkInput(world, node);
                        }

                        break;
                    }
                case PropPrototypeId.SourceMulti:
                    {
                        if (point->indexInOwner == 0)
                            return true;
                        return owner->getUpgraded(point->indexInOwner - 1);
                    }
                case PropPrototypeId.ResearchNodeUnlockPipes:
                    {
                        // This output follows the upgrade only, even when the node itself is
                        // unsatisfied.
                        return owner->getUpgraded(0);
                    }
                case PropPrototypeId.ResearchNodeUnlockMachineMoving:
                case PropPrototypeId.ResearchNodeUnlockOverrideModules:
                    {
                        return node->satisfied && owner->getUpgraded(0);
                    }
            }
        }

        return node->satisfied;
    }

    /// <summary>
    /// Scans every connection point on the node and returns true at the first satisfied Input point
    /// whose item type is Spark.
    /// </summary>
    private static unsafe bool hasConnectedSparkInput(World world, Node* node)
    {
        for (int i = 0; i < node->connectionPointCount; i++)
        {
            ConnectionPoint* point = world.get(node->getConnectionPoint(i));

            if (point->satisfied &&
            point->PointPrototype.connectionType == ConnectionPointType.Input &&
            point->PointPrototype.staticItemType == FluidPrototypeId.Spark)
                return true;
        }

        return false;
    }

    /// <summary>
    /// Inserting an upgrade takes one matching item from inventory, and removing it puts one back.
    /// An item type of 0 marks a slot that needs and returns nothing. Nothing changes, and dirty is
    /// not set, when the slot is already in the requested state or when an insert finds no matching
    /// item.
    /// </summary>
    public static unsafe void trySetUpgradeSlot(World world, Prop* prop, int index, bool upgraded)
    {
        InventoryItemPrototypeId type = PropPrototypes.instance[prop->prototypeId].upgradeSlots[index].itemType;

        if (upgraded && !prop->getUpgraded(index))
        {
            if (world.data.inventory.getCount(type) > 0 || type == 0) // Fail to insert if there aren't enough in inventory (UNLESS type is 0)
            {
                prop->setUpgraded(index, true);
                if (type != 0)
                    world.data.inventory.adjustCount(type, -1);
                world.data.dirty = true;
            }
        }
        else if (!upgraded && prop->getUpgraded(index))
        {
            prop->setUpgraded(index, false);
            if (type != 0)
                world.data.inventory.adjustCount(type, 1);
            world.data.dirty = true;
        }
    }

    /// <summary>
    /// Buys one unit of the item for recipe.cost Obtainium. It does nothing when the prototype
    /// lookup gives null or the player has less Obtainium than the cost.
    /// </summary>
    public static void tryBuyItem(World world, InventoryItemPrototypeId itemId)
    {
        InventoryItemPrototype prototype = InventoryItemPrototypes.instance[itemId];

        if (prototype == null)
            return;

        if (world.data.inventory.getCount(InventoryItemPrototypeId.Obtainium) >= prototype.recipe.cost)
        {
            world.data.inventory.adjustCount(InventoryItemPrototypeId.Obtainium, prototype.recipe.cost * -1);
            world.data.inventory.adjustCount(itemId, 1);
        }
    }

    /// <summary>
    /// A purchase needs a full juice store and enough Obtainium for the prototype's craftCost. It
    /// is also refused while the last machine this maker spawned still sits at exactly the maker's
    /// position and rotation, so a new machine cannot be stacked on one that has not been moved
    /// away. On success, the new prop is set up through setupProp, its handle is recorded, and both
    /// the juice and the Obtainium are spent.
    /// </summary>
    public static unsafe void tryBuyMachine(World world, PropPrototypeId machineId, Prop* machineMaker)
    {
        if (machineMaker->data.machineMaker.storedGoalJuice < Constants.machineMakerGoalJuiceNeeded)
            return;

        // Check if the last spawned machine still exists
        Prop* lastMachine = world.tryGet(machineMaker->data.machineMaker.lastMachineCreated);
        if (lastMachine == null || !(lastMachine->position == machineMaker->position && lastMachine->eulerRotation == machineMaker->eulerRotation))
        {
            int price = PropPrototypes.instance[machineId].craftCost;

            if (price <= world.data.inventory.getCount(InventoryItemPrototypeId.Obtainium))
            {
                Prop* prop = world.get(world.props.allocate());

                prop->prototypeId = machineId;
                prop->position = machineMaker->position;
                prop->eulerRotation = machineMaker->eulerRotation;

                setupProp(world, prop);

                machineMaker->data.machineMaker.lastMachineCreated = prop->getHandleToSelf();
                machineMaker->data.machineMaker.storedGoalJuice -= Constants.machineMakerGoalJuiceNeeded;

                world.data.inventory.adjustCount(InventoryItemPrototypeId.Obtainium, -price);
            }
        }
    }
    /// <summary>
    /// Refreshable containers hand out amountPerPull units of givenItem for each pull and lose one
    /// stored unit. Resetting the timer to ulong.MaxValue makes the next update rearm it from the
    /// current tick, so every pull restarts the refill countdown. A recycler pays out all its
    /// stored outputs at once, each worth Obtainium's stackMod, and its make timer is reset the
    /// same way.
    /// </summary>
    public static unsafe void tryCollectItems(World world, Prop* prop)
    {
        switch (prop->prototypeId)
        {
            case PropPrototypeId.OverheadLocker:
            case PropPrototypeId.ToolRack:
            case PropPrototypeId.OxyRack:
            case PropPrototypeId.LootablePanel:
            case PropPrototypeId.CanisterRack:
                if (prop->data.refreshable.storedAmount == 0)
                    break;

                world.data.inventory.adjustCount((InventoryItemPrototypeId)prop->data.refreshable.givenItem, prop->data.refreshable.amountPerPull);
                prop->data.refreshable.storedAmount -= 1;

                prop->data.refreshable.nextRefreshTick = ulong.MaxValue;

                break;
            case PropPrototypeId.Recycler:
                if (prop->data.itemMaker.storedCount == 0)
                    break;

                world.data.inventory.adjustCount(InventoryItemPrototypeId.Obtainium, prop->data.itemMaker.storedCount * InventoryItemPrototypes.instance[InventoryItemPrototypeId.Obtainium].stackMod);
                prop->data.itemMaker.storedCount = 0;
                prop->data.itemMaker.nextMakeTick = ulong.MaxValue;

                break;
        }
    }

    /// <summary>
    /// Fills the recycler's input up to 50 from the player's Scrap. For example, with 45 inputs and
    /// 12 Scrap, 5 Scrap are moved and 7 remain. The make timer is reset so the next update rearms
    /// it.
    /// </summary>
    public static unsafe void tryInsertInput(World world, Prop* prop)
    {
        SUtil.ReleaseAssert(prop->prototypeId == PropPrototypeId.Recycler, "");
        int maxInput = 50;
        int neededToMaxOut = maxInput - prop->data.itemMaker.inputCount;
        int available = world.data.inventory.getCount(InventoryItemPrototypeId.Scrap);
        int change = Math.Min(neededToMaxOut, available);

        world.data.inventory.adjustCount(InventoryItemPrototypeId.Scrap, -change);
        prop->data.itemMaker.inputCount += change;
        prop->data.itemMaker.nextMakeTick = ulong.MaxValue;
    }

    /// <summary>
    /// Grants amount times the item's stackMod of givenItem. The prop itself is not changed or
    /// removed here.
    /// </summary>
    public static unsafe void CollectCollectable(World world, Prop* prop)
    {
        InventoryItemPrototypeId itemGiven = (InventoryItemPrototypeId)prop->data.collectable.givenItem;
        world.data.inventory.adjustCount(itemGiven, InventoryItemPrototypes.instance[itemGiven].stackMod * prop->data.collectable.amount);
    }

    /// <summary>
    /// Returns true when the junk can be removed. A neededItem of 0 costs nothing; otherwise one
    /// neededItem is consumed, and the call fails with no change when none is held. On success, one
    /// givenItem is granted if it is above 0; this is how a PlaceableLamp returns its LightUnit.
    /// </summary>
    public static unsafe bool tryDisintegrateJunk(World world, Prop* prop)
    {
        if (prop->data.junk.neededItem == 0)
        {
            if (prop->data.junk.givenItem > 0)
                world.data.inventory.adjustCount((InventoryItemPrototypeId)prop->data.junk.givenItem, 1);
            return true;
        }
        else if (world.data.inventory.getCount((InventoryItemPrototypeId)prop->data.junk.neededItem) > 0)
        {
            world.data.inventory.adjustCount((InventoryItemPrototypeId)prop->data.junk.neededItem, -1);
            if (prop->data.junk.givenItem > 0)
                world.data.inventory.adjustCount((InventoryItemPrototypeId)prop->data.junk.givenItem, 1);
            return true;
        }

        return false;
    }

    #region Substrates

    /// <summary>
    /// These are cumulative research thresholds indexed by substrate count. Entry 0 is 0, so any
    /// non-negative total already earns one substrate. For example, index 2 needs 71,500,000
    /// points. Counts above 6 return long.MaxValue, which cannot be reached, and negative counts
    /// return the first entry, 0.
    /// </summary>
    public static long getResearchPointsRequired(int substrateCount)
    {
        long[] requirements = new long[]
        {
            0,
            1_500_000,
            71_500_000,
            1_500_000_000,
            75_000_000_000,
            7_500_000_000_000,
            750_000_000_000_000,
        };

        if (substrateCount > requirements.Length - 1)
            return long.MaxValue;
        else if (substrateCount < 0)
            return requirements.First();
        else
            return requirements[substrateCount];
    }

    public static long getResearchPointsRequiredForNextSubstrate(World world)
    {
        // Uses the threshold one index above the number of substrates claimed.
        return getResearchPointsRequired(world.data.goalData.substratesClaimed + 1);
    }

    public static int getTotalSubstratesAtCurrentResearchLevel(World world)
    {
        return getTotalSubstratesAtResearchLevel(world.data.goalData.researchPointsProduced);
    }

    public static int getAvailableSubstrates(World world)
    {
        // The number of substrates earned through research that have not yet been claimed.
        return getTotalSubstratesAtCurrentResearchLevel(world) - world.data.goalData.substratesClaimed;
    }

    public static double GetSecondsUntilNextSubstrate(World world)
    {
        // Measures the remaining points against the threshold at index substratesClaimed and
        // divides by the current per-second rate. The result is negative once that threshold has
        // been passed.
        long researchNeededForNextSubstrate = getResearchPointsRequired(world.data.goalData.substratesClaimed) - world.data.goalData.researchPointsProduced;
        long rate = calculateResearchPointsProducedPerSecond(world);
        return (double)researchNeededForNextSubstrate / (double)rate;
    }

    public static float GetNextSubstrateCompletion(World world)
    {
        int amount = world.data.goalData.substratesClaimed;
        // Gives the fraction of progress between the thresholds at indices claimed-1 and claimed.
        // For example, with 2 claimed the range is 1,500,000 to 71,500,000, and 36,500,000 points
        // give 35,000,000 / 70,000,000 = 0.5.
        long researchNeededForNextSubstrate = getResearchPointsRequired(amount);
        long researchNeededForCurrentSubstrate = getResearchPointsRequired(amount - 1);
        long researchPointsSinceCurrentSubstrate = world.data.goalData.researchPointsProduced - researchNeededForCurrentSubstrate;
        long researchNeededBetween = researchNeededForNextSubstrate - researchNeededForCurrentSubstrate;
        float fraction = (float)researchPointsSinceCurrentSubstrate / (float)researchNeededBetween;
        return fraction;
    }

    /// <summary>
    /// Counts how many thresholds, starting from index 0, the points meet. For example, 2,000,000
    /// points pass 0 and 1,500,000 but not 71,500,000, giving 2.
    /// </summary>
    public static int getTotalSubstratesAtResearchLevel(long points)
    {
        int count = 0;

        int substratesClaimed = 0;
        while (true)
        {
            if (points >= getResearchPointsRequired(substratesClaimed))
            {
                count += 1;
                substratesClaimed += 1;
            }
            else
            {
                break;
            }
        }

        return count;
    }

    #endregion
}

/// <summary>
/// Static per-type data for props. setupProp reads nodes, trySetUpgradeSlot indexes upgradeSlots by
/// slot number, and tryBuyMachine charges craftCost in Obtainium.
/// </summary>
public class PropPrototype
{
    public PropPrototypeId id;
    public string name;
    public InventoryItemPrototypeId itemId;
    public int craftCost;
    public PropBehaviour prefab;

    public List<NodePrototype> nodes = new List<NodePrototype>();
    public List<UpgradeSlotPrototype> upgradeSlots = new List<UpgradeSlotPrototype>();
}

/// <summary>
/// Its connections list is passed to NodeLogic.addNode when a prop is set up.
/// </summary>
public class NodePrototype
{
    public List<ConnectionPointPrototype> connections = new List<ConnectionPointPrototype>();
}

public class UpgradeSlotPrototype
{
    /// <summary>
    /// trySetUpgradeSlot treats a value of 0 as a slot that needs no inventory item.
    /// </summary>
    public InventoryItemPrototypeId itemType;
    public int group;
}
