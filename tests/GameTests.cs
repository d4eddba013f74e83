/*
 * Plays the gameplay scene through its mission cycle and checks active panels, saved preferences
 * and the log lines gathered in Output. Each test calls Game, optionally with a saved scene or
 * tutorial value, then alternates Wait calls with assertions, so the wait lengths pin down the
 * game's delays. For example, the convoy must be hidden at 3.8 s and shown by 4.1 s. Enemies are
 * killed by sending TakeDamage, and handlers are invoked by name through Send, so renaming those
 * methods breaks these tests without a compile error.
 */
using System.Linq;
using Invector.CharacterController;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class GameTests : Play
{
    /// <summary>
    /// Re-read on every access, so after a test loads a new game mid-way it follows that game's
    /// instance rather than a stale one.
    /// </summary>
    static LocalGameManager Manager => LocalGameManager.instance;

    /// <summary>
    /// SendMessage reaches the damage handler by name, so T only has to be a Component. The array
    /// is taken before the loop, so enemies removed while it runs don't change what is visited.
    /// </summary>
    static void KillAll<T>(string parent) where T : Component
    {
        foreach (T enemy in Find(parent).GetComponentsInChildren<T>())
        {
            enemy.SendMessage("TakeDamage", 100);
        }
    }

    [Fact]
    public void GameStartsWithSharkAmbienceAndTheSavedMission()
    {
        // Written before Game so the value is already stored when the scene starts.
        PlayerPrefs.SetInt("CC", 1);
        Game(currentScene: 1);
        Assert.True(Shown("SharkModel2"));
        Assert.False(Shown("SharkModel1"));
        Assert.True(ConsoliAds.Instance.IsRewardedVideoAvailable(6));
        Assert.Contains("Sound: CitySound plays citybg", Output);
        Assert.False(RenderSettings.fog || PlayerManager.instance.underWater);
        // The convoy must still be hidden at 3.8 s and shown by 4.1 s, which fixes the mission
        // start delay between those two times.
        Wait(3.8f);
        Assert.False(Shown("Convoy"));
        Wait(0.3f);
        Assert.True(Shown("Convoy"));
        Assert.False(Shown("EnemyBase"));
        Assert.Contains("Analytics: Total Objectives player = 1", Output);
    }

    [Fact]
    public void TutorialRunsItsStepsThenStartsTheFirstMission()
    {
        // With tutorialDone 0 the game opens in training mode instead of a mission.
        Game(tutorialDone: 0);
        Assert.Contains("Training mission started", Find("Statement").GetComponent<UnityEngine.UI.Text>().text);
        Wait(4.1f);
        Assert.Contains("Analytics: Tutorial Started", Output);
        Assert.Equal("Push the throttle up", Get<UnityEngine.UI.Text>("TutorialText").text);
        Assert.True(Shown("ThrottleHighlight"));
        // Y is the input this step waits for; 2.1 s later the highlight is gone and the ring step
        // is showing.
        Press(KeyCode.Y);
        Wait(2.1f);
        Assert.False(Shown("ThrottleHighlight"));
        Assert.Equal("Fly through the ring ahead", Get<UnityEngine.UI.Text>("TutorialText").text);
        // Moving the jet to z 58 is expected to carry it through the ring, which advances to the
        // transform step.
        Move("Jet", 0f, 0f, 58f);
        Wait(2.2f);
        Assert.Equal("Press transform", Get<UnityEngine.UI.Text>("TutorialText").text);
        Assert.False(Shown("TransformButton"));
        // Tu must stay unset until the last step's Y press. That press both shows the transform
        // button and stores 1.
        Assert.NotEqual(1, PlayerPrefs.GetInt("Tu"));
        Press(KeyCode.Y);
        Assert.True(Shown("TransformButton"));
        Assert.False(Shown("TutorialText"));
        Assert.Equal(1, PlayerPrefs.GetInt("Tu"));
        // Called directly by name. It must log completion at once and show the enemy base about 2
        // s later.
        Send("LocalGameManager", "AfterTutorialTransformation");
        Assert.Contains("Analytics: Tutorial Completed", Output);
        Wait(2.1f);
        Assert.True(Shown("EnemyBase"));
    }

    [Fact]
    public void MissionsFollowTheSequenceWithVideoAndRatePanels()
    {
        Game();
        Wait(4.5f);
        // With default saves the first mission is the enemy base, cleared outright by KillAll.
        KillAll<HEnemy>("EnemyBase");
        Assert.False(Shown("EnemyBase"));
        // CurrentScene is already advanced to 1 at the moment the base is cleared.
        Assert.Equal(1, PlayerPrefs.GetInt("CurrentScene"));
        Wait(3.5f);
        Assert.True(Shown("ObjectivePanel"));
        Wait(1f);
        Assert.True(Shown("LevelCompleteVideoPanel"));
        // The level-complete video offer pauses play, so time scale is near zero until the player
        // answers.
        Assert.True(Time.timeScale < 0.001f);
        // Accepting plays rewarded video 6, restores time scale 1 and goes straight on to the
        // convoy.
        Send("LocalGameManager", "OnHealthUp");
        Assert.Contains("Ad: rewarded video 6", Output);
        Assert.Contains("Analytics: revive used from pop", Output);
        Assert.True(Shown("Convoy") && Shown("GamePlayPanel"));
        Assert.Equal(1f, Time.timeScale);
        Wait(7f);
        // Each pass hits the first truck still present and waits 6.1 s. Three passes are needed
        // before the convoy mission ends.
        for (int i = 0; i < 3; i++)
        {
            Find("Convoy").GetComponentInChildren<TruckScripts>().TakeDamage(100);
            Wait(6.1f);
        }
        Assert.False(Shown("Convoy"));
        Assert.Equal(1, PlayerPrefs.GetInt("seqComp"));
        Assert.True(Shown("RateUsPanel"));
        Send("LocalGameManager", "OnLater");
        Assert.Contains("Analytics: rate pop later clicked", Output);
        Assert.True(Shown("GamePlayPanel"));
        Wait(7f);
        Assert.True(Shown("LevelCompleteVideoPanel"));
        // After closing the offer the next mission is picked at random. The check therefore only
        // requires that the shown mission matches currentScene: 0 for the base, 1 for the convoy.
        Send("LocalGameManager", "OnCloseHealthUp");
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(Manager.currentScene == 0, Shown("EnemyBase"));
        Assert.Equal(Manager.currentScene == 1, Shown("Convoy"));
    }

    [Fact]
    public void CompletionsSaveTheSceneWrapToRandomAndAskForRatingEverySecondTime()
    {
        Game();
        // OnComplete is called directly. The first completion stores scene 1, leaves seqComp at 0
        // and shows no rate panel after 0.6 s.
        Manager.OnComplete();
        Assert.Equal(1, PlayerPrefs.GetInt("CurrentScene"));
        Assert.Equal(0, PlayerPrefs.GetInt("seqComp"));
        Wait(0.6f);
        Assert.False(Shown("RateUsPanel"));
        // Stops the scheduled CheckingForObjective calls, so only the direct OnComplete calls
        // below move the state on.
        Manager.CancelInvoke("CheckingForObjective");
        Manager.OnComplete();
        Assert.Equal(1, PlayerPrefs.GetInt("seqComp"));
        Wait(0.6f);
        Assert.True(Shown("RateUsPanel"));
        // Each of 20 further completions must save currentScene. Both scenes must turn up, because
        // the chance that 20 random picks all land on one scene is about 2 in a million.
        int[] picks = Enumerable.Range(0, 20).Select(i =>
        {
            Manager.OnComplete();
            Assert.Equal(Manager.currentScene, PlayerPrefs.GetInt("CurrentScene"));
            return Manager.currentScene;
        }).ToArray();
        Assert.Contains(0, picks);
        Assert.Contains(1, picks);
        // In a fresh game where OnRateUS was sent first, two completions no longer bring up the
        // rate panel.
        Game(currentScene: 0);
        Send("LocalGameManager", "OnRateUS");
        Manager.OnComplete();
        Manager.OnComplete();
        Wait(0.6f);
        Assert.False(Shown("RateUsPanel"));
    }

    [Fact]
    public void EnemyBaseSpawnsSetsThePlayerAndCompletesWhenAllAreDead()
    {
        Game();
        Wait(4.1f);
        Assert.Equal("Clear the enemy base", Get<UnityEngine.UI.Text>("Statement").text);
        Assert.Equal("Enemy base", Get<UnityEngine.UI.Text>("Heading").text);
        Assert.True(Shown("CaveMarker"));
        Assert.Contains("Analytics: Mission Start:  EnemyBase", Output);
        HEnemy[] enemies = Find("EnemyBase").GetComponentsInChildren<HEnemy>();
        Assert.Equal(3, enemies.Length);
        // Order follows the child order of EnemyBase: two patrols with two waypoints each, then a
        // stationary attacker with none.
        Assert.Equal(new[] { AIType.patrol, AIType.patrol, AIType.stationaryAttack }, enemies.Select(e => e.aiType));
        Assert.Equal(new[] { 2, 2, 0 }, enemies.Select(e => e.wayPoints.Count));
        // Positions are compared as one-decimal strings, so small float error from the rotation
        // maths can't fail the test.
        Assert.Equal(new Vector3(0f, 0f, 215f).ToString(), enemies[2].transform.position.ToString());
        Wait(0.5f);
        Assert.Equal(PlayerManager.Player.robot, PlayerManager.instance.playerState);
        Assert.Equal("(0.0, 0.0, 150.0)", PlayerManager.instance.currentPlayer.position.ToString());
        // enemies[1] survives its first 100-point hit, so the base stays up until its second hit.
        // It hides only once all three are down.
        enemies[0].TakeDamage(100);
        enemies[1].TakeDamage(100);
        Assert.True(Shown("EnemyBase"));
        enemies[1].TakeDamage(100);
        enemies[2].TakeDamage(100);
        Assert.False(Shown("EnemyBase"));
        Assert.Contains("Analytics: Mission End:  EnemyBase", Output);
        Assert.Equal("The base is clear", Get<UnityEngine.UI.Text>("Statement").text);
        Assert.Contains("Sound: MissionSound plays onComplete", Output);
    }

    [Fact]
    public void ConvoyTrucksComeInWavesShootAndCompleteAtTheTarget()
    {
        Game(currentScene: 1);
        Wait(4.5f);
        TruckScene convoy = Get<TruckScene>("Convoy");
        Assert.Equal(PlayerManager.Player.car, PlayerManager.instance.playerState);
        // Two escort aircraft are present as soon as the convoy mission begins, before any truck
        // is counted.
        Assert.Equal(2, Find("EscortSpawner").GetComponentsInChildren<AircraftEnemyScript>().Length);
        Wait(6f);
        Assert.Equal(2, convoy.remainingTrucks);
        Assert.Equal(2, convoy.GetComponentsInChildren<TruckScripts>().Length);
        Wait(4f);
        Assert.Contains("Sound: TruckGun plays truckFiring", Output);
        Assert.True(Get<JetController>("Jet").currentHealh < 100f);
        // remainingTrucks drops to 1 by about 44.5 s and is back to 2 nine seconds later, as the
        // next wave arrives.
        Wait(30f);
        Assert.Equal(1, convoy.remainingTrucks);
        Wait(9f);
        Assert.Equal(2, convoy.remainingTrucks);
        // 20 damage is enough to remove a truck. The count refills to 2 within 6.5 s.
        convoy.GetComponentInChildren<TruckScripts>().TakeDamage(20);
        Assert.Equal(1, convoy.remainingTrucks);
        convoy.GetComponentsInChildren<TruckScripts>()[1].TakeDamage(20);
        Wait(6.5f);
        Assert.Equal(2, convoy.remainingTrucks);
        // This is the third truck destroyed, which, as in the three-hit loops, ends the convoy
        // mission at once.
        convoy.GetComponentsInChildren<TruckScripts>().Last().TakeDamage(20);
        Assert.False(Shown("Convoy"));
        Assert.Contains("Sound: EffectsSound plays onComplete", Output);
        Assert.Equal("The convoy is stopped", Get<UnityEngine.UI.Text>("Statement").text);
        Wait(3.1f);
        // The true argument includes inactive objects, so 3.1 s after completion every truck and
        // escort must really be gone.
        Assert.Empty(Find("Convoy").GetComponentsInChildren<TruckScripts>(true));
        Assert.Empty(Find("EscortSpawner").GetComponentsInChildren<AircraftEnemyScript>(true));
        // Two more runs force scene 1 and restart through OnCloseHealthUp, checking that the
        // convoy can be replayed after its cleanup.
        for (int run = 0; run < 2; run++)
        {
            Wait(1f);
            Manager.currentScene = 1;
            Send("LocalGameManager", "OnCloseHealthUp");
            Wait(6.1f);
            for (int i = 0; i < 3; i++)
            {
                convoy.GetComponentInChildren<TruckScripts>().TakeDamage(20);
                Wait(6.1f);
            }
            Assert.False(Shown("Convoy"));
        }
    }
}
