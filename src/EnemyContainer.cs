/*
 * Spawns mission enemies by type from two parallel arrays and destroys whatever is listed in
 * garbageCollector. Awake publishes the last awakened instance as enemyContainer.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class EnemyContainer : MonoBehaviour
{
    public static EnemyContainer enemyContainer;
    public List<GameObject> garbageCollector = new List<GameObject>();
    // prefabs[i] is the enemy of missionTypes[i].
    public string[] missionTypes;
    public GameObject[] prefabs;

    void Awake()
    {
        enemyContainer = this;
    }

    public GameObject SpawnEnemy(string missionType)
    {
        // A missionType not in the array gives index -1 and throws. Spawned enemies start inactive
        // and are not added to garbageCollector here.
        GameObject enemy = Instantiate(prefabs[Array.IndexOf(missionTypes, missionType)]);
        enemy.SetActive(false);
        return enemy;
    }

    public void DestroyAll()
    {
        for (int i = 0; i < garbageCollector.Count; i++)
        {
            Destroy(garbageCollector[i]);
        }
        garbageCollector.Clear();
    }
}
