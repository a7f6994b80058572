/*
 * Base class that ties a scene object to one prop in the simulation world, through propHandle and
 * a prototype id fixed at construction. Awake gathers child NodeBody and ItemSocket components and
 * gives each node body its index. FixedUpdate refreshes socket visuals on every physics step, and
 * subclasses override Update, resetVisualisation and updateVisualisation.
 */
using UnityEngine;

public abstract class PropBehaviour : MonoBehaviour
{
	[HideInInspector]
	public PropHandle propHandle;

	[HideInInspector]
	public readonly PropPrototypeId PropPrototypeId;

	[HideInInspector]
	public NodeBody[] nodeBodies;

	[HideInInspector]
	public ItemSocket[] itemSockets;

	/// <summary>
	/// Returns null when the prop is absent, which the subclasses' null checks rely on.
	/// </summary>
	public unsafe Prop* tryGetProp()
	{
		return SystemHolder.instance.world.tryGet(propHandle, PropPrototypeId);
	}

	public unsafe Prop* getProp()
	{
		return SystemHolder.instance.world.get(propHandle, PropPrototypeId);
	}

	public virtual void Awake()
	{
		// Subclasses that override Awake must call this, because FixedUpdate iterates the
		// itemSockets array filled here.
		nodeBodies = GetComponentsInChildren<NodeBody>();
		itemSockets = GetComponentsInChildren<ItemSocket>();
		for (int i = 0; i < nodeBodies.Length; i++)
		{
			nodeBodies[i].setup(this, i);
		}
	}

	public virtual void OnEnable()
	{
	}

	protected PropBehaviour(PropPrototypeId propPrototypeId)
	{
		PropPrototypeId = propPrototypeId;
	}

	public BoxCollider getMainCollider()
	{
		return GetComponent<BoxCollider>();
	}

	public virtual void resetVisualisation()
	{
	}

	public void FixedUpdate()
	{
		updateVisualisation();
	}

	public virtual void updateVisualisation()
	{
		foreach (ItemSocket itemSocket in itemSockets)
		{
			itemSocket.UpdateVisuals();
		}
	}

	public virtual void Update()
	{
	}
}
