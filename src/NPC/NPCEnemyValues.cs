/*
 * Asset of enemy tuning: distances, speed, and the tag a linecast hit must carry to take damage.
 */
using UnityEngine;

namespace NPC
{
    [CreateAssetMenu(menuName ="NPCValues/NPCEnemyValues")]
    public class NPCEnemyValues : ScriptableObject
    {

        public float normalStopDistance;

        public float moveSpeed = 3.5f;

        public float stoppigDistance = 10f;

        public float distanceToAttack = 25f;

        public float distanceTolookAt = 30f;

        public string tagToDetect = "Player";

    }
}
