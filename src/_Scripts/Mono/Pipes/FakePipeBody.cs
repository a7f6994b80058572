/*
 * Shows a pipe mesh midway between a point body and toPos, facing toPos; after invalidate, the
 * next refreshMesh hides it.
 */
using UnityEngine;

public class FakePipeBody : MonoBehaviour
{
	public GameObject pipeMesh;

	public ConnectionPointBody from;

	public Vector3 toPos;

	public void invalidate()
	{
		from = null;
	}

	public void refreshMesh()
	{
		pipeMesh.SetActive(from != null);
		if (from != null)
		{
			pipeMesh.transform.position = (from.transform.position + toPos) * 0.5f;
			pipeMesh.transform.LookAt(toPos);
		}
	}
}
