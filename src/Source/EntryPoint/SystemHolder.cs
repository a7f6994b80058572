/*
 * Owns the simulation. Awake builds a fresh World from the PropBehaviours already placed in the
 * scene: it copies each one's prototype, pose and type-specific settings into a new prop, then
 * links the behaviour to the prop's handle. Each FixedUpdate applies queued input, updates node
 * satisfaction and props, advances the tick and syncs the scene. The static instance gives parts
 * shared access to the world and the input queue.
 */
using UnityEngine;

public class SystemHolder : MonoBehaviour
{
    public static SystemHolder instance;

    public World world;
    public InputActionManager inputActionManager = new InputActionManager();
    public Syncer syncer = new Syncer();
    public PlayerObject playerObject;
    public PipeBody pipePrefab;

    private unsafe void Awake()
    {
        instance = this;
        world = new World();

        foreach (PropBehaviour behaviour in FindObjectsOfType<PropBehaviour>())
        {
            PropHandle handle = world.props.allocate();
            Prop* prop = world.get(handle);
            prop->prototypeId = behaviour.PropPrototypeId;
            prop->position = behaviour.transform.position;
            prop->eulerRotation = behaviour.transform.eulerAngles;

            switch (behaviour)
            {
                case RefreshableLootBehavior loot:
                    prop->data.refreshable.givenItem = (int)loot.itemGiven;
                    prop->data.refreshable.maxAmount = loot.maxAmount;
                    prop->data.refreshable.amountPerPull = loot.amountPerPull;
                    // Seconds are converted to ticks at 60 per second, so 2.5 s gives 150 ticks;
                    // the cast truncates any fraction.
                    prop->data.refreshable.refreshTicks = (ulong)(loot.secondsPerItem * 60);
                    break;
                case CollectableItemBehavior collectable:
                    prop->data.collectable.givenItem = (int)collectable.givenItem;
                    prop->data.collectable.amount = collectable.amount;
                    break;
                case JunkObjectBehavior junk:
                    prop->data.junk.givenItem = (int)junk.givenItem;
                    prop->data.junk.neededItem = (int)junk.neededItem;
                    prop->data.junk.meshIndex = junk.meshIndex;
                    break;
                case TeleportPadBehavior pad:
                    prop->data.telepad.group = pad.group;
                    break;
            }

            PropLogic.setupProp(world, prop);
            behaviour.propHandle = handle;
            // Registering the existing behaviour stops the first sync from instantiating a
            // duplicate prefab for this prop.
            syncer.propSyncer.objects[handle] = behaviour;
            behaviour.resetVisualisation();
        }
    }

    private void FixedUpdate()
    {
        inputActionManager.apply(world);
        NodeLogic.updateSatisfaction(world);
        PropLogic.update(world);
        world.data.currentTick++;
        syncer.sync(world);
    }
}
