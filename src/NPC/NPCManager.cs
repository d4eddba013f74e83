/*
 * Base NPC component holding health and alive status. Init copies maxHealth from the NPCValues
 * asset into currentHealth, so npcValues must be assigned before subclasses call it.
 */
using UnityEngine;

namespace NPC 
{
    public class NPCManager : MonoBehaviour
    {

        private float maxHealth;

        public float currentHealth;

        public bool isAlive;

        public NPCValues npcValues;

        public NPCType npcType;

        private void Awake()
        {
            
        }

        protected void Init()
        {
            currentHealth = npcValues.maxHealth;
           
        }

        
        // Update is called once per frame
        private void Update()
        {
            
        }

        
    }
}
