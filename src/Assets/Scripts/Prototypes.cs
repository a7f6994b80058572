/*
 * Declares the id enums for props, inventory items, fluids and research, and fills two lookup
 * tables from them once, when each table's static instance is created. The PropPrototypes
 * constructor gives every PropPrototypeId a default prototype named after the id, then overwrites
 * chosen ones with node layouts, upgrade slots, an item id and a craft cost.
 * InventoryItemPrototypes does the same for items, adding stack sizes and recipe costs. Other code
 * reads both tables through their instance fields and indexers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using static ConnectionPointType;
using static FluidPrototypeId;
using static InventoryItemPrototypeId;
using static PropPrototypeId;

public enum PropPrototypeId
{
    BioVat, BoxCrate, CanisterRack, Cauldron, CollectableComponent, CollectableGeneric, CollectableGreenSlate,
    CollectableHackSpike, CollectableOverrideModule, CollectablePlasmaCell, CollectablePowerCell, CollectableStruct,
    Congealer, DoorDouble, DoorDoubleTwinInput, DoorGarage, DoorGarageItem, DoorHatch, DoorMaint, DoorSingle,
    DoorSingleItem, EndGoalSink, IntermediatePipeSphere, JunkObject, Locker, Loom, LootablePanel, MachineMaker,
    NanitePress, OverheadLocker, OxyRack, PipeMaker, PipePassThrough, PlaceableLamp, Recycler, Reducer, Refinery,
    ResearchNodeUnlockDisintegratorTool, ResearchNodeUnlockHackSpikes, ResearchNodeUnlockLights,
    ResearchNodeUnlockMachineMoving, ResearchNodeUnlockOverrideModules, ResearchNodeUnlockPipes,
    ResearchNodeUnlockPlatforms, SourceAether, SourceFlux, SourceMatter, SourceMulti, SourceSpark, SubstrateMaker,
    TeleportPad, ToolRack,
}

public enum InventoryItemPrototypeId
{
    /// <summary>
    /// None is 0, so a default or unset item id is None, which InputActionManager treats as no
    /// cost; counting on, Cauldron is 15, the explicit LightUnit = 16 keeps that number, and
    /// PipeMaker is 17.
    /// </summary>
    None = 0, GreenSlate, Scrap, Obtainium, Pipe, HackSpike, PowerCell, PlasmaCell, Component, Struct, OverrideModule,
    BioVat, Reducer, Loom, NanitePress, Cauldron, LightUnit = 16, PipeMaker,
}

public enum FluidPrototypeId
{
    Spark, Matter, Aether, Flux,
}

public enum ResearchId
{
    Base, HackSpikes, Platforms, Pipes, Lights, MachineMoving, DisintegrationTool, OverrideModules,
}

public static class Constants
{
    public static readonly Dictionary<FluidPrototypeId, long> goalSinkNodeValues = new Dictionary<FluidPrototypeId, long>
    {
        { Spark, 1 }, { Matter, 2 }, { Aether, 4 }, { Flux, 8 },
    };

    /// <summary>
    /// The tests set a machine maker's storedGoalJuice to exactly this value before buying a
    /// machine from it.
    /// </summary>
    public const long machineMakerGoalJuiceNeeded = 10;
}

public class PropPrototypes
{
    public static readonly PropPrototypes instance = new PropPrototypes();

    readonly Dictionary<PropPrototypeId, PropPrototype> prototypes = new Dictionary<PropPrototypeId, PropPrototype>();

    /// <summary>
    /// Every defined PropPrototypeId gets an entry in the constructor, so this throws
    /// KeyNotFoundException only for a cast value outside the enum.
    /// </summary>
    public PropPrototype this[PropPrototypeId id] => prototypes[id];

    PropPrototypes()
    {
        // Defaults come first so the set and slots calls below can change prototypes[id] in place;
        // ids never named below, such as Congealer or CanisterRack, keep only their id and name.
        foreach (PropPrototypeId id in Enum.GetValues<PropPrototypeId>())
            prototypes[id] = new PropPrototype { id = id, name = id.ToString() };

        set(SourceSpark, node(output(Spark)));
        set(SourceMatter, node(output(Matter)));
        set(SourceAether, node(output(Aether)));
        set(SourceFlux, node(output(Flux)));
        set(SourceMulti, node(output(Spark), output(Spark), output(Spark)));
        slots(SourceMulti, PowerCell, PlasmaCell);

        foreach (PropPrototypeId door in new[] { DoorSingle, DoorDouble, DoorGarage })
            set(door, node(input(Spark)));
        set(DoorDoubleTwinInput, node(input(Spark), input(Matter)));
        slots(DoorSingleItem, PowerCell);
        slots(DoorGarageItem, PlasmaCell);
        slots(DoorHatch, HackSpike);
        slots(DoorMaint, Component);
        slots(Locker, None);
        slots(BoxCrate, None);

        foreach (PropPrototypeId research in new[] { ResearchNodeUnlockHackSpikes, ResearchNodeUnlockPlatforms, ResearchNodeUnlockDisintegratorTool })
            set(research, node(input(Spark)));
        set(ResearchNodeUnlockMachineMoving, node(input(Spark), output(Spark)));
        set(ResearchNodeUnlockOverrideModules, node(input(Spark), output(Spark)));
        set(ResearchNodeUnlockPipes, node(output(Spark)));
        // Runs after the set calls above and matches by name prefix, so all seven
        // ResearchNodeUnlock ids get one GreenSlate slot, including ResearchNodeUnlockLights,
        // which gets no node here.
        foreach (PropPrototypeId research in prototypes.Keys.Where(id => id.ToString().StartsWith("ResearchNode")))
            slots(research, GreenSlate);

        set(PropPrototypeId.BioVat, node(input(Spark), output(Spark)));
        set(PropPrototypeId.NanitePress, node(input(Spark), output(Spark)));
        set(EndGoalSink, node(input(Spark)), node(input(Matter)), node(input(Aether)), node(input(Flux)));
        set(Recycler, node(input(Spark)));
        set(TeleportPad, node(input(Spark)));
        set(IntermediatePipeSphere, node(input(Spark), output(Spark)));

        foreach (PropPrototypeId machine in new[] { PropPrototypeId.BioVat, PropPrototypeId.Reducer, PropPrototypeId.Loom, PropPrototypeId.NanitePress, PropPrototypeId.Cauldron, PropPrototypeId.PipeMaker })
        {
            // The six machine names must exist in both enums; Enum.Parse throws ArgumentException
            // for a name missing from InventoryItemPrototypeId, which would make the first use of
            // PropPrototypes.instance throw.
            prototypes[machine].itemId = Enum.Parse<InventoryItemPrototypeId>(machine.ToString());
            prototypes[machine].craftCost = 10;
        }
        // The lamp's item is named differently from the prop, so it is set here rather than in the
        // loop.
        prototypes[PlaceableLamp].itemId = LightUnit;
    }

    /// <summary>
    /// Replaces the whole node list, so a later call for the same id discards the earlier one;
    /// EndGoalSink is the one prop given several nodes, one single-input node per fluid.
    /// </summary>
    void set(PropPrototypeId id, params NodePrototype[] nodes)
    {
        prototypes[id].nodes = nodes.ToList();
    }

    void slots(PropPrototypeId id, params InventoryItemPrototypeId[] items)
    {
        prototypes[id].upgradeSlots = items.Select(item => new UpgradeSlotPrototype { itemType = item }).ToList();
    }

    static NodePrototype node(params ConnectionPointPrototype[] points) => new NodePrototype { connections = points.ToList() };
    static ConnectionPointPrototype input(FluidPrototypeId fluid) => new ConnectionPointPrototype { connectionType = Input, staticItemType = fluid };
    static ConnectionPointPrototype output(FluidPrototypeId fluid) => new ConnectionPointPrototype { connectionType = Output, staticItemType = fluid };
}

public class InventoryItemPrototype
{
    public InventoryItemPrototypeId id;
    public string name;
    public int stackMod = 1;
    public Recipe recipe;
}

/// <summary>
/// Recipe is a struct held in a field, so statements like prototypes[Pipe].recipe.cost = 1 change
/// the stored prototype in place; that compiles only because recipe is a field, not a property.
/// </summary>
public struct Recipe
{
    public int cost;
}

public class InventoryItemPrototypes
{
    public static readonly InventoryItemPrototypes instance = new InventoryItemPrototypes();

    readonly Dictionary<InventoryItemPrototypeId, InventoryItemPrototype> prototypes = new Dictionary<InventoryItemPrototypeId, InventoryItemPrototype>();

    /// <summary>
    /// Gives null, not an exception, for None, which never gets an entry, and for any other id
    /// missing from the table.
    /// </summary>
    public InventoryItemPrototype this[InventoryItemPrototypeId id] => prototypes.GetValueOrDefault(id);

    InventoryItemPrototypes()
    {
        foreach (InventoryItemPrototypeId id in Enum.GetValues<InventoryItemPrototypeId>().Where(id => id != None))
            prototypes[id] = new InventoryItemPrototype { id = id, name = id.ToString() };

        prototypes[Obtainium].stackMod = 5;
        prototypes[Pipe].recipe.cost = 1;
        prototypes[LightUnit].recipe.cost = 2;
        foreach (InventoryItemPrototypeId machine in new[] { InventoryItemPrototypeId.BioVat, InventoryItemPrototypeId.Reducer, InventoryItemPrototypeId.Loom, InventoryItemPrototypeId.NanitePress, InventoryItemPrototypeId.Cauldron, InventoryItemPrototypeId.PipeMaker })
            prototypes[machine].recipe.cost = 10;
    }
}
