// Stand-in for the Invector third-person character controller package: the damage and health
// members the game calls, plainly. It is not that package.
using System;
using UnityEngine;
using UnityEngine.Events;

[Serializable]
public class vDamage
{
    public Transform sender;
    public int damageValue;
}

namespace Invector.CharacterController
{
    public class vCharacter : MonoBehaviour
    {
        public float maxHealth = 100f;
        public float currentHealth = 100f;
        public UnityEvent onDead = new UnityEvent();

        public void TakeDamage(vDamage damage, bool hitReaction = true)
        {
            if (currentHealth <= 0f) return;
            currentHealth -= damage.damageValue;
            if (currentHealth <= 0f) onDead.Invoke();
        }

        // The message the game's other shooters send to a player form.
        public void ApplyDamage(int damage) => TakeDamage(new vDamage { damageValue = damage, sender = transform });
    }

    public class vThirdPersonController : vCharacter
    {
    }
}
