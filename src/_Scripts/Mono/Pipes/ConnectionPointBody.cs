/*
 * Resolves its world handle through the owner prop, the node index and the point index, and gives
 * Null once the prop is gone.
 */
using UnityEngine;

public class ConnectionPointBody : MonoBehaviour
{
	public NodeBody node;

	public int index;

	public unsafe ConnectionPointHandle getHandle()
	{
		Prop* prop = node.owner.tryGetProp();
		if (prop == null)
		{
			return ConnectionPointHandle.Null;
		}
		return SystemHolder.instance.world.get(prop->getNode(node.index))->getConnectionPoint(index);
	}
}
