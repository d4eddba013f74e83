/*
 * Runs a kill-all mission: on enable it shows the mission text, spawns pooled enemies as
 * patrolling or stationary attackers at the given points, and 0.4 s later transforms or moves the
 * player. Every spawned enemy reports its death to EliminateEnemies, which counts down the total
 * and calls MissionComplete when it reaches zero.
 */
using System;
using UnityEngine;
using UnityEngine.Events;

[Serializable]
public class WayPointsList
{
	public Transform[] waypoints;
}
public class BaseEnemiesScene : CustomSceneMangement
{
	/// <summary>
	/// Entry i is the route for the enemy spawned at enemiesPositionwithWayPoint[i], so it needs at
	/// least as many entries as that array.
	/// </summary>
	public WayPointsList[] wapointList;

	public GameObject[] enemiesWithWayPoints;

	public Transform[] enemiesPositionwithWayPoint;

	public GameObject staticEnemy;

	public Transform[] statiEnemiesPosition;

	private int totalEnemies;

	private int staticEnemiesCount;

	private int waypointEnemiesCount;

	private bool targetachive;

	[TextArea]
	public string missionStatement;

	[TextArea]
	public string missionEnd;

	public Transform spawnPosition;

	private void OnEnable()
	{
		ObjectiveManager.instance.StartText(missionStatement, heading);
		staticEnemiesCount = statiEnemiesPosition.Length;
		waypointEnemiesCount = enemiesPositionwithWayPoint.Length;
		// Counts come from the position arrays, e.g. 2 patrol points and 3 static points give 5,
		// so the fifth death completes the mission.
		totalEnemies = staticEnemiesCount + waypointEnemiesCount;
		Init();
		Invoke("SetPlayer", 0.4f);
	}

	public void Init()
	{
		SpawnWayEnemies();
		SpawnStaticEnemies();
		if (cave)
		{
			PlayerManager.instance.minimapPlayer.transform.GetChild(0).gameObject.SetActive(true);
		}
		else
		{
			PlayerManager.instance.minimapPlayer.transform.GetChild(0).gameObject.SetActive(false);
		}
		LanletraAnalyticsManager.reportGeneralEvent("Mission Start:  " + sceneNameForAnalytics);
	}

	public void SetPlayer()
	{
		if (canTransform)
		{
			// Transforms only when the player's current form differs from what stat asks for: to
			// car unless already a car, to robot only when currently a car.
			if (stat == PlayerState.car)
			{
				if (PlayerManager.instance.playerState != PlayerManager.Player.car)
				{
					PlayerManager.instance.TransformPlayerwithoutVideo();
				}
			}
			else if (stat == PlayerState.robot && PlayerManager.instance.playerState == PlayerManager.Player.car)
			{
				PlayerManager.instance.TransformPlayerwithoutVideo();
			}
		}
		if (hasSpawnPosition)
		{
			PlayerManager.instance.currentPlayer.position = spawnPosition.position;
			PlayerManager.instance.currentPlayer.rotation = spawnPosition.rotation;
		}
	}

	public void SpawnWayEnemies()
	{
		for (int i = 0; i < waypointEnemiesCount; i++)
		{
			GameObject enemy = MonoBehaviourSingleton<ScenePoolManagerForEnemies>.Instance.InstantaiateEnemies();
			// Enemies are parented to this object, so MissionComplete's SetActive(false)
			// deactivates them along with it.
			enemy.transform.parent = transform;
			enemy.transform.position = enemiesPositionwithWayPoint[i].position;
			enemy.transform.rotation = enemiesPositionwithWayPoint[i].rotation;
			enemy.GetComponent<HEnemy>().aiType = AIType.patrol;
			// Adds every waypoint of route i in array order.
			for (int j = 0; j < wapointList[i].waypoints.Length; j++)
			{
				enemy.GetComponent<HEnemy>().SetPatrolPoints(wapointList[i].waypoints[j]);
			}
			enemy.SetActive(true);
			if (underWaterMission)
			{
				enemy.GetComponent<HEnemy>().isUnderWater = true;
			}
			// Registers the countdown; each enemy has to report its death once for totalEnemies to
			// reach zero.
			enemy.GetComponent<HEnemy>().OnDeadCallerAction(EliminateEnemies);
		}
	}

	public void SpawnStaticEnemies()
	{
		for (int i = 0; i < staticEnemiesCount; i++)
		{
			GameObject enemy = MonoBehaviourSingleton<ScenePoolManagerForEnemies>.Instance.InstantaiateEnemies();
			enemy.transform.parent = transform;
			enemy.transform.position = statiEnemiesPosition[i].position;
			enemy.transform.rotation = statiEnemiesPosition[i].rotation;
			enemy.GetComponent<HEnemy>().aiType = AIType.stationaryAttack;
			enemy.SetActive(true);
			if (underWaterMission)
			{
				enemy.GetComponent<HEnemy>().isUnderWater = true;
			}
			enemy.GetComponent<HEnemy>().OnDeadCallerAction(EliminateEnemies);
		}
	}

	public void EliminateEnemies()
	{
		// The >0 check keeps extra calls after completion from driving the count negative or
		// completing twice.
		if (totalEnemies > 0)
		{
			totalEnemies--;
			if (totalEnemies <= 0)
			{
				MissionComplete();
			}
		}
	}

	public void MissionComplete()
	{
		LanletraAnalyticsManager.reportGeneralEvent("Mission End:  " + sceneNameForAnalytics);
		ObjectiveManager.instance.StartText(missionEnd, string.Empty);
		SoundManager.Instance.MisssionBgSound(SoundManager.Instance.onComplete);
		LocalGameManager.instance.OnComplete();
		gameObject.SetActive(false);
	}

	private void Start()
	{
	}

	private void Update()
	{
	}
}
