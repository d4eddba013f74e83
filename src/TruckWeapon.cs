/*
 * Turret on a truck that aims at the current player while within the truck's attack distance and
 * fires every two seconds. A shot is a linecast from rayOrign to the player; if the first hit on
 * layermask is tagged Player, an Invector character takes the vDamage and anything else is sent
 * ApplyDamage with the same amount.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Rendering;

public class TruckWeapon : MonoBehaviour
{
    TruckScripts truck;
    [HideInInspector]
    public int damge; 
    [HideInInspector]
    Transform target;
    [SerializeField]
    Transform muzzleFlash;
    [SerializeField]
    Transform rayOrign;
    RaycastHit hit;
    public vDamage damage;
    float distanceToAttack;
    bool shootTrue;
    public GameObject bulletEffect;
    public AudioSource aud;
    public LayerMask layermask;

    void OnEnable()
    {
        // Damage is fixed at 2 on each enable and copied into the vDamage used for Invector
        // characters.
        damge = 2;
        damage.damageValue = damge;
        damage.sender = transform;
        truck = GetComponentInParent<TruckScripts>();
        distanceToAttack = truck.distanceToAttack;
        // Shoot is called every two seconds after a one second delay and returns at once when out
        // of range.
        InvokeRepeating("Shoot", 1f, 2f);
        if (GetComponent<AudioSource>())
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

    void Update()
    {
        if (!truck.isDead)
        {
            target = PlayerManager.instance.currentPlayer;
            float d = Vector3.Distance(target.transform.position, transform.position);
            if (d <= distanceToAttack)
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
                // Pitch is clamped to plus or minus 10 degrees so the turret does not tilt steeply
                // toward a close or high target.
                transform.rotation = Quaternion.Euler(ClampAngle(transform.eulerAngles.x, -10, 10), transform.eulerAngles.y, transform.eulerAngles.z);
            }
            else
            {
                // Out of range the turret faces world forward, not the truck's forward.
                transform.LookAt(transform.position + Vector3.forward);
            }
        }
        else
        {
            shootTrue = false;
        }
       
    }

    void Shoot()
    {
        if (!shootTrue) return;

        // Only the first collider on layermask between muzzle origin and player is taken, so cover
        // on that mask blocks damage, while sound, flash and bullet effect still play.
        if (Physics.Linecast(rayOrign.position,target.position,out hit,layermask))
        {
            aud.PlayOneShot(SoundManager.Instance.truckFiring);
            StartCoroutine(MuzzleFlash());

            Instantiate(bulletEffect, muzzleFlash.transform.position, muzzleFlash.transform.rotation);
            if (hit.collider.tag == "Player")
            {
                if (hit.collider.GetComponent<Invector.CharacterController.vThirdPersonController>())
                {
                    hit.collider.GetComponent<Invector.CharacterController.vCharacter>().TakeDamage(this.damage, false);
                }
                else
                {
                    hit.collider.gameObject.SendMessage("ApplyDamage", damge, SendMessageOptions.DontRequireReceiver);
                }
            }
        }
    }

    IEnumerator MuzzleFlash()
    {
        muzzleFlash.gameObject.SetActive(true);
        yield return new WaitForSeconds(0.4f);
        muzzleFlash.gameObject.SetActive(false);
    }

    /// <summary>
    /// Clamps an angle given in 0 to 360 into [min, max]. With -10 and 10: 350 becomes -10 and is
    /// kept; 30 becomes -330, still out, and DeltaAngle puts it 40 from -10 and 20 from 10, so 10
    /// is returned.
    /// </summary>
    public float ClampAngle(float angle, float min, float max)
    {
        if (min < 0 && max > 0 && (angle > max || angle < min))
        {
            angle -= 360;
            if (angle > max || angle < min)
            {
                if (Mathf.Abs(Mathf.DeltaAngle(angle, min)) < Mathf.Abs(Mathf.DeltaAngle(angle, max)))
                    return min;
                return max;
            }
        }
        else if (min > 0 && (angle > max || angle < min))
        {
            angle += 360;
            if (angle > max || angle < min)
            {
                if (Mathf.Abs(Mathf.DeltaAngle(angle, min)) < Mathf.Abs(Mathf.DeltaAngle(angle, max)))
                    return min;
                return max;
            }
        }

        if (angle < min) return min;
        if (angle > max) return max;
        return angle;
    }
}
