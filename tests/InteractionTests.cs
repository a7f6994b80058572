/*
 * Drives the game as a player would, through simulated clicks and key presses, and checks
 * inventory, prop parts and the HUD. Start builds a fresh scene with the given props three units
 * apart along x and runs 13 frames; Click stands the player two units in front of a part, aims at
 * it, clicks and runs 13 frames more. Unlock and Connect build on these to open a mode or power a
 * prop first. The last two tests build HUD elements directly and do not call Start.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UIElements;
using Xunit;
using static InventoryItemPrototypeId;

public unsafe class InteractionTests
{
    static World world => SystemHolder.instance.world;
    static VisualElement root => ExampleScene.hud.rootVisualElement;

    static PropBehaviour[] Start(params PropPrototypeId[] ids)
    {
        ExampleScene.Create();
        // Prop i sits at x = 3i, e.g. the third prop at (6, 0, 0).
        var props = ids.Select((id, i) => ExampleScene.Place(id, new Vector3(3 * i, 0, 0))).ToArray();
        ExampleScene.Start();
        Run(13);
        return props;
    }

    static void Run(int frames)
    {
        for (; frames > 0; frames--)
            Host.RunFrame();
    }

    static void Click(Component part, int button = 0)
    {
        ExampleScene.player.transform.position = part.transform.position - new Vector3(0, 0, 2);
        ExampleScene.LookAt(part.transform.position);
        Host.Click(button);
        Run(13);
    }

    static void Give(InventoryItemPrototypeId id, int count) => world.data.inventory.adjustCount(id, count);
    static int Count(InventoryItemPrototypeId id) => world.data.inventory.getCount(id);
    static T Part<T>(PropBehaviour prop) => prop.GetComponentInChildren<T>();
    static string Prompt(string name) => root.Q<InteractionPromptElement>(name).action;
    /// <summary>
    /// Null when the mode's icon is absent from the toolbar, which the tests read as the mode being
    /// locked.
    /// </summary>
    static VisualElement Icon(string mode) => root.Q("bottom-center").Q("mode-toolbar").Q("icon-" + mode);

    /// <summary>
    /// Inserting a GreenSlate into the research node's socket unlocks its mode, which the key press
    /// then selects.
    /// </summary>
    static void Unlock(PropBehaviour researchNode, KeyCode modeKey)
    {
        Give(GreenSlate, 1);
        Click(Part<ItemSocket>(researchNode));
        Host.Press(modeKey);
        Run(1);
    }

    [Fact]
    public void ToolRackSlotGivesItsItemUntilEmpty()
    {
        var slot = Part<StackOutputSlot>(Start(PropPrototypeId.ToolRack)[0]);
        // The first click gives the one stored Scrap and empties the slot; the second click finds
        // nothing to give.
        Click(slot);
        Assert.Equal(1, Count(Scrap));
        Assert.Equal(0, slot.amount);
        Click(slot);
        Assert.Equal(1, Count(Scrap));
    }

    [Fact]
    public void RecyclerSlotTakesTheScrap()
    {
        var slot = Part<StackInputSlot>(Start(PropPrototypeId.Recycler)[0]);
        Give(Scrap, 3);
        // All 3 Scrap go into the slot at once.
        Click(slot);
        Assert.Equal(0, Count(Scrap));
        Assert.Equal(3, slot.amount);
    }

    [Fact]
    public void DoorSocketOpensWithPowerCellAndGivesItBack()
    {
        var door = (DoorSingleItemBehaviour)Start(PropPrototypeId.DoorSingleItem)[0];
        Give(PowerCell, 1);
        // The socket toggles: the cell opens the door, and a second click closes it and returns
        // the cell.
        Click(door.openSocket);
        Assert.True(door.doorAnimIndicator.state);
        Assert.Equal(0, Count(PowerCell));
        Click(door.openSocket);
        Assert.False(door.doorAnimIndicator.state);
        Assert.Equal(1, Count(PowerCell));
    }

    [Fact]
    public void PipeMakerSellsItemsForObtainium()
    {
        var maker = (PipeMakerBehaviour)Start(PropPrototypeId.PipeMaker)[0];
        var lightUnits = maker.recipeButtons.Single(recipe => recipe.recipe == LightUnit);
        Give(Obtainium, 3);
        // LightUnit costs 2: the first click turns 3 Obtainium into 1 LightUnit with 1 left, and
        // the second cannot pay, so the counts stay at 1 and 1.
        Click(lightUnits);
        Click(lightUnits);
        Assert.Equal(1, Count(LightUnit));
        Assert.Equal(1, Count(Obtainium));
    }

    [Fact]
    public void MachineMakerMakesMachineInItsPlace()
    {
        var maker = (MachineMakerBehaviour)Start(PropPrototypeId.MachineMaker)[0];
        maker.getProp()->data.machineMaker.storedGoalJuice = Constants.machineMakerGoalJuiceNeeded;
        // Exactly the Loom's cost of 10, so the purchase leaves none.
        Give(Obtainium, 10);
        Click(maker.recipeButtons.Single(recipe => recipe.machine == PropPrototypeId.Loom));
        Assert.Equal(maker.transform.position, Object.FindObjectsOfType<LoomBehaviour>().Single().transform.position);
        Assert.Equal(0, Count(Obtainium));
    }

    [Fact]
    public void FingerPromptsAndCollectsSlate()
    {
        var slate = Start(PropPrototypeId.CollectableGreenSlate)[0];
        ExampleScene.LookAt(slate.transform.position + Vector3.up / 2);
        Run(1);
        Assert.Equal("Collect GreenSlate", Prompt("finger-mode-left-click"));
        Host.Click(0);
        Run(2);
        Assert.Equal(1, Count(GreenSlate));
        // Uses the overloaded ==, which is true for a destroyed object.
        Assert.True(slate == null);
    }

    [Fact]
    public void ToolbarFollowsNumberKeysAndResearch()
    {
        var socket = Part<ItemSocket>(Start(PropPrototypeId.ResearchNodeUnlockLights)[0]);
        Give(GreenSlate, 1);
        // The first click inserts the slate and shows the light-mode icon; the second takes it
        // back and hides it. The third reinserts it, Alpha3 selects light mode, and Interact
        // removes the slate while that mode is active, after which the toolbar falls back to
        // finger mode.
        Click(socket);
        Assert.NotNull(Icon("light-mode"));
        Click(socket);
        Assert.Null(Icon("light-mode"));
        Click(socket);
        Host.Press(KeyCode.Alpha3);
        Run(1);
        socket.Interact(null);
        Run(2);
        Assert.Null(Icon("light-mode"));
        Assert.Null(root.Q<Label>("light-mode-label"));
        Assert.Equal("Finger mode", root.Q<Label>("finger-mode-label").text);
        Host.Press(KeyCode.Alpha2);
        Run(1);
        Assert.True(Icon("paint-mode").ClassListContains("selected"));
        Assert.False(Icon("finger-mode").ClassListContains("selected"));
        Assert.Equal("Paint mode", root.Q<Label>("paint-mode-label").text);
    }

    [Fact]
    public void LightModePlacesAndRemovesLamps()
    {
        Unlock(Start(PropPrototypeId.ResearchNodeUnlockLights)[0], KeyCode.Alpha3);
        Give(LightUnit, 2);
        // The player stands at (0, 1.6, -6) and aims at the floor point (0, 0, -4); the lamp must
        // land within 0.001 of it and use one of the two LightUnits.
        ExampleScene.player.transform.position = new Vector3(0, 1.6f, -6);
        ExampleScene.LookAt(new Vector3(0, 0, -4));
        Host.Click(0);
        Run(2);
        var lamp = Object.FindObjectsOfType<PlaceableLampBehavior>().Single();
        Assert.True((lamp.transform.position - new Vector3(0, 0, -4)).magnitude < 1e-3f);
        Assert.Equal(1, Count(LightUnit));
        ExampleScene.LookAt(lamp.transform.position + Vector3.up / 2);
        // A right click on the lamp removes it and refunds the unit.
        Host.Click(1);
        Run(2);
        Assert.Empty(Object.FindObjectsOfType<PlaceableLampBehavior>());
        Assert.Equal(2, Count(LightUnit));
    }

    [Fact]
    public void PipeModeConnectsOnlyMatchingEnds()
    {
        // Props sit at x = 0, 3, 6, 9 and 12. A Spark source joined to a door with a Spark input
        // connects for one Pipe; a Matter source offered to the same kind of door is refused as a
        // bad placement and costs nothing.
        var props = Start(PropPrototypeId.ResearchNodeUnlockPipes, PropPrototypeId.SourceSpark, PropPrototypeId.DoorSingle,
            PropPrototypeId.SourceMatter, PropPrototypeId.DoorSingle);
        var ends = props.Select(Part<ConnectionPointBody>).ToArray();
        bool connected(int i) => world.tryGet(world.get(ends[i].getHandle())->connectedTo) != null;
        Unlock(props[0], KeyCode.Alpha3);
        Give(Pipe, 2);
        Click(ends[1]);
        Click(ends[2]);
        Assert.True(connected(1) && connected(2));
        Assert.Equal(1, Count(Pipe));
        Click(ends[3]);
        Click(ends[4]);
        Assert.Equal("Bad placement", Prompt("pipe-mode-left-click"));
        Assert.False(connected(3) || connected(4));
        Assert.Equal(1, Count(Pipe));
    }

    /// <summary>
    /// Joins two props' first connection points by queuing ConnectPipeData directly, skipping the
    /// clicks, and supplies the Pipe it costs.
    /// </summary>
    static void Connect(PropBehaviour from, PropBehaviour to)
    {
        Give(Pipe, 1);
        SystemHolder.instance.inputActionManager.add(new ConnectPipeData
            { from = new(Part<ConnectionPointBody>(from).getHandle()), to = new(Part<ConnectionPointBody>(to).getHandle()), cost = Pipe });
        Run(2);
    }

    [Fact]
    public void PoweredTeleportPadTakesThePlayerToTheOtherPad()
    {
        var props = Start(PropPrototypeId.SourceSpark, PropPrototypeId.TeleportPad, PropPrototypeId.TeleportPad);
        TeleportPadBehavior powered = (TeleportPadBehavior)props[1], unpowered = (TeleportPadBehavior)props[2];
        // Only the pad at x = 3 is powered, so it moves the player to the other pad, and a
        // teleport from the unpowered pad leaves the player where it is.
        Connect(props[0], powered);
        Assert.Equal("Teleport", powered.GetVerb());
        powered.Interact(null);
        Assert.Equal(unpowered.transform.position, ExampleScene.player.transform.position);
        Assert.Equal("Cannot teleport (not connected)", unpowered.GetVerb());
        unpowered.Interact(null);
        Assert.Equal(unpowered.transform.position, ExampleScene.player.transform.position);
    }

    static PropBehaviour StartWithMachineMode(KeyCode modeKey, PropPrototypeId machine)
    {
        // The machine sits at the origin, the Spark source at x = 3 and the research node at x =
        // 6; the node is powered, then unlocked with a slate.
        var props = Start(machine, PropPrototypeId.SourceSpark, PropPrototypeId.ResearchNodeUnlockMachineMoving);
        Connect(props[1], props[2]);
        Unlock(props[2], modeKey);
        ExampleScene.player.transform.position = new Vector3(0, 1.6f, -3);
        return props[0];
    }

    static void ClickAt(Vector3 point, int button = 0)
    {
        ExampleScene.LookAt(point);
        Host.Click(button);
        Run(2);
    }

    static bool Near(Vector3 a, Vector3 b) => (a - b).magnitude < 1e-3f;

    /// <summary>
    /// A floor point 1.5 units in front of the machine, toward the player at z = -3.
    /// </summary>
    static readonly Vector3 floor = new Vector3(0, 0, -1.5f);

    [Fact]
    public void MoveModeMovesThePropOrCancels()
    {
        var vat = StartWithMachineMode(KeyCode.Alpha3, PropPrototypeId.BioVat);
        Vector3 center = vat.transform.position + Vector3.up / 2;
        // A left click selects the vat, a right click on the floor cancels, and the next left
        // click on the floor does nothing, so the vat stays at the origin.
        ClickAt(center);
        ClickAt(floor, 1);
        ClickAt(floor);
        Assert.Equal(Vector3.zero, vat.transform.position);
        ClickAt(center);
        // Switching to mode 1 and back to 3 keeps the selection, shown by the hologram still in
        // the scene.
        foreach (KeyCode key in new[] { KeyCode.Alpha1, KeyCode.Alpha3 })
        {
            Host.Press(key);
            Run(1);
        }
        Assert.Contains(Object.FindObjectsOfType<Transform>(), t => t.name == "Hologram(Clone)");
        // A click at the far point z = 20 leaves the vat in place; the floor click then moves both
        // its World position and its object.
        ClickAt(new Vector3(0, 0, 20));
        Assert.Equal(Vector3.zero, vat.transform.position);
        ClickAt(floor);
        Assert.True(Near((Vector3)vat.getProp()->position, floor) && Near(vat.transform.position, floor));
    }

    [Fact]
    public void PlacerModeChoosesWithQAndEAndPaysAnItem()
    {
        StartWithMachineMode(KeyCode.Alpha4, PropPrototypeId.Loom);
        // The test expects E, E, Q to leave the Reducer chosen; the first click fails for lack of
        // a Reducer item.
        foreach (KeyCode key in new[] { KeyCode.E, KeyCode.E, KeyCode.Q })
        {
            Host.Press(key);
            Run(1);
        }
        ClickAt(floor);
        Assert.Empty(Object.FindObjectsOfType<ReducerBehaviour>());
        Give(Reducer, 1);
        ClickAt(floor);
        Assert.True(Near(Object.FindObjectsOfType<ReducerBehaviour>().Single().transform.position, floor));
        Assert.Equal(0, Count(Reducer));
    }

    [Fact]
    public void HudPromptAndQuestHideEmptyText()
    {
        var prompt = new InteractionPromptElement { action = "" };
        // An empty action hides the prompt; any text shows it.
        Assert.Equal(DisplayStyle.None, prompt.style.display.value);
        prompt.action = "Use";
        Assert.Equal(DisplayStyle.Flex, prompt.style.display.value);
        var quest = new QuestItemElement();
        // The second label is the description, hidden while empty.
        var description = quest.Query<Label>().AtIndex(1);
        Assert.Equal(DisplayStyle.None, description.style.display.value);
        quest.description = "Find the exit";
        Assert.Equal(DisplayStyle.Flex, description.style.display.value);
    }

    [Fact]
    public void HudInventoryAndLocationChangeOverTime()
    {
        Host.Reset();
        var list = new InventoryListElement();
        var item = new InventoryItemElement();
        list.Add(item);
        Label count = item.Q<Label>("count"), title = item.Q<Label>("title");
        // Raising the quantity marks count and title with up, which lasts through 6 frames and is
        // gone after 7 more; lowering it adds down to count at once and clears up.
        item.quantity = 3;
        Run(6);
        list.UpdateElement();
        Assert.True(count.ClassListContains("up") && title.ClassListContains("up"));
        Run(7);
        list.UpdateElement();
        Assert.False(count.ClassListContains("up") || title.ClassListContains("up"));
        item.quantity = 1;
        Assert.True(count.ClassListContains("down") && !count.ClassListContains("up"));
        // ToggleNames hides the titles, and a second call shows them again.
        list.ToggleNames();
        Assert.Equal(DisplayStyle.None, title.style.display.value);
        list.ToggleNames();
        Assert.Equal(DisplayStyle.Flex, title.style.display.value);

        var location = new LocationDisplayElement { location = "Deck 3" };
        // The toast class is absent after 100 frames and present after 30 more.
        Run(100);
        location.UpdateElement();
        Assert.False(location.ClassListContains("toast"));
        Run(30);
        location.UpdateElement();
        Assert.True(location.ClassListContains("toast"));
    }
}
