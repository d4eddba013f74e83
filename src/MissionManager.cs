/*
 * Groups a mission's semi-missions and starts one picked at random, passing onComplete on. An
 * empty list makes the index 0 throw.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class MissionManager : MonoBehaviour
{
    public string missionName;
    public List<SemiMission> semiMissions = new List<SemiMission>();

    public void StartMissionCaller(UnityAction onComplete)
    {
        semiMissions[Random.Range(0, semiMissions.Count)].StartMission(onComplete);
    }
}
