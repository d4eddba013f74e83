/*
 * Runs one mission over a set of spawn points. StartMission stores a completion callback, marks
 * the mission active and calls InitMission, which starts or hides the timer, shows a random
 * objective text, plays a start sound and calls SpawnEnemies. SpawnEnemies places
 * totalEnemiesToSpawn objects from EnemyContainer on distinct random points and polls
 * StartChecking every three seconds. StartChecking decides by missionType whether every spawned
 * object is gone, or for MissionCapture surrendered, then spawns the next wave or calls
 * OnCompleteCurrentMission, which runs the callback once and clears it. The temp list is shared by
 * spawning, checking and DestroyAll, and Fail empties it before restarting the same mission.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class SemiMission : MonoBehaviour
{
    /// <summary>
    /// Set by StartMission and cleared by OnCompleteCurrentMission or OnMissionFail; StartChecking,
    /// Fail, WatchVideo and the z key all do nothing useful while it is false.
    /// </summary>
    public bool isActive;
    public bool hasTimeLimit;
    public bool hasFun;
    public bool hasWaves;
    public List<Transform> position = new List<Transform>();
    public int totalEnemiesToSpawn = 5;
    public string missionType = string.Empty;
    /// <summary>
    /// Completion callback given to StartMission; it is invoked at most once, since
    /// OnCompleteCurrentMission sets it back to null right after calling it.
    /// </summary>
    UnityAction callNextMissionOnCompletion;

    public float time;
    public float startTime;
    public bool startTimer;
    /// <summary>
    /// Objects spawned for the current group; StartChecking scans them and DestroyAll moves them
    /// into EnemyContainer's garbageCollector and empties the list.
    /// </summary>
    public List<GameObject> temp;
    public List<int> tempTransform;

    [TextArea]
    public string missionStatement;

    public string startHeading;

    [TextArea]
    public string missionEndStatement;

    public string endHeading;

    public bool upRoof;
    public bool yard;
    public bool aiMission;
    public DrugDealManager drug;

    /// <summary>
    /// Enemy count per extra wave, indexed by currentWave minus one; it needs at least totalWaves
    /// entries, since waves 1 to totalWaves read indexes 0 to totalWaves-1.
    /// </summary>
    public List<int> wavesEnemies = new List<int>();
    public int totalWaves;
    public int currentWave;

    int tempEnemiesCount;
    private void Start()
    {
        tempEnemiesCount = totalEnemiesToSpawn;
        if (hasTimeLimit)
        {
        }
    }

    private void Update()
    {
        if (startTimer)
        {
        }

        // The z key ends the running mission through Fail, which also restarts it.
        if (isActive && Input.GetKeyDown("z"))
        {
            Fail();
        }
    }

    /// <summary>
    /// Call this function from Out side to start mission
    /// </summary>
    public void StartMission(UnityAction fun = null, string type = null)
    {
        // A mission only starts with a callback; without one nothing is set and isActive stays as
        // it was.
        if(fun != null)
        {
            callNextMissionOnCompletion = fun;
            hasFun = true;
            isActive = true;
            if(type != null)
            {
                missionType = type;
            }
            InitMission();
        }
        else
        {
            Debug.Log("Please resend a try to resend a function");
        }
    }

    public void InitMission()
    {
        // With a time limit TimeManager shows the timer from startTime, and TimeScript fails the
        // level when it reaches zero; otherwise the timer object is hidden.
        if (hasTimeLimit)
        {
            startTimer = true;
            TimeManager.instance.StartTime(startTime);
        }
        else
        {
            TimeManager.instance.TurnOff();
        }

        // The two checks are exclusive, so exactly one objective list is used: car chase texts for
        // aiMission, shooting texts otherwise.
        if (aiMission)
        {
            missionStatement = MegaMissionManager.megaMission.objectiveStartCarChase[Random.Range(0, MegaMissionManager.megaMission.objectiveStartCarChase.Length)];
        }
        if (!aiMission)
        {
            missionStatement = MegaMissionManager.megaMission.objectiveStartShooting[Random.Range(0, MegaMissionManager.megaMission.objectiveStartShooting.Length)];
        }

		//Used this class to Show Mission Statements on Top of the Screen
        ObjectiveManager.instance.StartText(missionStatement, startHeading);
        //playing sounds
        if(missionType == "Enemies")
        {
            SoundManager.Instance.EffectsSounds(SoundManager.Instance.arrayEffectObjectiveStart[Random.Range(0, SoundManager.Instance.arrayEffectObjectiveStart.Length)]);
        }
        else
        {
            SoundManager.Instance.EffectsSounds(SoundManager.Instance.missionStart);
        }
		
		//Used this class to spawn Enermies for the Mission according to it type
        SpawnEnemies(missionType);
        if (aiMission)
        {
            drug.Init();
        }

        if (yard)
        {
            LocalGameManager.instance.TurnOnArrows(true);
        }
        else
        {
            LocalGameManager.instance.TurnOnArrows(false);
        }
    }

    /// <summary>
    /// Spawn point indexes already taken in the current SpawnEnemies call, read by UniqueRandomInt.
    /// </summary>
    List<int> usedValues = new List<int>();

    public void SpawnEnemies(string missionType)
    {
        usedValues.Clear();

        // Each pass takes one object from EnemyContainer by mission type, puts it on an unused
        // spawn point and records it in temp.
        for (int j = 0; j < totalEnemiesToSpawn; j++)
        {
            GameObject obj = EnemyContainer.enemyContainer.SpawnEnemy(missionType);

            // Needs position.Count of at least totalEnemiesToSpawn, because each pick excludes
            // earlier ones; otherwise no unused index remains for the loop to find.
            int n = UniqueRandomInt(0, position.Count);
            if (position[n].GetComponent<SpawnPointInfo>())
            {
                position[n].GetComponent<SpawnPointInfo>().Spawned(obj);
            }
            else
            {
                Debug.Log("Position not found");
            }


            if (obj.GetComponent<ObjectManager>())
            {
                // The spawn point's DoneCondition, which clears its spawned object and hasValue
                // flag, is passed to the object's ObjectManager through TakeDel.
                obj.GetComponent<ObjectManager>().TakeDel((position[n].GetComponent<SpawnPointInfo>().DoneCondition));
            }
            else
            {
                Debug.Log("NotFound");
            }

            obj.transform.SetPositionAndRotation(position[n].position, position[n].rotation);
            obj.SetActive(true);

            // Only rooftop enemy missions turn on the HumanoidAi pointer object.
            if(missionType == "Enemies" && upRoof)
            {
                obj.GetComponent<HumanoidAi>().pointer.SetActive(true);
            }
            temp.Add(obj);
        }

        if(missionType != "Chase")
        {
            SoundManager.Instance.MisssionBgSound(SoundManager.Instance.enemyShooting);
        }
        else
        {
            SoundManager.Instance.MisssionBgSound(SoundManager.Instance.chaseChase);
        }
        


        // First check after three seconds, then every three seconds until
        // OnCompleteCurrentMission's caller or Fail cancels it.
        InvokeRepeating("StartChecking", 3, 3);
    }

    /// <summary>
    /// Redraws from [min, max) until it gets a value not in usedValues, then records it; with min 0
    /// and max 4, after 2 and 0 are taken only 1 or 3 can come back.
    /// </summary>
    public int UniqueRandomInt(int min, int max)
    {
        int val = Random.Range(min, max);
        while (usedValues.Contains(val))
        {
            val = Random.Range(min, max);
        }
        usedValues.Add(val);
        return val;
    }

    public void StartChecking()
    {
        if(isActive && missionType == "Enemies")
        {
            // Returns on the first entry still active; reaching the last index therefore means
            // every entry was inactive. With an empty temp the loop never runs and the mission
            // does not complete.
            for (int z = 0; z < temp.Count; z++)
            {
                if (temp[z].gameObject.activeSelf)
                {
                    return;
                }
                else
                {
                    if (z == temp.Count-1)
                    {
                        // Example with totalWaves 3 and currentWave starting at 0: the first group
                        // and the next two clears each spawn a wave (currentWave 1, 2, 3), and
                        // clearing the third wave completes the mission.
                        if(!hasWaves || (hasWaves && currentWave >= totalWaves))
                        {
                            OnCompleteCurrentMission();
                        }
                        else
                        {
                            // The return keeps the repeating check alive and skips the DestroyAll
                            // below, so the new wave in temp is kept.
                            SpawnWaves();
                            return;
                        }
                        
                        CancelInvoke("StartChecking");
                    }
                }
            }
        }
        else if(isActive && missionType == "Chase")
        {
            for (int z = 0; z < temp.Count; z++)
            {
                if (temp[z].gameObject.activeSelf)
                {
                    return;
                }
                else
                {
                    if (z == temp.Count - 1)
                    {
                        OnCompleteCurrentMission();
                        CancelInvoke("StartChecking");
                    }
                }
            }
        }
        else if (isActive && missionType == "MissionCapture")
        {
            for (int z = 0; z < temp.Count; z++)
            {
                
                // Capture missions finish when every spawned civilian has surrendered, not when
                // they are inactive.
                if(!temp[z].gameObject.GetComponent<CivilianAiController>().isSurrended)
                {
                    Debug.Log("Check ----- ");
                    return;
                }
                else
                {
                    if (z == temp.Count - 1)
                    {
                        OnCompleteCurrentMission();
                        CancelInvoke("StartChecking");
                    }
                }
            }
        }
        else if (isActive && missionType == "MissionReach")
        {
            for (int z = 0; z < temp.Count; z++)
            {

                if (temp[z].gameObject.activeSelf)
                {
                    Debug.Log("Check ----- ");
                    return;
                }
                else
                {
                    if (z == temp.Count - 1)
                    {
                        if (PlayerManager.instance.currentPlayer.GetComponent<Animator>())
                        {
                            // Random.Range with int arguments excludes its upper bound, so heal is
                            // always 1 and the on-foot player is set to 100 health.
                            int heal = Random.Range(1, 2);
                            if(heal == 1)
                            {
                                PlayerManager.instance.currentPlayer.GetComponent<Invector.CharacterController.vThirdPersonController>().
                                    currentHealth = 100f;
                            }
                        }
                        else
                        {
                            PlayerManager.instance.currentPlayer.GetComponent<PlayerCarHealth>().currentHealth = 100f;
                        }
                        OnCompleteCurrentMission();
                        CancelInvoke("StartChecking");
                    }
                }
            }
        }

        // Reached whenever no branch returned early: after completion, when inactive, or for an
        // unhandled missionType; the current group is then handed to the garbage list.
        DestroyAll();
    }

    /// <summary>
    /// The counter is raised before indexing, so wave 1 uses wavesEnemies[0]; the old group and
    /// EnemyContainer's objects are cleared before the new count is spawned.
    /// </summary>
    private void SpawnWaves()
    {
        currentWave++;
        DestroyAll();
        EnemyContainer.enemyContainer.DestroyAll();
        totalEnemiesToSpawn = wavesEnemies[currentWave-1];

        SpawnEnemies(missionType);
    }

    /// <summary>
    /// Objects are not destroyed here; they are queued in EnemyContainer's garbageCollector, and
    /// Fail destroys that queue.
    /// </summary>
    private void DestroyAll()
    {
        for (int i = 0; i < temp.Count; i++)
        {
            EnemyContainer.enemyContainer.garbageCollector.Add(temp[i]);
            
        }
        temp.Clear();
    }

    /// <summary>
    /// Restarts the same mission with the stored callback and type, but only if the mission is
    /// still active.
    /// </summary>
    public void WatchVideo()
    {
        if(isActive)
        {
            StartMission(callNextMissionOnCompletion, missionType);
        }
    }

    /// <summary>
    /// Stops polling and queues the current group; for every type except Chase all queued objects
    /// are then destroyed, and the queue is always emptied.
    /// </summary>
    public void Fail()
    {
        if (isActive)
        {
            Debug.Log("Fail");
            CancelInvoke("StartChecking");
            DestroyAll();
        }
        
        if(missionType != "Chase")
        {
            for (int i = 0; i < EnemyContainer.enemyContainer.garbageCollector.Count; i++)
            {
                Destroy(EnemyContainer.enemyContainer.garbageCollector[i].gameObject);
            }
        }
        
        EnemyContainer.enemyContainer.garbageCollector.Clear();
        
        // Zero-delay Invoke runs WatchVideo on a later frame, after the destroyed objects are
        // gone, and restarts the mission.
        Invoke("WatchVideo", 0);
    }

    /// <summary>
    /// Resets the drug deal for AI missions, hides the timer, runs the callback, then marks the
    /// mission inactive and shows a random end text; a second call finds no callback and only logs.
    /// </summary>
    public void OnCompleteCurrentMission()
    {
        if(callNextMissionOnCompletion != null)
        {
            if (aiMission)
            {
                drug.Reset();
            }
            TimeManager.instance.TurnOff();
            callNextMissionOnCompletion();
            callNextMissionOnCompletion = null;

            isActive = false;
            hasFun = false;

            missionEndStatement = MegaMissionManager.megaMission.objectiveEnd[UnityEngine.Random.Range(0, MegaMissionManager.megaMission.objectiveEnd.Length)];
			//To Show the Objective end statement 
            ObjectiveManager.instance.StartText(missionEndStatement, endHeading);

        }
        else
        {
            Debug.Log("No Mission Defined");
        }
    }

    /// <summary>
    /// Drops the callback and marks the mission inactive without running cleanup or showing any
    /// text.
    /// </summary>
    public void OnMissionFail()
    {
        callNextMissionOnCompletion = null;

        isActive = false;
        hasFun = false;

    }
}
