using UnityEngine;
using UnityEngine.Events;

public class HEnemy : NPC.NPCHumanoid
{
    public AIType aiType;
    public bool isUnderWater;
    UnityAction onDead;

    void OnEnable()
    {
        // Taken from the pool: alive again at full health.
        isAlive = true;
        Init();
    }

    void OnDisable()
    {
        // Back in the pool: the next mission gives its own patrol points.
        wayPoints.Clear();
        canPatrol = false;
        isShooting = false;
    }

    public void SetPatrolPoints(Transform point)
    {
        wayPoints.Add(point);
        canPatrol = true;
    }

    public void OnDeadCallerAction(UnityAction fun)
    {
        onDead = fun;
    }

    public override void TakeDamage(int d)
    {
        base.TakeDamage(d);
        if (isAlive && currentHealth <= 0)
        {
            isAlive = false;
            if (onDead != null)
            {
                onDead();
            }
            gameObject.SetActive(false);
        }
    }
}
