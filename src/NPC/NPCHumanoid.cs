/*
 * Drives a humanoid enemy from a once-per-second poll: Checking measures the distance to the
 * current player, and DicisionOnDistance either starts the shoot animation or sends the agent to
 * the next waypoint in a loop. CheckingMovement reschedules itself every half second until
 * arrival, death or a hit. Each Shooting call schedules Attack a second later, so firing repeats
 * while alive. A hit sets ishit for one second, which halts movement tracking and attacks.
 */
using UnityEngine;

namespace NPC
{
    public class NPCHumanoid : NPCEnemy
    {
        public Animator anim;

        public NPCHumanoidValues humanoidValues;

        private void Start()
        {
            Init();
        }

        private void Init()
        {
            base.Init();
            anim = GetComponent<Animator>();
            // Polling starts one second after Init and repeats every second, and the method is
            // named by string, so renaming Checking breaks it without an error.
            InvokeRepeating("Checking", 1f, 1f);
        }

        private void Checking()
        {
            Debug.Log("isalive");
            if(!isAlive)
            {
                return;
            }
            attackTarget = PlayerManager.instance.currentPlayer;
            if(!attackTarget.gameObject.activeSelf)
            {
                return;
            }
            if(attackTarget)
            {
                float dis = Vector3.Distance(transform.position, attackTarget.position);
                DicisionOnDistance(dis);
            }
        }

        public void DicisionOnDistance(float dis)
        {
            if(isAlive)
            {
                // isShooting is only ever set true, so after the first attack later polls fall
                // through to patrol. Example: with distanceToAttack 25, a distance of 20 attacks
                // once, and 30 patrols if canPatrol is set and there is no target.
                if(!isShooting && dis <= values.distanceToAttack)
                {
                    isShooting = true;
                    Attack();
                }
                else if(canPatrol && !hasTarget)
                {
                    // hasTarget, set by Move, blocks choosing another waypoint until
                    // CheckingMovement clears it, and an empty wayPoints list throws here.
                    moveTarget = wayPoints[currentTargetIndex];
                    Move(moveTarget);
                    ManageIndex();
                }
            }
            else
            {
                return;
            }
        }

        /// <summary>
        /// Advances the index cyclically: with three waypoints, index 2 wraps to 0.
        /// </summary>
        public void ManageIndex()
        {
            if(currentTargetIndex < wayPoints.Count - 1)
            {
                currentTargetIndex += 1;
            }
            else
            {
                currentTargetIndex = 0;
            }
        }

        protected override void Move(Transform target)
        {
            anim.SetBool(humanoidValues.walkAnim, true);
            hasTarget = true;
            base.Move(target);
            Invoke("CheckingMovement", 1f);
        }

        public void CheckingMovement()
        {
            if(hasTarget)
            {
                float dis = Vector3.Distance(transform.position, moveTarget.position);
                transform.LookAt(moveTarget.position);
                // Arrival counts within normalStopDistance, and dying or being hit ends tracking
                // without calling MoveComplete.
                if (dis <= values.normalStopDistance && isAlive)
                {
                    hasTarget = false;
                    MoveComplete();
                }
                else
                {
                    if(!isAlive || ishit)
                    {
                        hasTarget = false;
                        return;
                    }
                    Invoke("CheckingMovement", .5f);
                }
            }
        }

        public override void MoveComplete()
        {
            anim.SetBool(humanoidValues.idleAnimatiom,true);
        }

        public void Attack()
        {
            // If ishit is true when Attack runs, no shoot animation is set and the Attack and
            // Shooting chain stops.
            if(isShooting && isAlive && !ishit)
            {
                anim.SetBool(humanoidValues.shootAnimation, true);
            }
        }


        private RaycastHit hit;
        public void Shooting()
        {
            if(!isAlive)
            {
                return;
            }
            // The linecast returns the first collider between rayOrign and the target, so damage
            // of 10 reaches only a collider with the detect tag that nothing blocks.
            if (Physics.Linecast(rayOrign.position, attackTarget.position, out hit))
            {
                MuzzleFlash();
                if(hit.collider.tag == values.tagToDetect)
                {
                    hit.collider.gameObject.SendMessage("ApplyDamage", 10, SendMessageOptions.DontRequireReceiver);
                }
            }
            if(isAlive)
            {
                Invoke("Attack", 1f);
            }
        }

        private void MuzzleFlash()
        {
            // The first call turns the flash on and schedules a second call 0.3 seconds later that
            // turns it off.
            muzzleFlash.SetActive(!muzzleFlash.activeSelf);
            if(muzzleFlash.activeSelf)
            {
                Invoke("MuzzleFlash", .3f);
            }
        }
      

        private void Update()
        {
            if(!isAlive)
            {
                return;
            }
            if(canPatrol)
            {
                
            }
            
        }

        private void Decision()
        {

        }

        
        public override void OnHit()
        {
            base.OnHit();
            ishit = true;
            anim.Play(humanoidValues.onHit);
            // Cancelling before rescheduling makes repeated hits extend the stun: ishit clears one
            // second after the last hit.
            CancelInvoke("HittedAction");
            Invoke("HittedAction", 1f);
        }


        public void HittedAction()
        {
            ishit = false;
            if(!onHitAlert)
            {
                onHitAlert = true;
            }
        }

        public override void TakeDamage(int d)
        {
            base.TakeDamage(d);
        }
    }

}
