/*
 * setup records the owner and the index, then numbers every child ConnectionPointBody in
 * GetComponentsInChildren order and points each one back here.
 */
using UnityEngine;

public class NodeBody : MonoBehaviour
{
	public PropBehaviour owner;

	public int index;

	public ConnectionPointBody[] points;

	public void setup(PropBehaviour owner, int index)
	{
		this.owner = owner;
		this.index = index;
		points = GetComponentsInChildren<ConnectionPointBody>();
		for (int i = 0; i < points.Length; i++)
		{
			points[i].node = this;
			points[i].index = i;
		}
	}
}
