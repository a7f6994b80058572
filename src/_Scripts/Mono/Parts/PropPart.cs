/*
 * Base for prop parts that need their PropBehaviour: Awake looks on this object, then up each
 * ancestor, and Setup sets it directly.
 */
using UnityEngine;

public abstract class PropPart : MonoBehaviour
{
	protected PropBehaviour owner;

	public void Awake()
	{
		for (Transform parent = transform; owner == null; parent = parent.parent)
		{
			owner = parent.GetComponent<PropBehaviour>();
		}
	}

	public void Setup(GameObject owner)
	{
		this.owner = owner.GetComponent<PropBehaviour>();
	}

	public GameObject GetGameObject()
	{
		return gameObject;
	}
}
