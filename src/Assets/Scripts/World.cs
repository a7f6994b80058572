/*
 * Stores game state in unmanaged, generation-checked pools. Slabs hands out zeroed native chunks
 * of 256 items, Pool adds allocation, freeing and handle lookup, and World holds pools for props,
 * nodes and connection points alongside managed data. Each pooled struct begins with a SlabHeader,
 * which Pool reads by casting the item pointer. Handles carry an index and a generation, so a
 * handle to a freed or reused slot resolves to null.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using UnityEngine;

/// <summary>
/// The static abstract make lets Pool build a THandle without knowing its concrete type.
/// </summary>
public interface IHandle<THandle>
{
    int index { get; }
    uint generation { get; }
    static abstract THandle make(int index, uint generation);
}

public readonly record struct PropHandle(int index, uint generation) : IHandle<PropHandle>
{
    /// <summary>
    /// Index 0 with generation 0; a slot's first allocation gets generation 1, so Null does not
    /// match it.
    /// </summary>
    public static readonly PropHandle Null = default;
    public static PropHandle make(int index, uint generation) => new PropHandle(index, generation);
}

public readonly record struct NodeHandle(int index, uint generation) : IHandle<NodeHandle>
{
    public static NodeHandle make(int index, uint generation) => new NodeHandle(index, generation);
}

public readonly record struct ConnectionPointHandle(int index, uint generation) : IHandle<ConnectionPointHandle>
{
    public static readonly ConnectionPointHandle Null = default;
    public static ConnectionPointHandle make(int index, uint generation) => new ConnectionPointHandle(index, generation);
}

// Every slab item starts with its SlabHeader.
public struct SlabHeader
{
    /// <summary>
    /// Generation survives free, so the next allocation of the slot increments it.
    /// </summary>
    public bool allocated;
    public int index;
    public uint generation;
}

// Items live in fixed chunks, so a pointer stays valid while its item lives.
public unsafe class Slabs<T> where T : unmanaged
{
    /// <summary>
    /// Item index 300 lives at offset 300 % 256 = 44 of chunk 300 / 256 = 1.
    /// </summary>
    const int chunkSize = 256;
    readonly List<nint> chunks = new List<nint>();
    public int size;

    public T* get(int index)
    {
        // There is no bounds check, so callers must keep index below size.
        return (T*)chunks[index / chunkSize] + index % chunkSize;
    }

    public int add()
    {
        // A new zero-filled chunk is added only when size reaches a multiple of 256, so fresh
        // slots read as unallocated with generation 0.
        if (size % chunkSize == 0)
            chunks.Add((nint)NativeMemory.AllocZeroed((nuint)(chunkSize * sizeof(T))));
        return size++;
    }

    /// <summary>
    /// Frees the native chunks when the object is collected, so no pointer from get may outlive it.
    /// </summary>
    ~Slabs()
    {
        foreach (nint chunk in chunks)
            NativeMemory.Free((void*)chunk);
    }
}

public unsafe class Pool<T, THandle> where T : unmanaged where THandle : IHandle<THandle>
{
    public Slabs<T> slabs = new Slabs<T>();

    /// <summary>
    /// Reuses the lowest free index by linear scan and grows by one item only when every slot is in
    /// use. The new generation is the old one plus one, the item is zeroed, and the header is
    /// rewritten, so stale handles to the old occupant stop matching.
    /// </summary>
    public THandle allocate()
    {
        int index = 0;
        while (index < slabs.size && ((SlabHeader*)slabs.get(index))->allocated)
            index++;
        if (index == slabs.size)
            slabs.add();

        uint generation = ((SlabHeader*)slabs.get(index))->generation + 1;
        *slabs.get(index) = default;
        *(SlabHeader*)slabs.get(index) = new SlabHeader { allocated = true, index = index, generation = generation };
        return THandle.make(index, generation);
    }

    public void free(THandle handle)
    {
        ((SlabHeader*)slabs.get(handle.index))->allocated = false;
    }

    public T* tryGet(THandle handle)
    {
        // Returns null for an index past the end, a free slot or a generation mismatch.
        if (handle.index >= slabs.size)
            return null;
        SlabHeader* header = (SlabHeader*)slabs.get(handle.index);
        return header->allocated && header->generation == handle.generation ? (T*)header : null;
    }
}

public unsafe class World
{
    public WorldData data = new WorldData();
    public Pool<Prop, PropHandle> props = new Pool<Prop, PropHandle>();
    public Pool<Node, NodeHandle> nodes = new Pool<Node, NodeHandle>();
    public Pool<ConnectionPoint, ConnectionPointHandle> connectionPoints = new Pool<ConnectionPoint, ConnectionPointHandle>();
    public List<PropHandle> goals = new List<PropHandle>();
    public Dictionary<PropHandle, PropHandle> goalSinkToGoalMap = new Dictionary<PropHandle, PropHandle>();

    /// <summary>
    /// Like tryGet, this returns null for a dead handle.
    /// </summary>
    public Prop* get(PropHandle handle) => props.tryGet(handle);
    public Prop* tryGet(PropHandle handle) => props.tryGet(handle);
    public Prop* get(PropHandle handle, PropPrototypeId id) => tryGet(handle, id);

    public Prop* tryGet(PropHandle handle, PropPrototypeId id)
    {
        Prop* prop = props.tryGet(handle);
        // Also returns null when the prop is live but belongs to another prototype.
        return prop != null && prop->prototypeId == id ? prop : null;
    }

    public Node* get(NodeHandle handle) => nodes.tryGet(handle);
    public ConnectionPoint* get(ConnectionPointHandle handle) => connectionPoints.tryGet(handle);
    public ConnectionPoint* tryGet(ConnectionPointHandle handle) => connectionPoints.tryGet(handle);

    public void remove(PropHandle handle)
    {
        // Removes the prop's nodes first, which unlinks and frees their points, then frees the
        // prop.
        Prop* prop = get(handle);
        for (int i = 0; i < prop->nodeCount; i++)
            NodeLogic.removeNode(this, prop->getNode(i));
        props.free(handle);
    }
}

public class WorldData
{
    public ulong currentTick;
    public ResearchData researchData;
    public GoalData goalData;
    public Inventory inventory = new Inventory();
    public bool dirty;
}

public struct GoalData
{
    public int substratesClaimed;
    public long researchPointsProduced;
}

public struct ResearchData
{
    /// <summary>
    /// Bit n marks ResearchId n as unlocked. Ids must stay within 0..63, because ulong shifts use
    /// only the low six bits of the count, so 64 would alias id 0.
    /// </summary>
    ulong unlocked;

    public void setUnlocked(ResearchId id, bool value)
    {
        unlocked = value ? unlocked | (1ul << (int)id) : unlocked & ~(1ul << (int)id);
    }

    public bool getUnlocked(ResearchId id) => (unlocked & (1ul << (int)id)) != 0;
}

public class Inventory
{
    readonly Dictionary<InventoryItemPrototypeId, int> counts = new Dictionary<InventoryItemPrototypeId, int>();

    public int getCount(InventoryItemPrototypeId id) => counts.GetValueOrDefault(id);

    public void adjustCount(InventoryItemPrototypeId id, int change)
    {
        // A missing entry counts as 0, and negative results are stored as they are.
        counts[id] = getCount(id) + change;
    }
}

/// <summary>
/// Vector3 converts in implicitly; converting back must be explicit.
/// </summary>
public record struct Vec3f(float x, float y, float z)
{
    public static implicit operator Vec3f(Vector3 v) => new Vec3f(v.x, v.y, v.z);
    public static explicit operator Vector3(Vec3f v) => new Vector3(v.x, v.y, v.z);
    public static Vec3f operator -(Vec3f a, Vec3f b) => new Vec3f(a.x - b.x, a.y - b.y, a.z - b.z);
}

/// <summary>
/// Fixed eight-slot inline array of handles; indexing past 7 throws.
/// </summary>
[InlineArray(8)]
public struct NodeHandles
{
    NodeHandle element;
}

[InlineArray(8)]
public struct ConnectionPointHandles
{
    ConnectionPointHandle element;
}

public struct Prop
{
    public SlabHeader slabHeader;
    public PropPrototypeId prototypeId;
    public Vec3f position;
    public Vec3f eulerRotation;
    public int nodeCount;
    public NodeHandles nodes;
    public uint upgraded;
    public PropData data;

    /// <summary>
    /// Rebuilds the handle from the header, which matches the one allocate returned while the prop
    /// is live.
    /// </summary>
    public PropHandle getHandleToSelf() => new PropHandle(slabHeader.index, slabHeader.generation);

    public void addNode(NodeHandle node)
    {
        nodes[nodeCount++] = node;
    }

    public NodeHandle getNode(int index) => nodes[index];

    public bool getUpgraded(int index) => (upgraded & (1u << index)) != 0;

    public void setUpgraded(int index, bool value)
    {
        // One bit per upgrade index, so the valid range is 0..31.
        upgraded = value ? upgraded | (1u << index) : upgraded & ~(1u << index);
    }
}

public struct PropData
{
    public RefreshableData refreshable;
    public ItemMakerData itemMaker;
    public MachineMakerData machineMaker;
    public JunkData junk;
    public CollectableData collectable;
    public TelepadData telepad;
}

public struct RefreshableData
{
    public ulong nextRefreshTick;
    public ulong refreshTicks;
    public int storedAmount;
    public int maxAmount;
    public int givenItem;
    public int amountPerPull;
}

public struct ItemMakerData
{
    public int storedCount;
    public int inputCount;
    public ulong nextMakeTick;
}

public struct MachineMakerData
{
    public long storedGoalJuice;
    public PropHandle lastMachineCreated;
}

public struct JunkData
{
    public int givenItem;
    public int neededItem;
    public int meshIndex;
}

public struct CollectableData
{
    public int givenItem;
    public int amount;
}

public struct TelepadData
{
    public int group;
}

public struct Node
{
    public SlabHeader slabHeader;
    public PropHandle owner;
    public int indexInOwner;
    public bool satisfied;
    public int connectionPointCount;
    public ConnectionPointHandles connectionPoints;

    public ConnectionPointHandle getConnectionPoint(int index) => connectionPoints[index];
}

public struct ConnectionPoint
{
    public SlabHeader slabHeader;
    public ConnectionPointPrototype PointPrototype;
    public NodeHandle node;
    public int indexInOwner;
    public bool satisfied;
    /// <summary>
    /// Can go stale when the partner is freed, so readers resolve it with tryGet rather than
    /// comparing it with Null.
    /// </summary>
    public ConnectionPointHandle connectedTo;
}

public struct ConnectionPointPrototype
{
    public ConnectionPointType connectionType;
    public FluidPrototypeId staticItemType;
}

public enum ConnectionPointType
{
    /// <summary>
    /// Zero is the default value, so a zeroed point reads as an Input.
    /// </summary>
    Input,
    Output,
}

public static class SUtil
{
    public static void ReleaseAssert(bool condition, string message)
    {
        if (!condition)
            throw new Exception("Assertion failed: " + message);
    }

    /// <summary>
    /// Calls are removed entirely, argument expressions included, unless DEBUG is defined.
    /// </summary>
    [System.Diagnostics.Conditional("DEBUG")]
    public static void DebugAssert(bool condition, string message)
    {
        ReleaseAssert(condition, message);
    }
}
