/*
 * Hands out pooled enemies: the first inactive one in the pool is reused, otherwise a new inactive
 * copy is made and added. The caller must activate it, or the next call returns the same object.
 */
using System.Collections.Generic;
using UnityEngine;

public class ScenePoolManagerForEnemies : MonoBehaviourSingleton<ScenePoolManagerForEnemies>
{
    public GameObject enemyPrefab;
    public List<GameObject> pool = new List<GameObject>();

    public GameObject InstantaiateEnemies()
    {
        foreach (GameObject enemy in pool)
        {
            if (!enemy.activeSelf)
            {
                return enemy;
            }
        }
        GameObject newEnemy = Instantiate(enemyPrefab);
        newEnemy.SetActive(false);
        pool.Add(newEnemy);
        return newEnemy;
    }
}
