/*
 * Mirrors the World into scene objects once per fixed step. PropSyncer keeps one PropBehaviour per
 * allocated prop, then Syncer keeps one PipeBody per connected output point. Props must be synced
 * first, because a pipe's ends are found through the prop behaviours' node and point bodies. Each
 * pass first destroys objects whose handles no longer resolve, then walks every slab slot, creates
 * what is missing and updates the rest. The two dictionaries are the only link from world handles
 * to scene objects.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class Syncer
{
    public PropSyncer propSyncer = new PropSyncer();
    readonly Dictionary<ConnectionPointHandle, PipeBody> pipesByOutput = new Dictionary<ConnectionPointHandle, PipeBody>();

    public void sync(World world)
    {
        propSyncer.sync(world);
        syncPipes(world);
    }

    private unsafe void syncPipes(World world)
    {
        // The loop runs over a copy because entries are removed inside it. A pipe is dropped when
        // its output is gone, when its target no longer resolves, or when the target now maps to
        // another point body than the one the pipe was built with.
        foreach (var (output, pipe) in pipesByOutput.ToList())
        {
            ConnectionPoint* point = world.tryGet(output);
            if (point == null || world.tryGet(point->connectedTo) == null || pipe.to != getBody(world, point->connectedTo))
            {
                Object.Destroy(pipe.gameObject);
                pipesByOutput.Remove(output);
            }
        }

        for (int i = 0; i < world.connectionPoints.slabs.size; i++)
        {
            ConnectionPoint* point = world.connectionPoints.slabs.get(i);
            // Only allocated output points whose target resolves get a pipe, so input points and
            // unconnected outputs are skipped.
            if (!point->slabHeader.allocated || point->PointPrototype.connectionType != ConnectionPointType.Output || world.tryGet(point->connectedTo) == null)
                continue;

            ConnectionPointHandle output = new ConnectionPointHandle(point->slabHeader.index, point->slabHeader.generation);
            if (!pipesByOutput.TryGetValue(output, out PipeBody pipe))
            {
                pipe = Object.Instantiate(SystemHolder.instance.pipePrefab);
                pipe.from = getBody(world, output);
                pipe.to = getBody(world, point->connectedTo);
                pipesByOutput[output] = pipe;
            }
            pipe.refresh();
        }
    }

    /// <summary>
    /// Goes from the point to its node and from the node to its owning prop, then indexes into that
    /// prop behaviour's node and point bodies. A prop with no behaviour yet gives a null reference
    /// here.
    /// </summary>
    private unsafe ConnectionPointBody getBody(World world, ConnectionPointHandle handle)
    {
        ConnectionPoint* point = world.get(handle);
        Node* node = world.get(point->node);
        return propSyncer.tryGet(node->owner).nodeBodies[node->indexInOwner].points[point->indexInOwner];
    }
}

public class PropSyncer
{
    public Dictionary<PropHandle, PropBehaviour> objects = new Dictionary<PropHandle, PropBehaviour>();

    public PropBehaviour tryGet(PropHandle handle)
    {
        return objects.GetValueOrDefault(handle);
    }

    public unsafe void sync(World world)
    {
        foreach (var (handle, behaviour) in objects.ToList())
        {
            if (world.tryGet(handle) == null)
            {
                Object.Destroy(behaviour.gameObject);
                objects.Remove(handle);
            }
        }

        for (int i = 0; i < world.props.slabs.size; i++)
        {
            Prop* prop = world.props.slabs.get(i);
            if (!prop->slabHeader.allocated)
                continue;

            bool created = !objects.TryGetValue(prop->getHandleToSelf(), out PropBehaviour behaviour);
            if (created)
            {
                behaviour = Object.Instantiate(PropPrototypes.instance[prop->prototypeId].prefab);
                behaviour.propHandle = prop->getHandleToSelf();
                objects[behaviour.propHandle] = behaviour;
            }

            behaviour.transform.position = (Vector3)prop->position;
            behaviour.transform.eulerAngles = (Vector3)prop->eulerRotation;

            if (created)
                behaviour.resetVisualisation();
        }
    }
}
