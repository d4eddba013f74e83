/*
 * Runs a truck-destroying scene. Enabling it resets the counters, shows the objective and starts
 * spawning waves of trucks as children that drive from startPosition to EndPosition. Each truck
 * reports back through TruckEliminates when it dies or reaches the end, which starts the next wave
 * once none remain, and through TotalDestroyed when killed. Reaching totalTruckToDestroy kills
 * clears the scene, completes the level and disables this object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TruckScene : CustomSceneMangement
{
    public Transform startPosition;
    public Transform EndPosition;

    public GameObject truck;

    public int totalTruckToDestroy;
    int totalDestroyed;
    public int totalTrucksToSpawnInOneWave;
    public int stoppigDistance;
    public int totalSpawned;
    public int remainingTrucks;
    public float truckSpeed;
    public float truckTotalHealh;

    bool targetAchieve;
    public GameObject particle;
    public Material destroyedMaterial;
    SceneEnemiesSpawner enemSpawner;

    [SerializeField]
    bool isSpawing;

    [TextArea]
    public string missionStatement;
    [TextArea]
    public string missionEnd;

    public Transform spawmPostion;

    /// <summary>
    /// Counters are reset here so re-enabling the scene starts a new run from zero.
    /// </summary>
    private void OnEnable()
    {
        ObjectiveManager.instance.StartText(missionStatement, heading);
        targetAchieve = false;
        totalDestroyed = 0;
        remainingTrucks = 0;
        isSpawing = false;
        enemSpawner = GetComponentInChildren<SceneEnemiesSpawner>();
        Spawn();
        // Moving the player is delayed 0.4 seconds, after the switch between car and robot form if
        // the scene's state needs it.
        Invoke("SetPlayer", 0.4f);
    }

    public void SetPlayer()
    {
        if (stat == PlayerState.car)
        {
            if (PlayerManager.instance.playerState != PlayerManager.Player.car)
            {

                PlayerManager.instance.TransformPlayerwithoutVideo();
            }
        }
        else if (stat == PlayerState.robot)
        {
            if (PlayerManager.instance.playerState != PlayerManager.Player.robot)
            {
                PlayerManager.instance.TransformPlayerwithoutVideo();
            }
        }

        PlayerManager.instance.currentPlayer.position = spawmPostion.position;
        PlayerManager.instance.currentPlayer.rotation = spawmPostion.rotation;
    }


    public void Spawn()
    {
        if (!targetAchieve)
        {
            StartCoroutine(SpawnWave());
            enemSpawner.DestroyAll();
            enemSpawner.SpawnEnemies();
        }
    }

    private void OnDisable()
    {
        
    }

    /// <summary>
    /// isSpawing keeps waves from overlapping; with 3 trucks per wave they appear at 0, 3 and 6
    /// seconds and are counted at 3, 6 and 9, so each one is counted 3 seconds after it appears.
    /// </summary>
    IEnumerator SpawnWave()
    {
        if (!isSpawing)
        {
            isSpawing = true;

            for (int i = 0; i < totalTrucksToSpawnInOneWave; i++)
            {
                Instantiate(truck, startPosition.position, startPosition.rotation, this.gameObject.transform);
                yield return new WaitForSeconds(3f);
                remainingTrucks += 1;
            }
            isSpawing = false;
            // If every truck of the wave was already gone while spawning, no TruckEliminates call
            // could start a new wave, so this check does.
            Check();
        }
        else
        {
            yield return null;
        }
    }


    public void Check()
    {
        if (remainingTrucks <= 0)
        {
            Spawn();
        }
    }

    /// <summary>
    /// Called for trucks that die and for trucks that reach the end; a new wave starts only when
    /// none remain and no wave is still spawning.
    /// </summary>
    public void TruckEliminates()
    {
        remainingTrucks -= 1;
        if (remainingTrucks <= 0 && !isSpawing)
        {
            Spawn();
        }
        else
        {
            return;
        }
    }

    public void AchieveTarget()
    {
        TruckScripts[] t = GetComponentsInChildren<TruckScripts>();
        foreach (TruckScripts tr in t)
        {
            Destroy(tr.gameObject);
        }
        enemSpawner.DestroyAll();
        MissionComplete();
    }

    void MissionComplete()
    {
        ObjectiveManager.instance.StartText(missionEnd, string.Empty);

        SoundManager.Instance.EffectsSounds(SoundManager.Instance.onComplete);
        SoundManager.Instance.bgMission.volume = 0f;

        LocalGameManager.instance.OnComplete();
        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// Only kills count here; equality makes AchieveTarget run once, when the count hits the target
    /// exactly.
    /// </summary>
    public void TotalDestroyed()
    {
        totalDestroyed += 1;
        if (totalDestroyed == totalTruckToDestroy)
        {
            targetAchieve = true;
            AchieveTarget();
        }
    }
}
