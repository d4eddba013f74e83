/*
 * Holds the shared state of an enemy NPC: tuning values, targets, patrol waypoints and status
 * flags that subclasses read and set, plus a NavMeshAgent for movement. Damage goes through
 * TakeDamage, which calls the overridable OnHit hook.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

namespace NPC
{
    public class NPCEnemy : NPCManager
    {

        public NPCEnemyValues values;

        public Transform attackTarget;

        public NavMeshAgent agent;

        public bool hasTarget;

        public bool shootingTarget;

        public bool ishit;

        public bool canPatrol;

        public bool haswayTarget;

        public bool isShooting;

        public bool hasNavmesh;

        public bool onHitAlert;

        public Transform moveTarget;

        public int currentTargetIndex = 0;

        public List<Transform> wayPoints = new List<Transform>();

        public List<Transform> shootingWayPoints = new List<Transform>();

        public Transform rayOrign;

        public GameObject muzzleFlash;

        protected void Init()
        {
            base.Init();
            // The agent is looked up on the same GameObject, so Move needs a NavMeshAgent
            // component there.
            agent = GetComponent<NavMeshAgent>();
        }

        protected virtual void Move(Transform target)
        {
            agent.SetDestination(target.position);  
        }
            
        public virtual void MoveComplete()
        {
            
        }

        public virtual void TakeDamage(int damage = 10)
        {
            // Damage is ignored once isAlive is false, and health is not clamped, so it can go
            // below zero.
            if (isAlive)
            {
                currentHealth -= damage;
                ishit = true;
                OnHit();
               
            }
            
        }

        public virtual void OnHit()
        {

        }


    }
}
