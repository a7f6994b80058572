/*
 * Maintains the connection graph stored in World. Nodes own their connection points, points pair
 * one-to-one through connectedTo, and satisfaction is recomputed over the whole graph. addNode and
 * removeNode allocate and free points together with their node, and tryConnect and disconnect keep
 * both ends of a link in step. updateSatisfaction flows from outputs through links into inputs
 * until nothing changes.
 */
using System.Collections.Generic;

public static class NodeLogic
{
    /// <summary>
    /// Points get indexInOwner in list order. A ninth connection runs past the eight-slot inline
    /// array and throws IndexOutOfRangeException.
    /// </summary>
    public static unsafe NodeHandle addNode(World world, List<ConnectionPointPrototype> connections)
    {
        NodeHandle handle = world.nodes.allocate();
        Node* node = world.get(handle);

        foreach (ConnectionPointPrototype prototype in connections)
        {
            ConnectionPointHandle pointHandle = world.connectionPoints.allocate();
            ConnectionPoint* point = world.get(pointHandle);
            point->PointPrototype = prototype;
            point->node = handle;
            // node stays usable while points are allocated, because they live in a different pool
            // and slab chunks never move.
            point->indexInOwner = node->connectionPointCount;
            node->connectionPoints[node->connectionPointCount++] = pointHandle;
        }

        return handle;
    }

    /// <summary>
    /// Each point is unlinked first, so its partner's connectedTo is cleared, then freed; the node
    /// is freed last.
    /// </summary>
    public static unsafe void removeNode(World world, NodeHandle handle)
    {
        Node* node = world.get(handle);
        for (int i = 0; i < node->connectionPointCount; i++)
        {
            disconnect(world, node->getConnectionPoint(i));
            world.connectionPoints.free(node->getConnectionPoint(i));
        }
        world.nodes.free(handle);
    }

    /// <summary>
    /// Links only two live points that have opposite directions and the same fluid type, with both
    /// currently unlinked; a link to a freed point counts as unlinked. Otherwise it returns false
    /// and changes nothing.
    /// </summary>
    public static unsafe bool tryConnect(World world, ConnectionPointHandle a, ConnectionPointHandle b)
    {
        ConnectionPoint* first = world.tryGet(a);
        ConnectionPoint* second = world.tryGet(b);

        if (first == null || second == null ||
            first->PointPrototype.connectionType == second->PointPrototype.connectionType ||
            first->PointPrototype.staticItemType != second->PointPrototype.staticItemType ||
            world.tryGet(first->connectedTo) != null || world.tryGet(second->connectedTo) != null)
            return false;

        first->connectedTo = b;
        second->connectedTo = a;
        return true;
    }

    /// <summary>
    /// The handle must resolve to a live point, because the result is dereferenced unchecked. If
    /// the partner is gone, only this side changes.
    /// </summary>
    public static unsafe void disconnect(World world, ConnectionPointHandle handle)
    {
        ConnectionPoint* point = world.get(handle);
        ConnectionPoint* other = world.tryGet(point->connectedTo);
        if (other != null)
            other->connectedTo = ConnectionPointHandle.Null;
        point->connectedTo = ConnectionPointHandle.Null;
    }

    // Starts from nothing satisfied and repeats until nothing changes, so a chain settles in one tick.
    public static unsafe void updateSatisfaction(World world)
    {
        // Clears the flags in every slot, freed ones included, before the fixed-point loop.
        for (int i = 0; i < world.nodes.slabs.size; i++)
            world.nodes.slabs.get(i)->satisfied = false;
        for (int i = 0; i < world.connectionPoints.slabs.size; i++)
            world.connectionPoints.slabs.get(i)->satisfied = false;

        // Each pass updates inputs from their linked sources, then the node from its inputs (a
        // node with no inputs counts as satisfied), then its outputs through PropLogic. For
        // example, when A's output feeds B's input, B sees it in the same pass if B's slot comes
        // later, otherwise on the next pass.
        bool changed = true;
        while (changed)
        {
            changed = false;
            for (int i = 0; i < world.nodes.slabs.size; i++)
            {
                Node* node = world.nodes.slabs.get(i);
                if (!node->slabHeader.allocated)
                    continue;

                bool nodeSatisfied = true;
                for (int j = 0; j < node->connectionPointCount; j++)
                {
                    ConnectionPoint* point = world.get(node->getConnectionPoint(j));
                    if (point->PointPrototype.connectionType != ConnectionPointType.Input)
                        continue;
                    ConnectionPoint* source = world.tryGet(point->connectedTo);
                    bool satisfied = source != null && source->satisfied;
                    changed |= point->satisfied != satisfied;
                    point->satisfied = satisfied;
                    nodeSatisfied &= satisfied;
                }
                changed |= node->satisfied != nodeSatisfied;
                node->satisfied = nodeSatisfied;

                for (int j = 0; j < node->connectionPointCount; j++)
                {
                    ConnectionPoint* point = world.get(node->getConnectionPoint(j));
                    if (point->PointPrototype.connectionType != ConnectionPointType.Output)
                        continue;
                    bool satisfied = PropLogic.outputPointSatisfied(world, node, point);
                    changed |= point->satisfied != satisfied;
                    point->satisfied = satisfied;
                }
            }
        }
    }
}
