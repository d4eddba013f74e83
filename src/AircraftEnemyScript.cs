/*
 * Turret-style enemy that aims at the current player and fires at them once per second while they
 * are within distanceToAttack. Update refreshes target and sets shootTrue each frame, and the
 * repeating Shoot call reads both, so it does nothing until Update has seen the player in range.
 * Incoming damage through TakeDamage leads to OnDeath, which plays effects, destroys the object
 * after 0.8 s and runs the one registered callback.
 */
using System.Collections;
using Invector.CharacterController;
using UnityEngine;
using UnityEngine.Events;

public class AircraftEnemyScript : MonoBehaviour
{
	public float health;

	public float currentHealth;

	private bool shootTrue;

	public Transform muzzleFlash;

	public Transform rayOrign;

	private bool isDead;

	private Transform target;

	public GameObject deathParticle;

	public GameObject bulletEffect;

	public float distanceToAttack;

	public float maxXrot;

	public float minXrot;

	private RaycastHit hit;

	private UnityAction act;

	public AudioSource aud;

	public vDamage damage;

	public LayerMask layermask;

	[SerializeField]
	private int damge;

	private void Start()
	{
		// Start replaces the serialized damge with 2 before copying it into the vDamage, so the
		// Inspector value has no effect.
		damge = 2;
		damage.sender = transform;
		damage.damageValue = damge;
		// Shoot first runs after 1 s and then every second.
		InvokeRepeating("Shoot", 1f, 1f);
		currentHealth = health;
		// Reuses an existing AudioSource or adds one; both branches apply the same one-shot
		// settings.
		if (gameObject.GetComponent<AudioSource>())
		{
			aud = GetComponent<AudioSource>();
			aud.playOnAwake = false;
			aud.loop = false;
			aud.volume = 0.5f;
		}
		else
		{
			aud = gameObject.AddComponent<AudioSource>();
			aud.playOnAwake = false;
			aud.loop = false;
			aud.volume = 0.5f;
		}
	}

	private void Update()
	{
		if (!isDead)
		{
			target = PlayerManager.instance.currentPlayer;
			float distance = Vector3.Distance(target.transform.position, transform.position);
			if (distance <= distanceToAttack)
			{
				shootTrue = true;
			}
			else
			{
				shootTrue = false;
			}
			if (shootTrue)
			{
				transform.LookAt(target);
				// eulerAngles.x comes back in 0..360, so ClampAngle maps it into the
				// minXrot..maxXrot pitch range; yaw and roll are kept from LookAt.
				transform.rotation = Quaternion.Euler(ClampAngle(transform.eulerAngles.x, minXrot, maxXrot), transform.eulerAngles.y, transform.eulerAngles.z);
			}
			else
			{
				transform.LookAt(transform.position + transform.forward);
			}
		}
	}

	private void Shoot()
	{
		if (!shootTrue)
		{
			return;
		}
		// Sound, flash and bullet effect play whenever the line hits anything on layermask; only a
		// collider tagged Player takes damage.
		if (Physics.Linecast(rayOrign.position, target.position, out hit, layermask))
		{
			aud.PlayOneShot(SoundManager.Instance.antiAircraftFiring);
			StartCoroutine(MuzzleFlash());
			Instantiate(bulletEffect, muzzleFlash.transform.position, muzzleFlash.transform.rotation);
			if (hit.collider.tag == "Player")
			{
				if (hit.collider.GetComponent<vThirdPersonController>())
				{
					hit.collider.GetComponent<vCharacter>().TakeDamage(damage, false);
				}
				else
				{
					hit.collider.gameObject.SendMessage("ApplyDamage", damge, SendMessageOptions.DontRequireReceiver);
				}
			}
		}
	}

	private IEnumerator MuzzleFlash()
	{
		muzzleFlash.gameObject.SetActive(true);
		yield return new WaitForSeconds(0.4f);
		muzzleFlash.gameObject.SetActive(false);
	}

	public float ClampAngle(float angle, float min, float max)
	{
		// With min=-30, max=30 and angle=350, subtracting 360 gives -10, which is in range and
		// returned; angle=200 becomes -160, which is nearer min (130°) than max (170°), so -30 is
		// returned.
		if (min < 0f && max > 0f && (angle > max || angle < min))
		{
			angle -= 360f;
			if (angle > max || angle < min)
			{
				if (Mathf.Abs(Mathf.DeltaAngle(angle, min)) < Mathf.Abs(Mathf.DeltaAngle(angle, max)))
				{
					return min;
				}
				return max;
			}
		}
		if (min > 0f && (angle > max || angle < min))
		{
			angle += 360f;
			if (angle > max || angle < min)
			{
				if (Mathf.Abs(Mathf.DeltaAngle(angle, min)) < Mathf.Abs(Mathf.DeltaAngle(angle, max)))
				{
					return min;
				}
				return max;
			}
		}
		if (angle < min)
		{
			return min;
		}
		if (angle > max)
		{
			return max;
		}
		return angle;
	}

	public void TakeDamage(int d)
	{
		// isDead stops further hits from reducing health again or running OnDeath a second time.
		if (!isDead)
		{
			currentHealth -= d;
			if (currentHealth <= 0f)
			{
				isDead = true;
				OnDeath();
			}
		}
	}

	private void OnDeath()
	{
		// The particle is parented to this object, so it is destroyed together with it.
		Instantiate(deathParticle, transform.position, transform.rotation, transform);
		aud.volume = 1f;
		aud.priority = 0;
		aud.PlayOneShot(SoundManager.Instance.antiAirCraftSound);
		Destroy(gameObject, 0.8f);
		if (act != null)
		{
			act();
		}
	}

	public void OnDeadCallerAction(UnityAction fun)
	{
		// Holds a single callback; a later call replaces the earlier one.
		act = fun;
	}
}
