/*
 * Runs enemy AI for three model types, chosen by modelType. A mech with a target walks toward it
 * on its NavMeshAgent inside the detect range, stops and fires inside the attack range, and turns
 * to face it. An antiAircraft turret aims and fires whenever its target is within
 * mechTypeProp.distanceToDetect, and battleship has no Update branch. A shot is a two-second
 * MuzzleFlash coroutine gated by isShooting that ends with one bullet per spawn point; ApplyDamage
 * counts health down to OnDead, which clears target so both branches go idle.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

[System.Serializable]
public class AnimationClass
{
    /// <summary>
    /// Clips are played by name on the legacy Animation component, so each one must also be in
    /// anim's clip list.
    /// </summary>
    public AnimationClip death;
    public AnimationClip walk;
    public AnimationClip run;
    public AnimationClip idle;
    public AnimationClip shootCanon;
    public AnimationClip shootRocket;
}


[System.Serializable]
public class Health
{
    public int totalHealth;
    public int currentHealth;
}
[System.Serializable]
public class MechTypeClass
{
    public float distanceToDetect;
    public float distanceToAttack;
    public MechTypeClass()
    {
        // distanceToDetect sets the turret's engage range; mechs use detectDiastance and
        // attackDistance instead.
        this.distanceToDetect = 120f;
        this.distanceToAttack = 90f;
    }
}

[RequireComponent(typeof(Rigidbody))]
[RequireComponent(typeof(UnityEngine.AI.NavMeshAgent))]
public class MechEnemyAi : MonoBehaviour
{
    NavMeshAgent agent;
    Rigidbody rb;
    [Header("---Weapons----")]
    [SerializeField]private AnimationClass animClipClass;
    public Animation anim;
    public Transform target;
    public float detectDiastance;
    public float attackDistance;
    [Header("----HealthClass----")]
    [SerializeField]private Health health;
    [Header("-----MechTypeClass")]
    [SerializeField]private MechTypeClass mechTypeProp;
    public GameObject bullet;
    public GameObject muzzleFlash;
    public bool isAlive;
    public enum ShootType
    {
        rocket,
        canon
    }
    public ShootType shootType;

    public enum AiType
    {
        FollowPlayer,
        Stationary,
        WayPoint
    }
    public AiType aiType;
    [Header("--Bullet Info--")]
    public Transform[] spawnPoints;
    [Header("Player Current Type")]
    public CurrentPlayer player;
    public enum CurrentPlayer
    {
        robot,
        jet
    }
    public enum ModelType
    {
        battleship,
        antiAircraft,
        mech
    }
    public ModelType modelType;

    void Start()
    {
        agent=GetComponent<NavMeshAgent>();
        rb=GetComponent<Rigidbody>();
        // Health starts full on every spawn.
        health.currentHealth = health.totalHealth;
    }
    void Update()
    {
        if (modelType == ModelType.mech)
        {
            if (isAlive && target)
            {
                float dist = Vector3.Distance(this.transform.position, this.target.transform.position);
                // Example with detectDiastance 50 and attackDistance 20: at 30 the mech walks, and
                // at 10 it stops and shoots. At exactly 20 or beyond 50 it does neither. In every
                // case where it does not shoot, the return skips LookAtTarget.
                if (aiType == AiType.FollowPlayer && player == CurrentPlayer.robot)
                {
                    if (dist < detectDiastance && dist > attackDistance)
                    {
                        PlayerMove();
                    }
                    if (dist < attackDistance)
                    {
                        PlayerShoot();
                    }
                    else return;
                }
                else if (aiType == AiType.Stationary || (aiType == AiType.FollowPlayer && player == CurrentPlayer.jet))
                {
                    if (dist < attackDistance)
                    {
                        PlayerShoot();
                    }
                }
                else return;
            }
            else if (isAlive && !target) PlayerStopMove();
            else return;
            // Stationary mechs keep their facing.
            if(aiType != AiType.Stationary)LookAtTarget();
        }
        if (modelType == ModelType.antiAircraft)
        {
            if (!target) return;
            float dist = Vector3.Distance(this.transform.position, this.target.transform.position);
            // The range check is inclusive and this branch does not read isAlive; a dead turret
            // stops through the early return above, because OnDead clears target.
            if (mechTypeProp.distanceToDetect >= dist)
            {
                LookAtTarget();
            }
            if (mechTypeProp.distanceToDetect >= dist)
            {
                PlayerShoot();
            }
            else return;
        }
    }
    void LookAtTarget()
    {
        if (!target) return;
        if (modelType == ModelType.mech) {
            // The target height is replaced by the mech's own, so the mech only turns about the
            // vertical axis; the turret uses the full position and can pitch.
            var targetPos = new Vector3(target.position.x, this.transform.position.y, target.position.z);
            this.transform.LookAt(targetPos);
        }
        if (modelType == ModelType.antiAircraft) {
            this.transform.LookAt(target.position);
        }  
    }
    void PlayerMove()
    {
        agent.isStopped = false;
        anim.Play(animClipClass.walk.name);
        agent.SetDestination(target.position);
    }
    void PlayerStopMove()
    {
        agent.isStopped = true;
        anim.Play(animClipClass.idle.name);
    }
    void WeaponPointing()
    {
    }
    void PlayerShoot()
    {
        if(modelType == ModelType.mech){
        // The agent is stopped while the shoot clip plays; PlayerMove clears isStopped again.
        agent.isStopped = true;
        if (shootType == ShootType.canon)
        {
            anim.Play(animClipClass.shootCanon.name);
        }
        if (shootType == ShootType.rocket)
        {
            anim.Play(animClipClass.shootRocket.name);
        }
        // isShooting allows only one MuzzleFlash coroutine at a time, so shots come about every
        // two seconds of scaled time while the target stays in range.
        if (!isShooting)
        {
            StartCoroutine(MuzzleFlash());
            isShooting = true;
        }
        }
        if(modelType == ModelType.antiAircraft && !isShooting)
        {
                StartCoroutine(MuzzleFlash());
                isShooting = true;
        }
    }
    bool isShooting = false;
    IEnumerator MuzzleFlash()
    {
        if (modelType == ModelType.mech)
        {
            muzzleFlash.SetActive(true);
            yield return new WaitForSeconds(2);
            muzzleFlash.SetActive(false);
            isShooting = false;
            // A mech fires after the flash ends.
            BulletSpawn();
        }
        if (modelType == ModelType.antiAircraft)
        {
            // The turret shows no flash; it fires after the wait and only then clears isShooting.
            yield return new WaitForSeconds(2);
            BulletSpawn();
            isShooting = false;
        }
    }
    void BulletSpawn()
    {
        if (modelType == ModelType.mech || modelType == ModelType.antiAircraft) {
            // Spawns one bullet per spawn point, using that point's position and rotation.
            for (int i = 0; i < spawnPoints.Length; i++)
            {
                Instantiate(bullet, spawnPoints[i].position, spawnPoints[i].rotation);
            }
        }
    }
    void Target(Transform targ)
    {
        target = targ;
    }
    /// <summary>
    /// Subtracts health without checking for death; only ApplyDamage calls OnDead.
    /// </summary>
    public void TakeDamage(int damage)
    {
        health.currentHealth -= damage;
    }
    public void ApplyDamage(int damage)
    {
        // Example: 10 health and 15 damage leaves -5 and calls OnDead; later hits are ignored
        // because health is no longer positive.
        if (health.currentHealth > 0)
        {
            health.currentHealth -= damage;
            if (health.currentHealth <= 0)
            {
                OnDead();
            }
        }
    }

    void OnDead()
    {
        if (health.currentHealth <= 0)
        {
            if (modelType == ModelType.mech)
            {
                anim.Play(animClipClass.death.name);
            }
            isAlive = false;
            target = null;
            // The death clip plays only for mechs, but every type stops its agent, which
            // RequireComponent ensures is present.
            agent.isStopped = true;
        }
    }
}
