using UnityEngine;

public class PrefabSpawner : MonoBehaviour
{
	public GameObject[] prefabs;

	public int quantityOfEach = 20;

	public void Generate()
	{
		for (int num = base.transform.childCount - 1; num > 0; num--)
		{
			Object.Destroy(base.transform.GetChild(num).gameObject);
		}
		GameObject[] array = prefabs;
		foreach (GameObject gameObject in array)
		{
			for (int j = 0; j < quantityOfEach; j++)
			{
				Object.Instantiate(gameObject, base.transform, true);
			}
		}
	}
}
