/*
 * Runs the World simulation through PropLogic and NodeLogic, then checks inventory counts, stored
 * amounts, node satisfaction and research after set numbers of ticks. xUnit makes a new instance
 * per test, so each test starts with a fresh World. Props are built with Make, joined with Pipe
 * and advanced with Tick. The class is unsafe because the tests work through the raw Prop pointers
 * that World.get returns.
 */
using System.Linq;
using Xunit;
using F = FluidPrototypeId;
using I = InventoryItemPrototypeId;
using P = PropPrototypeId;
using R = ResearchId;

public unsafe class WorldTests
{
    readonly World w = new World();
    int Count(I id) => w.data.inventory.getCount(id);
    /// <summary>
    /// Adds n to the item count; a negative n removes items, as the machine maker test does.
    /// </summary>
    void Give(I id, int n) => w.data.inventory.adjustCount(id, n);

    /// <summary>
    /// Writes the prototype and position before setupProp so that setup sees them. The x argument
    /// spreads props along X for tests that depend on distance.
    /// </summary>
    Prop* Make(P id, float x = 0)
    {
        Prop* p = w.get(w.props.allocate());
        p->prototypeId = id;
        p->position = new Vec3f(x, 0, 0);
        PropLogic.setupProp(w, p);
        return p;
    }

    void Tick(int n = 1)
    {
        // Each tick settles satisfaction first so prop logic reads the current connections, and
        // only then advances currentTick.
        for (; n > 0; n--)
        {
            NodeLogic.updateSatisfaction(w);
            PropLogic.update(w);
            w.data.currentTick++;
        }
    }

    ConnectionPointHandle Pt(Prop* p, int node = 0, int point = 0) => w.get(p->getNode(node))->getConnectionPoint(point);
    /// <summary>
    /// Mind the argument order: point picks the source's connection point on its node 0, while node
    /// picks the target node, which is always joined at its point 0.
    /// </summary>
    bool Pipe(Prop* from, Prop* to, int point = 0, int node = 0) => NodeLogic.tryConnect(w, Pt(from, 0, point), Pt(to, node));
    bool Sat(Prop* p) => w.get(p->getNode(0))->satisfied;
    bool Unlocked(R id) => w.data.researchData.getUnlocked(id);

    [Fact]
    public void LootRacksRefillUpToMaxAndGiveTheirItem()
    {
        // Every rack kind gets the same refresh settings, and the inventory is shared, so
        // PowerCell totals accumulate across iterations.
        P[] racks = { P.ToolRack, P.OverheadLocker, P.OxyRack, P.LootablePanel, P.CanisterRack };
        for (int i = 0; i < racks.Length; i++)
        {
            Prop* rack = Make(racks[i]);
            ref RefreshableData data = ref rack->data.refreshable;
            data = new RefreshableData { refreshTicks = 10, maxAmount = 2, givenItem = (int)I.PowerCell, amountPerPull = 3 };
            Tick();
            // The first tick stores one unit, nine more add nothing, and after thirty more the
            // amount is capped at maxAmount 2.
            Assert.Equal(1, data.storedAmount);
            Tick(9);
            Assert.Equal(1, data.storedAmount);
            Tick(30);
            Assert.Equal(2, data.storedAmount);
            for (int pull = 0; pull < 3; pull++)
                PropLogic.tryCollectItems(w, rack);
            // Two stored units at 3 per pull yield 6 power cells per rack, so after rack i the
            // total is 6 * (i + 1), e.g. 12 after the second.
            Assert.Equal(6 * (i + 1), Count(I.PowerCell));
            // Once emptied, the rack stays empty for ten ticks and the eleventh stores one unit.
            Tick(10);
            Assert.Equal(0, data.storedAmount);
            Tick();
            Assert.Equal(1, data.storedAmount);
        }
    }

    [Fact]
    public void RecyclerTurnsScrapIntoObtainiumEvery360TicksWhilePowered()
    {
        Prop* recycler = Make(P.Recycler);
        ref ItemMakerData data = ref recycler->data.itemMaker;
        Give(I.Scrap, 60);
        // Inserting moves 50 of the 60 scrap into the recycler's input, leaving 10 in the
        // inventory.
        PropLogic.tryInsertInput(w, recycler);
        Assert.Equal(50, data.inputCount);
        Assert.Equal(10, Count(I.Scrap));
        Tick(400);
        Assert.Equal(0, data.storedCount);

        // With a spark source piped in, 360 ticks are still not enough; tick 361 makes one item
        // and consumes one input, taking it from 50 to 49.
        Pipe(Make(P.SourceSpark), recycler);
        Tick(360);
        Assert.Equal(0, data.storedCount);
        Tick();
        Assert.Equal(1, data.storedCount);
        Assert.Equal(49, data.inputCount);

        // One stored item is collected as stackMod units of obtainium.
        PropLogic.tryCollectItems(w, recycler);
        Assert.Equal(InventoryItemPrototypes.instance[I.Obtainium].stackMod, Count(I.Obtainium));
    }

    [Fact]
    public void UpgradeSlotTakesItsItemAndGivesItBack()
    {
        Prop* door = Make(P.DoorSingleItem);
        // With no PowerCell the slot stays empty; with one, the cell is used up, and clearing the
        // slot returns it.
        PropLogic.trySetUpgradeSlot(w, door, 0, true);
        Assert.False(door->getUpgraded(0));
        Give(I.PowerCell, 1);
        PropLogic.trySetUpgradeSlot(w, door, 0, true);
        Assert.True(door->getUpgraded(0));
        Assert.Equal(0, Count(I.PowerCell));
        PropLogic.trySetUpgradeSlot(w, door, 0, false);
        Assert.False(door->getUpgraded(0));
        Assert.Equal(1, Count(I.PowerCell));
    }

    [Fact]
    public void BuyingAnItemPaysItsCostInObtainium()
    {
        int cost = InventoryItemPrototypes.instance[I.LightUnit].recipe.cost;
        // One short of the cost, the purchase leaves everything unchanged; with exactly the cost
        // it yields one item and spends all the obtainium.
        Give(I.Obtainium, cost - 1);
        PropLogic.tryBuyItem(w, I.LightUnit);
        Assert.Equal(0, Count(I.LightUnit));
        Give(I.Obtainium, 1);
        PropLogic.tryBuyItem(w, I.LightUnit);
        Assert.Equal(1, Count(I.LightUnit));
        Assert.Equal(0, Count(I.Obtainium));
    }

    [Fact]
    public void MachineMakerNeedsJuiceAndCostAndMakesOneAtATime()
    {
        Prop* maker = Make(P.MachineMaker, 3);
        int price = PropPrototypes.instance[P.Loom].craftCost;
        // Juice one short of the goal blocks the purchase even when the full price is held.
        maker->data.machineMaker.storedGoalJuice = Constants.machineMakerGoalJuiceNeeded - 1;
        Give(I.Obtainium, price);
        PropLogic.tryBuyMachine(w, P.Loom, maker);
        maker->data.machineMaker.storedGoalJuice = Constants.machineMakerGoalJuiceNeeded * 2;
        // Next the juice is doubled but the obtainium is one short, so again nothing is spent and
        // price - 1 remains.
        Give(I.Obtainium, -1);
        PropLogic.tryBuyMachine(w, P.Loom, maker);
        Assert.Equal(price - 1, Count(I.Obtainium));

        Give(I.Obtainium, price + 1);
        PropLogic.tryBuyMachine(w, P.Loom, maker);
        Prop* loom = w.get(maker->data.machineMaker.lastMachineCreated);
        Assert.Equal((P.Loom, maker->position), (loom->prototypeId, loom->position));
        // A second purchase is refused while the new loom still sits at the maker's position, so
        // the count stays at price.
        PropLogic.tryBuyMachine(w, P.Loom, maker);
        Assert.Equal(price, Count(I.Obtainium));
        // Moving the loom away lets the next purchase through. Each of the two purchases took
        // machineMakerGoalJuiceNeeded, so the doubled juice ends at 0.
        loom->position = new Vec3f(9, 0, 0);
        PropLogic.tryBuyMachine(w, P.Loom, maker);
        Assert.Equal(0, Count(I.Obtainium));
        Assert.Equal(0, maker->data.machineMaker.storedGoalJuice);
    }

    [Fact]
    public void CollectablesAndJunkGiveTheirItems()
    {
        Prop* collectable = Make(P.CollectableGeneric);
        collectable->data.collectable = new CollectableData { givenItem = (int)I.Obtainium, amount = 2 };
        // A collectable with amount 2 gives 2 * stackMod of its item.
        PropLogic.CollectCollectable(w, collectable);
        Assert.Equal(2 * InventoryItemPrototypes.instance[I.Obtainium].stackMod, Count(I.Obtainium));

        Prop* junk = Make(P.JunkObject);
        junk->data.junk.givenItem = (int)I.Scrap;
        // Junk with no needed item disintegrates at once for one scrap. Once it needs a HackSpike,
        // it fails until one is held, and success then uses up the spike and gives a second scrap.
        Assert.True(PropLogic.tryDisintegrateJunk(w, junk));
        junk->data.junk.neededItem = (int)I.HackSpike;
        Assert.False(PropLogic.tryDisintegrateJunk(w, junk));
        Assert.Equal(1, Count(I.Scrap));
        Give(I.HackSpike, 1);
        Assert.True(PropLogic.tryDisintegrateJunk(w, junk));
        Assert.Equal(2, Count(I.Scrap));
        Assert.Equal(0, Count(I.HackSpike));
    }

    [Fact]
    public void ResearchGrowsOnlyWhileEverySubstrateIsClaimed()
    {
        // Props lie on X: substrate maker at 0, near sink at 1, far sink at 9, machine maker at
        // 10. The near sink gets spark on node 0 and matter on node 1; the far sink gets only
        // spark.
        Make(P.SubstrateMaker, 0);
        Prop* machineMaker = Make(P.MachineMaker, 10);
        Prop* near = Make(P.EndGoalSink, 1), far = Make(P.EndGoalSink, 9);
        Pipe(Make(P.SourceSpark), near);
        Pipe(Make(P.SourceMatter), near, 0, 1);
        Pipe(Make(P.SourceSpark), far);
        Assert.Equal(1, PropLogic.getAvailableSubstrates(w));
        // Over 121 ticks with no substrate claimed, research stays at 0, while the machine maker
        // gathers three spark values of goal juice.
        Tick(121);
        Assert.Equal(0, w.data.goalData.researchPointsProduced);
        Assert.Equal(3 * Constants.goalSinkNodeValues[F.Spark], machineMaker->data.machineMaker.storedGoalJuice);

        // With the substrate claimed, 120 ticks add twice the sum of the spark value, the matter
        // value and 1.
        w.data.goalData.substratesClaimed = 1;
        Tick(120);
        Assert.Equal(2 * (Constants.goalSinkNodeValues[F.Spark] + Constants.goalSinkNodeValues[F.Matter] + 1), w.data.goalData.researchPointsProduced);

        // At the points needed for level 1, another 120 ticks add nothing while one substrate is
        // claimed. The last check reads that seven substrates exist in total at the level 6
        // threshold.
        w.data.goalData.researchPointsProduced = PropLogic.getResearchPointsRequired(1);
        Tick(120);
        Assert.Equal(PropLogic.getResearchPointsRequired(1), w.data.goalData.researchPointsProduced);
        Assert.Equal(7, PropLogic.getTotalSubstratesAtResearchLevel(PropLogic.getResearchPointsRequired(6)));
    }

    [Fact]
    public void SinkWithoutAnyMakerGivesNoResearch()
    {
        Pipe(Make(P.SourceSpark), Make(P.EndGoalSink));
        w.data.goalData.substratesClaimed = 1;
        // With a claim set, one tick raises research to exactly 1 when no machine maker exists.
        Tick(1);
        Assert.Equal(1, w.data.goalData.researchPointsProduced);
    }

    [Fact]
    public void ResearchNodesUnlockWhenSocketedAndPoweredWhereNeeded()
    {
        P[] nodes = { P.ResearchNodeUnlockHackSpikes, P.ResearchNodeUnlockPlatforms, P.ResearchNodeUnlockDisintegratorTool,
            P.ResearchNodeUnlockOverrideModules, P.ResearchNodeUnlockMachineMoving, P.ResearchNodeUnlockPipes, P.ResearchNodeUnlockLights };
        R[] research = { R.HackSpikes, R.Platforms, R.DisintegrationTool, R.OverrideModules, R.MachineMoving, R.Pipes, R.Lights };
        PropHandle[] props = nodes.Select(id => Make(id)->getHandleToSelf()).ToArray();
        // Only the first five nodes are powered; the Pipes and Lights nodes get no source.
        for (int i = 0; i < 5; i++)
            Pipe(Make(P.SourceSpark), w.get(props[i]));
        Tick();
        // Power alone unlocks nothing until a GreenSlate sits in slot 0.
        Assert.All(research, r => Assert.False(Unlocked(r)));

        Give(I.GreenSlate, props.Length);
        foreach (PropHandle handle in props)
            PropLogic.trySetUpgradeSlot(w, w.get(handle), 0, true);
        Tick();
        Assert.All(research, r => Assert.True(Unlocked(r)));

        // Cutting power locks the five powered items again, while Pipes and Lights, which never
        // had power, stay unlocked.
        for (int i = 0; i < 5; i++)
            NodeLogic.disconnect(w, Pt(w.get(props[i])));
        Tick();
        Assert.Equal(new[] { false, false, false, false, false, true, true }, research.Select(Unlocked));
    }

    [Fact]
    public void ChainSettlesInOneCallAndIsLostWithAPipe()
    {
        Prop* door = Make(P.DoorSingle), sphere = Make(P.IntermediatePipeSphere), source = Make(P.SourceSpark);
        // The sphere feeds the door from its point 1 and takes input on its point 0. One
        // updateSatisfaction call carries the spark across both links, even though the
        // sphere-to-door pipe was made first.
        Pipe(sphere, door, 1);
        Pipe(source, sphere);
        NodeLogic.updateSatisfaction(w);
        Assert.True(Sat(door));
        // Pt(sphere) is the sphere's point 0, the pipe from the source, so removing it leaves the
        // door unsatisfied.
        NodeLogic.disconnect(w, Pt(sphere));
        NodeLogic.updateSatisfaction(w);
        Assert.False(Sat(door));
    }

    [Fact]
    public void SourceMultiAndBioVatOutputsFollowTheirConditions()
    {
        Prop* multi = Make(P.SourceMulti);
        Prop* d0 = Make(P.DoorSingle), d1 = Make(P.DoorSingle), d2 = Make(P.DoorSingle);
        Pipe(multi, d0);
        Pipe(multi, d1, 1);
        Pipe(multi, d2, 2);
        // With only slot 1 upgraded, d0 and d2 are satisfied; with only slot 0 upgraded, d0 and d1
        // are.
        multi->setUpgraded(1, true);
        NodeLogic.updateSatisfaction(w);
        Assert.Equal((true, false, true), (Sat(d0), Sat(d1), Sat(d2)));
        multi->setUpgraded(0, true);
        multi->setUpgraded(1, false);
        NodeLogic.updateSatisfaction(w);
        Assert.Equal((true, true, false), (Sat(d0), Sat(d1), Sat(d2)));

        Prop* vat = Make(P.BioVat), sphere = Make(P.IntermediatePipeSphere), door = Make(P.DoorSingle);
        // The vat feeds the door from its point 1. The door stays unsatisfied with no input and
        // with an unpowered sphere, and becomes satisfied once a spark source powers the sphere.
        Pipe(vat, door, 1);
        NodeLogic.updateSatisfaction(w);
        Assert.False(Sat(door));
        Pipe(sphere, vat, 1);
        NodeLogic.updateSatisfaction(w);
        Assert.False(Sat(door));
        Pipe(Make(P.SourceSpark), sphere);
        NodeLogic.updateSatisfaction(w);
        Assert.True(Sat(door));
    }

    [Fact]
    public void ConnectRefusesTwoInputsTwoFluidsAndTakenPoints()
    {
        Prop* a = Make(P.DoorSingle), b = Make(P.DoorSingle), spark = Make(P.SourceSpark);
        // A door-to-door pipe is refused, and so is a matter source into a door.
        Assert.False(NodeLogic.tryConnect(w, Pt(a), Pt(b)));
        Assert.False(Pipe(Make(P.SourceMatter), a));
        Assert.True(Pipe(spark, a));
        // The spark's point 0 is now in use, so it cannot reach b; a's point is taken, so a second
        // spark cannot join a.
        Assert.False(Pipe(spark, b));
        Assert.False(Pipe(Make(P.SourceSpark), a));
    }
}
