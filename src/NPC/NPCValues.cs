/*
 * Asset supplying the starting health that NPCManager.Init copies into currentHealth.
 */
using UnityEngine;

namespace NPC
{
    [CreateAssetMenu(menuName = "NPCValues/Values")]
    public class NPCValues : ScriptableObject
    {
        public float maxHealth;
        
    }
}
