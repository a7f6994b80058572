/*
 * Checks each InputActionManager action end to end on a scene built fresh per test, since xUnit
 * creates a new ActionTests instance for each test and the constructor calls ExampleScene.Create.
 * Props are placed, optionally with field strings, before ExampleScene.Start; Do then queues
 * actions and runs exactly one Host frame, so all actions given to one Do are applied in that
 * frame in order. Assertions read both the World data and the objects found in the scene.
 */
using UnityEngine;
using Xunit;
using I = InventoryItemPrototypeId;
using P = PropPrototypeId;

public unsafe class ActionTests
{
    public ActionTests() => ExampleScene.Create();

    static World W => SystemHolder.instance.world;
    static int Count(I id) => W.data.inventory.getCount(id);
    static void Give(I id, int n) => W.data.inventory.adjustCount(id, n);
    static PropBehaviour Place(P id, float x, params string[] fields) => ExampleScene.Place(id, new Vector3(x, 0, 0), fields);
    static T[] All<T>() where T : Object => Object.FindObjectsOfType<T>();
    /// <summary>
    /// The first connection point of the prop's first node.
    /// </summary>
    static ConnectionPointHandle Pt(PropBehaviour prop) => prop.nodeBodies[0].points[0].getHandle();

    static void Frames(int n)
    {
        for (; n > 0; n--)
            Host.RunFrame();
    }

    static void Do(params object[] actions)
    {
        foreach (object action in actions)
            SystemHolder.instance.inputActionManager.add(action);
        Host.RunFrame();
    }

    [Fact]
    public void RegistrationCarriesTheInspectorValues()
    {
        // The rack's storedAmount reaches 1 after 60 frames and its maxAmount of 2 after 100 more;
        // one collect then yields one Scrap.
        PropBehaviour rack = Place(P.ToolRack, 0, "itemGiven=Scrap", "maxAmount=2");
        ExampleScene.Start();
        Frames(60);
        Assert.Equal(1, rack.getProp()->data.refreshable.storedAmount);
        Frames(100);
        Assert.Equal(2, rack.getProp()->data.refreshable.storedAmount);
        Do(new CollectItemsData { prop = new(rack) });
        Assert.Equal(1, Count(I.Scrap));
    }

    [Fact]
    public void PlacingPaysAndTheSyncerFollowsThePlacedProp()
    {
        ExampleScene.Start();
        var lampData = new PlacePropWithCostData { propPrototypeId = P.PlaceableLamp, position = new Vec3f(2, 0, 1), cost = I.LightUnit };
        // With no LightUnit the guard fails, so the first try places nothing.
        Do(lampData);
        Assert.Empty(All<PlaceableLampBehavior>());
        Give(I.LightUnit, 1);
        Do(lampData);
        PlaceableLampBehavior lamp = Assert.Single(All<PlaceableLampBehavior>());
        Assert.Same(lamp, SystemHolder.instance.syncer.propSyncer.tryGet(lamp.propHandle));
        Assert.Equal(new Vector3(2, 0, 1), lamp.transform.position);
        Assert.Equal(0, Count(I.LightUnit));

        // Disintegrating the placed lamp refunds its LightUnit and destroys its object, which then
        // converts to false.
        Do(new DisintegrateData { prop = new(lamp) });
        Assert.Equal(1, Count(I.LightUnit));
        Assert.False(lamp);

        I item = PropPrototypes.instance[P.Loom].itemId;
        var loomData = new PlacePropUsingItemData { propPrototypeId = P.Loom, position = new Vec3f(4, 0, 0) };
        Do(loomData);
        Assert.Empty(All<LoomBehaviour>());
        Give(item, 1);
        Do(loomData);
        Assert.Single(All<LoomBehaviour>());
        Assert.Equal(0, Count(item));
    }

    [Fact]
    public void MoveCollectDisintegrateAndClaimSubstrate()
    {
        PropBehaviour slate = Place(P.CollectableGreenSlate, 0);
        // This junk needs a HackSpike, which the player lacks, so disintegrating it below leaves
        // it standing and gives no Scrap.
        PropBehaviour junk = Place(P.JunkObject, 2, "givenItem=Scrap", "neededItem=HackSpike");
        PropBehaviour lamp = Place(P.PlaceableLamp, 4);
        ExampleScene.Start();

        Do(new MovePropData { prop = new(lamp), position = new Vec3f(5, 0, 3) });
        Assert.Equal(new Vec3f(5, 0, 3), lamp.getProp()->position);
        Assert.Equal(new Vector3(5, 0, 3), lamp.transform.position);

        Do(new CollectCollectableData { prop = new(slate) });
        Assert.Equal(1, Count(I.GreenSlate));
        Assert.False(slate);

        Do(new DisintegrateData { prop = new(junk) });
        Assert.True(junk);
        Assert.Equal(0, Count(I.Scrap));

        // Two claims in one frame give only one.
        Do(new CollectSubstrateData(), new CollectSubstrateData());
        Assert.Equal(1, W.data.goalData.substratesClaimed);
    }

    [Fact]
    public void PartActionsReachTheirProps()
    {
        PropBehaviour recycler = Place(P.Recycler, 0), door = Place(P.DoorSingleItem, 2), maker = Place(P.MachineMaker, 4);
        ExampleScene.Start();
        Give(I.Scrap, 3);
        Give(I.PowerCell, 1);
        // 11 Obtainium pays 1 for the Pipe recipe and 10 for the Loom, leaving 0.
        Give(I.Obtainium, 11);
        // Fills the maker's juice exactly to the needed amount.
        maker.getProp()->data.machineMaker.storedGoalJuice = Constants.machineMakerGoalJuiceNeeded;
        Do(new InsertInputData { prop = new(recycler) },
            new SetUpgradeSlotData { prop = new(door), index = 0, upgraded = true },
            new BuyItemData { itemId = I.Pipe },
            new BuyMachineData { machineMaker = new(maker), machineId = P.Loom });
        Assert.Equal(3, recycler.getProp()->data.itemMaker.inputCount);
        Assert.True(door.getProp()->getUpgraded(0));
        Assert.Equal(1, Count(I.Pipe));
        Assert.Equal(maker.transform.position, Assert.Single(All<LoomBehaviour>()).transform.position);
        Assert.Equal(0, Count(I.Obtainium));
    }

    [Fact]
    public void PipesCostAPipeOpenDoorsAndGoWithTheirProps()
    {
        PropBehaviour source = Place(P.SourceSpark, 0);
        DoorBehaviour door = (DoorBehaviour)Place(P.DoorSingle, 2);
        ExampleScene.Start();
        ConnectionPointHandle from = Pt(source);
        NodeHandle doorNode = door.getProp()->getNode(0);
        var connect = new ConnectPipeData { from = new(from), to = new(Pt(door)), cost = I.Pipe };
        // Without a Pipe the connection is refused, so no pipe object appears and the door stays
        // shut.
        Do(connect);
        Assert.Empty(All<PipeBody>());
        Assert.False(door.doorAnimIndicator.state);

        Give(I.Pipe, 1);
        Do(connect);
        Assert.Equal(0, Count(I.Pipe));
        Assert.Single(All<PipeBody>());
        Assert.True(door.doorAnimIndicator.state);

        // Removing refunds the Pipe and closes the door again.
        Do(new RemovePipeData { point = new(Pt(door)), refund = I.Pipe });
        Assert.Equal(1, Count(I.Pipe));
        Assert.Empty(All<PipeBody>());
        Assert.False(door.doorAnimIndicator.state);

        Do(connect);
        Assert.Single(All<PipeBody>());
        // Disintegrating a connected door removes its node, leaves the source's point unconnected
        // and removes the pipe object.
        Do(new DisintegrateData { prop = new(door) });
        Assert.True(W.get(doorNode) == null);
        Assert.True(W.tryGet(W.get(from)->connectedTo) == null);
        Assert.Empty(All<PipeBody>());

        // No assertion follows; the test fails only if instantiating this prefab or the next six
        // frames throw.
        Object.Instantiate(PropPrototypes.instance[P.IntermediatePipeSphere].prefab);
        Frames(6);
    }
}
