/*
 * Moves the jet forward each frame and keeps its health in PlayerCarHealth.currentHealth. The
 * first hit that takes health to zero or below fails the level, and later hits are ignored.
 */
using UnityEngine;
using UnityEngine.UI;

public class JetController : PlayerCarHealth
{
    public Slider sld;
    public float speed = 20f;
    public float maxHealth = 100f;
    public float currentHealh { get => currentHealth; set => currentHealth = value; }

    void Start()
    {
        currentHealh = maxHealth;
    }

    void Update()
    {
        // For example, a slider value of 0.5 at speed 20 moves the jet 10 units per second.
        transform.position += transform.forward * sld.value * speed * Time.deltaTime;
    }

    public void ApplyDamage(int damage)
    {
        if (currentHealh <= 0)
        {
            return;
        }
        currentHealh -= damage;
        if (currentHealh <= 0)
        {
            LocalGameManager.instance.Fail(LevelFailReason.healthDown);
        }
    }
}
