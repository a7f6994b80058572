using UnityEngine;

public class PrefabSpawner : MonoBehaviour
{
	public GameObject[] prefabs;

	public int quantityOfEach = 20;

	public void Generate()
	{
		for (int i = base.transform.childCount - 1; i > 0; i--)
		{
			Object.Destroy(base.transform.GetChild(i).gameObject);
		}
		GameObject[] array = prefabs;
		foreach (GameObject prefab in array)
		{
			for (int j = 0; j < quantityOfEach; j++)
			{
				Object.Instantiate(prefab, base.transform, true);
			}
		}
	}
}
