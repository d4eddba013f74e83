/*
 * Instantiates one copy of enemy at each point, parented under this object, and remembers the
 * copies so DestroyAll removes only those. Calling SpawnEnemies twice doubles the enemies.
 */
using System.Collections.Generic;
using UnityEngine;

public class SceneEnemiesSpawner : MonoBehaviour
{
    public GameObject enemy;
    public Transform[] points;
    List<GameObject> spawned = new List<GameObject>();

    public void SpawnEnemies()
    {
        foreach (Transform point in points)
        {
            spawned.Add(Instantiate(enemy, point.position, point.rotation, transform));
        }
    }

    public void DestroyAll()
    {
        foreach (GameObject enemyObject in spawned)
        {
            Destroy(enemyObject);
        }
        spawned.Clear();
    }
}
