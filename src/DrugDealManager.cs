/*
 * Controls the chase's deal car. Init places it at startPoint, shows it and sends it to dealPoint.
 * Reset stops it. Update fails the level with carReach when the car gets within reachDistance. The
 * driving flag makes the fail fire only once and lets Reset cancel it.
 */
using UnityEngine;
using UnityEngine.AI;

public class DrugDealManager : MonoBehaviour
{
    public NavMeshAgent dealCar;
    public Transform startPoint;
    public Transform dealPoint;
    public float reachDistance = 5f;
    bool driving;

    public void Init()
    {
        dealCar.transform.SetPositionAndRotation(startPoint.position, startPoint.rotation);
        dealCar.gameObject.SetActive(true);
        dealCar.isStopped = false;
        dealCar.SetDestination(dealPoint.position);
        driving = true;
    }

    public void Reset()
    {
        driving = false;
        dealCar.isStopped = true;
    }

    void Update()
    {
        // The deal car reaching its point fails the chase.
        if (driving && Vector3.Distance(dealCar.transform.position, dealPoint.position) <= reachDistance)
        {
            driving = false;
            LocalGameManager.instance.Fail(LevelFailReason.carReach);
        }
    }
}
