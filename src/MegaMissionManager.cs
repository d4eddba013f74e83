/*
 * Picks and runs one MissionManager at a time from missions. StartMission either looks a mission
 * up by name or, when none is running, draws index 0 or 1 at random. It then hands EndMission to
 * that mission as its completion callback and stores the caller's action and a realtime start
 * stamp. EndMission and OnMissionFail both clear the running mission and report its index and
 * elapsed seconds to analytics, but only EndMission calls the stored action.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class MegaMissionManager : MonoBehaviour
{
    public static MegaMissionManager megaMission;

    public List<MissionManager> missions = new List<MissionManager>();

    public bool hasMission;
    public MissionManager currentMission;

    UnityAction action;

    public string[] objectiveStartShooting;
    public string[] objectiveStartCarChase;
    public string[] objectiveEnd;
    float missionStartedTimeStamp;
    void Start()
    {
        // The first instance to reach Start claims the static, and it stays null until then.
        if(megaMission == null)
        {
            megaMission = GetComponent<MegaMissionManager>();
        }
    }
    void Update()
    {
        
    }

    public void StartMission(UnityAction act = null, string missionType = null)
    {
        // A named start skips the hasMission guard.
        if(missionType != null)
        {
            // An unknown name falls back to index 0; this path also does not run ClearPrevious.
            int index = MissionIndex(missionType);
            missions[index].StartMissionCaller(EndMission);
            currentMission = missions[index];
            hasMission = true;
            action = act;
            LanletraAnalyticsManager.reportLevelStart(index);
        }
        else if (missions.Count > 0 && !hasMission && missionType == null)
        {
            int index = MissionNo();
            missions[index].StartMissionCaller(EndMission);
            currentMission = missions[index];
            hasMission = true;
            action = act;
            // Enemies left over from earlier missions are removed only on the random path.
            ClearPrevious();
            LanletraAnalyticsManager.reportLevelStart(index);
        }
        else
        {
            Debug.Log("Already has a  mission");
            return;
        }
        missionStartedTimeStamp = Time.realtimeSinceStartup;
    }  
    int MissionNo()
    {
        // Random.Range on ints excludes 100, so percent runs from 0 to 99. Values 0–50 and 81–90
        // give index 0 (61 values), and 51–80 and 91–99 give index 1 (39 values).
        int percent = Random.Range(0,100);
        if(percent<=50)
        {
            return 0;
        }
        else if(percent>=51 && percent<=80)
        {
            return 1;
        }
        else if(percent>=81 && percent<=90)
        {
            return 0;
        }
        else 
        {
            return 1;
        }
    }
    public int MissionIndex(string missionName)
    {
        for(int i = 0; i < missions.Count; i++)
        {
            if(missions[i].missionName.ToString() == missionName)
            {
                return i;
            }
        }
        // No match returns 0, the same result as a match on the first mission.
        return 0;
    }

    public void EndMission()
    {
        // State is cleared before the callback runs, so a callback that starts a new mission gets
        // past the hasMission guard. realtimeSinceStartup ignores timeScale, so the reported
        // duration includes time spent on near-frozen panels, truncated to whole seconds.
        hasMission = false;
        int missionIndex = missions.IndexOf(currentMission);
        currentMission = null;
        if (action != null)
        {
            action.Invoke();
            
        }
        Debug.Log("Mission Completed");
        LanletraAnalyticsManager.reportLevelComplete(missionIndex,(int)(Time.realtimeSinceStartup - missionStartedTimeStamp));
    }
    public void OnMissionFail()
    {
        hasMission = false;
        int missionIndex = missions.IndexOf(currentMission);
        currentMission = null;
        // Clearing action means a failed mission never calls its caller back.
        action = null;
        
        LanletraAnalyticsManager.reportLevelFail(missionIndex,(int)(Time.realtimeSinceStartup - missionStartedTimeStamp));
    }
    public void ClearPrevious()
    {
        for (int i = 0; i < EnemyContainer.enemyContainer.garbageCollector.Count; i++)
        {
            // Objects that carry an RCC_AICarController stay in the scene, but they still leave
            // the list when it is cleared below.
            if(EnemyContainer.enemyContainer.garbageCollector[i].GetComponent<RCC_AICarController>()==false)
            {
                Destroy(EnemyContainer.enemyContainer.garbageCollector[i].gameObject);
            }
        }
         EnemyContainer.enemyContainer.garbageCollector.Clear();
    }  
}
