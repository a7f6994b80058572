/*
 * Returns the ConnectionPointBody on this collider's own object.
 */
using UnityEngine;

public class ConnectionInteractionCollider : MonoBehaviour
{
	public ConnectionPointBody GetConnectionPoint()
	{
		return GetComponent<ConnectionPointBody>();
	}
}
