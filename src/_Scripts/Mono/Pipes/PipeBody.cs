/*
 * Fits a pipe's collider between its two ends and picks the end nearer to or farther from a point.
 */
using UnityEngine;

public class PipeBody : MonoBehaviour
{
	public ConnectionPointBody from;

	public ConnectionPointBody to;

	public void refresh()
	{
		Vector3 start = from.transform.position;
		Vector3 end = to.transform.position;
		transform.position = (start + end) * 0.5f;
		transform.LookAt(end);
		// Ends 4 apart give a 0.25 by 0.25 by 4 box at their midpoint.
		GetComponent<BoxCollider>().size = new Vector3(0.25f, 0.25f, (end - start).magnitude);
	}

	public ConnectionPointBody GetFarthestPointFromLocation(Vector3 location)
	{
		// On a tie, to counts as farthest, so GetClosestPointFromLocation returns from.
		return Vector3.Distance(from.transform.position, location) > Vector3.Distance(to.transform.position, location) ? from : to;
	}

	public ConnectionPointBody GetClosestPointFromLocation(Vector3 location)
	{
		return GetFarthestPointFromLocation(location) == from ? to : from;
	}
}
