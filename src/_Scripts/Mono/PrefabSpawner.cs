/*
 * Generate destroys this object's children from index 1 upward, starting with the last, then
 * instantiates quantityOfEach copies of every prefab under this transform, keeping their world
 * positions.
 */
using UnityEngine;

public class PrefabSpawner : MonoBehaviour
{
	public GameObject[] prefabs;

	public int quantityOfEach = 20;

	public void Generate()
	{
		for (int i = transform.childCount - 1; i > 0; i--)
		{
			Destroy(transform.GetChild(i).gameObject);
		}
		foreach (GameObject prefab in prefabs)
		{
			for (int j = 0; j < quantityOfEach; j++)
			{
				Instantiate(prefab, transform, true);
			}
		}
	}
}
