/*
 * Drives one truck toward its TruckScene's end point using settings read from that scene. It
 * reports to the scene when it reaches the stopping distance or when its health runs out, and is
 * then destroyed.
 */
using UnityEngine;
using UnityEngine.AI;

public class TruckScripts : MonoBehaviour
{
    NavMeshAgent agent;
    Transform destination;
    float currentHealth;
    TruckScene truckScene;
    int distanceToEnd;
    bool reached;
	//To set truck destruction
	public Renderer rend;

    [HideInInspector]
    public bool isDead;
    public float distanceToAttack;

    public AudioSource aud;

    /// <summary>
    /// Must be created under a TruckScene, since speed, health, destination and stopping distance
    /// are all read from the parent scene.
    /// </summary>
    void OnEnable()
    {
        gameObject.tag = "Enemy";
        agent = GetComponent<NavMeshAgent>();
        truckScene = GetComponentInParent<TruckScene>();
        currentHealth = truckScene.truckTotalHealh;
        destination = truckScene.EndPosition;
        agent.SetDestination(destination.position);
        agent.speed = truckScene.truckSpeed;
        distanceToEnd = truckScene.stoppigDistance;

        if (gameObject.GetComponent<AudioSource>())
        {
            aud = GetComponent<AudioSource>();
            aud.playOnAwake = false;
            aud.loop = false;
            aud.priority = 0;
            aud.volume = 1f;
        }
        else
        {
            aud = gameObject.AddComponent<AudioSource>();
            aud.playOnAwake = false;
            aud.loop = false;
            aud.priority = 0;
            aud.volume = 1f;
        }
    }

    void Update()
    {
        if (!reached && !isDead)
        {
            float d = Vector3.Distance(transform.position, destination.position);
            // Distance is measured straight to the end point; once within stoppigDistance the
            // truck counts as gone but not as destroyed.
            if (d <= distanceToEnd)
            {
                reached = true;
                OnReach();
            }
        }
    }

    public void OnReach()
    {
        truckScene.TruckEliminates();
        Destroy(gameObject);
    }

    public void TakeDamage(int damage)
    {
        // Further damage is ignored once health is at or below zero, so OnDead runs only once.
        if (currentHealth > 0)
        {
            currentHealth -= damage;
            if (currentHealth <= 0)
            {
                OnDead();
            }
        }
    }

    void OnDead()
    {
        isDead = true;
        aud.PlayOneShot(SoundManager.Instance.antiAirCraftSound);
        agent.isStopped = true;
        // A kill reports to both counters: TotalDestroyed for the mission target and
        // TruckEliminates for wave spawning.
        truckScene.TotalDestroyed();
        truckScene.TruckEliminates();
        GetComponent<Rigidbody>().AddExplosionForce(10000, transform.position, 100);
        GetComponent<Rigidbody>().AddForce(transform.up * 1000f);
        Instantiate(truckScene.particle, transform.position, transform.rotation, this.transform);

        rend.material = truckScene.destroyedMaterial;

        Destroy(this.gameObject, 3f);
    }
}
