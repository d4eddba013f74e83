/*
 * On Start, picks a random prefab for each point in pointsToTransformAt and spawns it 10 units to
 * that point's right, using the prefab's own rotation.
 */
using UnityEngine;

public class AliveCityManager : MonoBehaviour
{
	public GameObject[] prefabsToSpawn;

	public Transform[] pointsToTransformAt;

	public Transform[] pointsToTransformAt1;

	private void Start()
	{
		randomlySpawnBarrels();
	}

	private void spawnPrefabsAccordingToValues()
	{
	}

	private void Update()
	{
	}

	public void randomlySpawnBarrels()
	{
		for (int i = 0; i < pointsToTransformAt.Length; i++)
		{
			// Integer Random.Range excludes the upper bound; only rolls of 0 or 1 spawn, so with
			// three prefabs a roll of 2 leaves that point empty.
			int index = Random.Range(0, prefabsToSpawn.Length);
			if (index == 0)
			{
				Vector3 position = pointsToTransformAt[i].transform.position + pointsToTransformAt[i].transform.right * 10f;
				Instantiate(prefabsToSpawn[index], position, prefabsToSpawn[index].transform.rotation);
			}
			else if (index == 1)
			{
				Vector3 position = pointsToTransformAt[i].transform.position + pointsToTransformAt[i].transform.right * 10f;
				Instantiate(prefabsToSpawn[index], position, prefabsToSpawn[index].transform.rotation);
			}
		}
	}
}
