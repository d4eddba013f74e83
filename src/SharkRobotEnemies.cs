/*
 * Drives an enemy that turns toward the current player, loses health through TakeDamage and, on
 * death, plays a blast, frees its rigidbody, swaps its renderers to a destroyed material and calls
 * an optional callback. Eight seconds later the original materials are put back. OnEnable resets
 * health, the death flag, the renderer list and the audio source each time the object is enabled,
 * so an object enabled again starts fresh.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.AI;

public class EnemiesBaseForSharkRobot : MonoBehaviour
{
    void Start()
    {

    }

    void Update()
    {

    }
}

public class SharkRobotEnemies : EnemiesBaseForSharkRobot
{
	/// <summary>
	/// Only filled for the enemy movement type; other types leave it unassigned.
	/// </summary>
	NavMeshAgent agent;
    public SharkRobotEnemiesCategory enemies;
    public EnemyMovementType enemyMovement;
    Rigidbody rb;
    public bool freezeRotation;
    public bool freezePositions;
    public int health;
    [HideInInspector]
    public int currentHealh;
    UnityAction act;

    public GameObject deathParticle;
    [HideInInspector]
    public bool isDead;
    public float distanceToAttack;
    public AudioSource aud;
    public Transform lookAtTarget;

    public MeshRenderer[] meshRendere;
    public List<Material> originalMaterial;
    public Material destroyedMaterial;

    void OnEnable()
    {
        if(enemyMovement == EnemyMovementType.enemy)
        {
            agent = GetComponent<NavMeshAgent>();
        }
        
        rb = GetComponent<Rigidbody>();
        if (freezeRotation)
        {
        }
        if (freezePositions)
        {
        }

        lookAtTarget = PlayerManager.instance.currentPlayer;
        // Turns toward the player every 1.7 seconds after a 2 second delay rather than every
        // frame; LookAt cancels itself once dead.
        InvokeRepeating("LookAt", 2, 1.7f);

        // Robot and floating objects collect renderers from children, skulls only from this
        // object; other categories keep the array set in the inspector.
        if(enemies == SharkRobotEnemiesCategory.robo)
        {
            meshRendere = GetComponentsInChildren<MeshRenderer>();
        }

        if (enemies == SharkRobotEnemiesCategory.skull)
        {
            meshRendere = GetComponents<MeshRenderer>();
        }

        if (enemies == SharkRobotEnemiesCategory.floatingObjects)
        {
            meshRendere = GetComponentsInChildren<MeshRenderer>();
        }

        currentHealh = health;
        isDead = false;
        if (gameObject.GetComponent<AudioSource>())
        {
            aud = GetComponent<AudioSource>();
            aud.playOnAwake = false;
            aud.loop = false;
            aud.volume = 1f;
            aud.priority = 0;
        }
        else
        {
            aud = gameObject.AddComponent<AudioSource>();
            aud.playOnAwake = false;
            aud.loop = false;
            aud.volume = 1f;
            aud.priority = 0;
        }
    }

    public void LookAt()
    {
        if (!isDead)
        {
            lookAtTarget = PlayerManager.instance.currentPlayer;
            // Using this object's own height keeps the turn to yaw only, so it never tilts up or
            // down toward the player.
            Vector3 look = new Vector3(lookAtTarget.position.x, transform.position.y, lookAtTarget.position.z);
            transform.LookAt(look);
        }
        else
        {
            CancelInvoke("LookAt");
        }
    }

    public void TakeDamage(int d)
    {
        // Damage after death is ignored, so OnDeath runs only once until the object is enabled
        // again.
        if (!isDead)
        {
            currentHealh -= d;
            if (currentHealh <= 0)
            {
                isDead = true;
                OnDeath();
            }
        }
    }

    public void OnDeath()
    {

        Instantiate(deathParticle, transform.position,transform.rotation,transform);

        aud.priority = 0;
        aud.PlayOneShot(SoundManager.Instance.battleShipBlastSound);
        rb.constraints = RigidbodyConstraints.None;
        gameObject.tag = "Untagged";

        // Cleared first so the saved list matches meshRendere one to one, in the same order, for
        // the restore in AddToPoolAgain.
        originalMaterial.Clear();
        foreach (MeshRenderer m in meshRendere)
        {
            originalMaterial.Add(m.material);
            m.material = destroyedMaterial;
        }

        if (enemies == SharkRobotEnemiesCategory.floatingObjects)
        {
            // A dying floating object passes 100 damage to every HEnemy below it.
            HEnemy[] h = GetComponentsInChildren<HEnemy>();
            foreach (HEnemy en in h)
            {
                en.TakeDamage(100);
            }
        }
        if (act != null)
        {
            act();
        }

        Invoke("AddToPoolAgain", 8f);
    }

    /// <summary>
    /// Puts back the saved material by index, relying on meshRendere not changing between death and
    /// this call.
    /// </summary>
    void AddToPoolAgain()
    {
        for (int i = 0; i < originalMaterial.Count; i++)
        {
            meshRendere[i].material = originalMaterial[i];
        }
    }
    /// <summary>
    /// Stores a single death callback; a new call replaces the old one.
    /// </summary>
    public void OnDeadCallerAction(UnityAction fun)
    {
        act = fun;
    }

    void Update()
    {

    }
}
