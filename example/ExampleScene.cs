/*
 * Builds an inactive Unity scene entirely in code for the game's scripts, then lets a driver place
 * props and activate it. Create must run first. It resets Host and fills the static scene, player,
 * eye and hud fields. It wires the player's interaction modes to layer masks made from the layer
 * constants, and gives each prop prototype that has a PropBehaviour subclass a generated prefab.
 * Place clones those prefabs under the scene and sets fields by reflection, and Start activates
 * the scene so its components begin running.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UIElements;

// Does Unity's part for the game's scripts: builds the scene in code, as the editor would.
public static class ExampleScene
{
    /// <summary>
    /// Layer numbers for generated objects. Each mask below is 1 &lt;&lt; layer, so propLayer 8
    /// gives mask 256 and floorLayer 9 gives mask 512.
    /// </summary>
    public const int propLayer = 8, floorLayer = 9, pipeEndLayer = 10, pipeLayer = 11;

    /// <summary>
    /// Set by Create and null until it runs, so Place, Start and LookAt must come after Create.
    /// </summary>
    public static GameObject scene;
    public static GameObject player;
    public static Transform eye;
    public static UIDocument hud;

    /// <summary>
    /// Inactive parent for generated prefabs, so the templates stay inactive in the hierarchy while
    /// Place copies them out under the scene.
    /// </summary>
    static GameObject prefabs;
    /// <summary>
    /// Maps each prop prototype id to the PropBehaviour subclass with a parameterless constructor,
    /// reading the id from a throwaway instance. Two classes reporting the same id make
    /// ToDictionary throw inside the type initializer.
    /// </summary>
    static readonly Dictionary<PropPrototypeId, Type> behaviourTypes = typeof(PropBehaviour).Assembly.GetTypes()
        .Where(type => type.IsSubclassOf(typeof(PropBehaviour)) && type.GetConstructor(Type.EmptyTypes) != null)
        .ToDictionary(type => ((PropBehaviour)Activator.CreateInstance(type)).PropPrototypeId);

    // Builds the inactive scene: SystemHolder, HUD, floor, player with its modes, and a prefab per prop prototype.
    public static void Create()
    {
        Host.Reset();
        scene = new GameObject("Scene");
        // Stays inactive until Start, so components added by Create and Place get no Awake or
        // Update while their fields are still being wired.
        scene.SetActive(false);
        prefabs = new GameObject("Prefabs");
        prefabs.SetActive(false);

        SystemHolder systemHolder = child(scene, "SystemHolder").AddComponent<SystemHolder>();
        // The pipe template sits under Prefabs on pipeLayer, and its selection redirect points
        // back at its own PipeBody.
        GameObject pipe = child(prefabs, "Pipe", pipeLayer);
        pipe.AddComponent<BoxCollider>();
        systemHolder.pipePrefab = pipe.AddComponent<PipeBody>();
        pipe.AddComponent<PipeBodySelectionRedirect>().redirectTo = systemHolder.pipePrefab;

        GameObject hudObject = child(scene, "HUD");
        hudObject.AddComponent<ScreenUIHolder>();
        hud = hudObject.AddComponent<UIDocument>();
        // Reads the layout from UI/Views/HUD/HUD.uxml under the program's base directory. If the
        // file is missing, File.ReadAllText throws and Create fails.
        hud.visualTreeAsset = new VisualTreeAsset(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "UI/Views/HUD/HUD.uxml")));

        GameObject floor = child(scene, "Floor", floorLayer);
        BoxCollider floorCollider = floor.AddComponent<BoxCollider>();
        // Centred half a unit down with height 1, so the top face is at y = 0, and it spans
        // -100..100 on x and z.
        floorCollider.center = new Vector3(0, -0.5f, 0);
        floorCollider.size = new Vector3(200, 1, 200);
        floor.AddComponent<PlacementTargetProvider>().AllowedPlacementTypes = PlacementTargetProvider.PlacementTypes.Pipes;

        player = child(scene, "Player");
        systemHolder.playerObject = player.AddComponent<PlayerObject>();
        player.AddComponent<PlayerHudController>();
        eye = child(player, "Camera").transform;
        Camera camera = eye.gameObject.AddComponent<Camera>();
        // The camera child was created at the origin before this move, so it has no local offset
        // and the eye ends up at (0, 1.6, -3).
        player.transform.position = new Vector3(0, 1.6f, -3);

        GameObject fakePipe = child(prefabs, "Pipe hologram");
        fakePipe.AddComponent<FakePipeBody>().pipeMesh = child(fakePipe, "Mesh");
        fakePipe.GetComponent<FakePipeBody>().pipeMesh.AddComponent<MeshRenderer>();
        GameObject hologram = child(prefabs, "Hologram");

        var paint = player.AddComponent<PipePaintTool>();
        // Masks are bit shifts of the layer constants: 1 << 11 = 2048 selects only pipe objects.
        paint.pipeLayer = 1 << pipeLayer;
        var finger = player.AddComponent<FingerInteraction>();
        var pipes = player.AddComponent<PipeInteraction>();
        pipes.mainCamera = camera;
        pipes.pipeHologramPrefab = fakePipe;
        pipes.goodPlacement = new Material { name = "good" };
        pipes.badPlacement = new Material { name = "bad" };
        pipes.layersToCheck = 1 << floorLayer;
        pipes.pipeEndLayer = 1 << pipeEndLayer;
        pipes.pipesCannotIntersectWith = 1 << propLayer;
        pipes.pipeLayer = 1 << pipeLayer;
        var move = player.AddComponent<MoveObjectInteraction>();
        move.hologramPrefab = hologram;
        move.moveableLayers = 1 << propLayer;
        move.layersToCheckForPlacement = 1 << floorLayer;
        var placer = player.AddComponent<ObjectPlacerInteraction>();
        placer.hologramPrefab = hologram;
        placer.layersToCheck = 1 << floorLayer;
        var lights = player.AddComponent<LightPlacerInteraction>();
        lights.placableLayers = 1 << floorLayer;
        lights.blockingLayers = 1 << propLayer;
        lights.layersToSearchForDestroy = 1 << propLayer;

        // Finger goes after the paint mode: both need Base, and the selector's first Update must meet Finger last.
        var modes = new List<InteractionMode> { paint, finger, pipes, move, placer, lights };
        // Every mode casts from the camera transform rather than from the player root.
        foreach (InteractionMode mode in modes)
            mode.interactorTransform = eye;
        var selector = player.AddComponent<InteractionModeSelector>();
        selector.allModes = modes;
        selector.uiRoot = hud;

        // Each PropBehaviour subclass found by reflection replaces its prototype's prefab with a
        // generated one. Prototypes without such a subclass keep the prefab they had.
        foreach (var (id, type) in behaviourTypes)
            PropPrototypes.instance[id].prefab = makePrefab(id, type);
    }

    /// <summary>
    /// Clones the prototype's prefab under the scene at a world position, then applies each
    /// "name=value" string to a public field. Enums parse by member name; other types go through
    /// Convert.ChangeType. For example, "count=5" sets an int field named count to 5. An unknown
    /// name throws ArgumentException, and a string with no '=' leaves pair with one element, so
    /// pair[1] throws IndexOutOfRangeException.
    /// </summary>
    public static PropBehaviour Place(PropPrototypeId id, Vector3 position, params string[] fields)
    {
        PropBehaviour prop = UnityEngine.Object.Instantiate(PropPrototypes.instance[id].prefab, scene.transform, false);
        prop.transform.position = position;
        foreach (string[] pair in fields.Select(field => field.Split('=', 2)))
        {
            FieldInfo field = prop.GetType().GetField(pair[0]) ?? throw new ArgumentException($"{id} has no field '{pair[0]}'");
            field.SetValue(prop, field.FieldType.IsEnum ? Enum.Parse(field.FieldType, pair[1]) : Convert.ChangeType(pair[1], field.FieldType));
        }
        return prop;
    }

    public static void Start()
    {
        // Activating the root lets the components built by Create and Place start running. Program
        // calls this once, before the first command that is not place.
        scene.SetActive(true);
    }

    public static void LookAt(Vector3 point)
    {
        // Rotates the player root, and the camera child follows it.
        player.transform.LookAt(point);
    }

    /// <summary>
    /// Builds a prefab under Prefabs on propLayer for one prototype: a box collider raised half a
    /// unit, a MeshFilter and the behaviour. It then adds children for each node's connection
    /// points, each upgrade slot, and each part-typed field of the behaviour. All parts share the
    /// slot counter for their grid layout.
    /// </summary>
    static PropBehaviour makePrefab(PropPrototypeId id, Type type)
    {
        GameObject root = child(prefabs, id.ToString(), propLayer);
        root.AddComponent<BoxCollider>().center = new Vector3(0, 0.5f, 0);
        root.AddComponent<MeshFilter>();
        PropBehaviour behaviour = (PropBehaviour)root.AddComponent(type);
        PropPrototype prototype = PropPrototypes.instance[id];
        int slot = 0;

        // Each part takes the next slot, laid out in rows of four, 0.4 apart. Slot 5 gives x =
        // -0.6 + 0.4*1 = -0.2, y = 0.3 + 0.4*1 = 0.7 and z = -0.7. The object is named after the
        // part type and gets a 0.3 box collider.
        Component part(Type partType, Transform parent, int layer = 0)
        {
            GameObject partObject = child(parent.gameObject, partType.Name, layer);
            partObject.transform.localPosition = new Vector3(-0.6f + 0.4f * (slot % 4), 0.3f + 0.4f * (slot / 4), -0.7f);
            partObject.AddComponent<BoxCollider>().size = new Vector3(0.3f, 0.3f, 0.3f);
            slot++;
            return partObject.AddComponent(partType);
        }

        // Connection points go on pipeEndLayer under their node, in prototype order, each with a
        // ConnectionInteractionCollider.
        foreach (NodePrototype node in prototype.nodes)
        {
            GameObject nodeObject = child(root, "Node");
            nodeObject.AddComponent<NodeBody>();
            foreach (ConnectionPointPrototype point in node.connections)
                part(typeof(ConnectionPointBody), nodeObject.transform, pipeEndLayer).gameObject.AddComponent<ConnectionInteractionCollider>();
        }

        List<ItemSocket> sockets = new List<ItemSocket>();
        // One socket per upgrade slot, indexed from 0. Sockets take slots before any field parts
        // do, so they come first in the grid.
        for (int i = 0; i < prototype.upgradeSlots.Count; i++)
        {
            sockets.Add((ItemSocket)part(typeof(ItemSocket), root.transform));
            sockets[i].index = i;
        }

        // Fills public and private fields by type. ItemSocket fields get socket 1 if named
        // upgrade1, otherwise socket 0, or null when that socket doesn't exist. Part and indicator
        // fields get new parts, and GameObject fields get an empty child named after the field.
        // Material arrays get four named materials, mesh arrays get one empty mesh, and recipe
        // selector arrays get one selector per recipe. Other fields are left untouched.
        foreach (FieldInfo field in type.GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance))
        {
            Type fieldType = field.FieldType;
            if (fieldType == typeof(ItemSocket))
                field.SetValue(behaviour, sockets.ElementAtOrDefault(field.Name == "upgrade1" ? 1 : 0));
            else if (fieldType.IsSubclassOf(typeof(PropPart)) || fieldType == typeof(BaseIndicator) || fieldType == typeof(BaseContinuousIndicator))
                field.SetValue(behaviour, part(fieldType, root.transform));
            else if (fieldType == typeof(GameObject))
                field.SetValue(behaviour, child(root, field.Name));
            else if (fieldType == typeof(Material[]))
                field.SetValue(behaviour, Enumerable.Range(0, 4).Select(i => new Material { name = "group " + i }).ToArray());
            else if (fieldType == typeof(Mesh[]))
                field.SetValue(behaviour, new[] { new Mesh() });
            else if (fieldType == typeof(RecipeSelector[]))
                field.SetValue(behaviour, recipes(id).Select(recipe =>
                {
                    RecipeSelector selector = (RecipeSelector)part(typeof(RecipeSelector), root.transform);
                    selector.recipe = recipe.itemId;
                    selector.machine = recipe.id;
                    return selector;
                }).ToArray());
        }

        // A door's requirements come from the prototype's shape: any upgrade slot sets needsItem,
        // and any node sets needsFluid.
        if (behaviour is DoorBehaviour door)
        {
            door.needsItem = prototype.upgradeSlots.Count > 0;
            door.needsFluid = prototype.nodes.Count > 0;
        }
        // Stripping "Collectable" from the id's name must leave an InventoryItemPrototypeId name;
        // otherwise givenItem keeps its default.
        if (behaviour is CollectableItemBehavior collectable && Enum.TryParse(id.ToString().Replace("Collectable", ""), out InventoryItemPrototypeId item))
            collectable.givenItem = item;
        return behaviour;
    }

    // The PipeMaker sells pipes, light units and the machines' items; the MachineMaker makes the machines.
    static IEnumerable<(InventoryItemPrototypeId itemId, PropPrototypeId id)> recipes(PropPrototypeId maker)
    {
        // Machines are the prototypes that have a behaviour class and a positive craftCost, each
        // paired with its inventory item.
        var machines = behaviourTypes.Keys.Where(id => PropPrototypes.instance[id].craftCost > 0).Select(id => (PropPrototypes.instance[id].itemId, id));
        // Because each Prepend goes to the front, other makers list Pipe first, then LightUnit,
        // both with the default PropPrototypeId as their machine.
        return maker == PropPrototypeId.MachineMaker ? machines : machines.Prepend((InventoryItemPrototypeId.LightUnit, default)).Prepend((InventoryItemPrototypeId.Pipe, default));
    }

    /// <summary>
    /// Every generated object is created here, with its name and layer set before it is parented.
    /// </summary>
    static GameObject child(GameObject parent, string name, int layer = 0)
    {
        GameObject gameObject = new GameObject(name) { layer = layer };
        gameObject.transform.SetParent(parent.transform);
        return gameObject;
    }
}
