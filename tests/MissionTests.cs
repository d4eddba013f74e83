/*
 * Covers the mission system, in which a manager reached through Mega picks one mission and
 * activates exactly one of its sub-missions. Each SemiMission spawns enemies on its spawn points,
 * keeps them in temp and reports completion through the callback given to StartMission. The
 * private MissionNo is called by reflection to sample its odds. Time moves only through Wait and
 * EngineLoop.Frame, so the wait lengths fix the spawn, wave and timeout delays.
 */
using System.Linq;
using System.Reflection;
using Invector.CharacterController;
using UnityEngine;
using Xunit;

public class MissionTests : Play
{
    static MegaMissionManager Mega => MegaMissionManager.megaMission;

    /// <summary>
    /// Finds a sub-mission by its object name, the prefix plus Mission; for example, Semi("Reach")
    /// looks up ReachMission.
    /// </summary>
    static SemiMission Semi(string name) => Get<SemiMission>(name + "Mission");

    [Fact]
    public void PickedMissionSpawnsOnDistinctPointsAndReportsCompletion()
    {
        Game(tutorialDone: 0);
        bool completed = false;
        Mega.StartMission(() => completed = true);
        Assert.True(Mega.hasMission);
        Assert.Contains("Analytics: level start " + Mega.missions.IndexOf(Mega.currentMission), Output);
        SemiMission semi = Mega.currentMission.semiMissions.Single(s => s.isActive);
        Assert.True(semi.isActive);
        Assert.Equal(semi.totalEnemiesToSpawn, semi.temp.Count);
        // Each spawned enemy must stand on its own point, so the number of distinct position
        // strings equals the spawn count.
        Assert.Equal(semi.temp.Count, semi.temp.Select(e => e.transform.position.ToString()).Distinct().Count());
        Assert.Contains(semi.missionStatement, semi.aiMission ? Mega.objectiveStartCarChase : Mega.objectiveStartShooting);
        // A second start while a mission runs is refused with a log line. The first callback is
        // kept, as completed becoming true later shows.
        Mega.StartMission(() => { });
        Assert.Contains("Already has a  mission", Output);
        Wait(1f);
        foreach (GameObject enemy in semi.temp.ToList()) enemy.SendMessage("TakeDamage", 100);
        Wait(3.1f);
        // Missions with waves spawn again after the first round, so a second round of kills is
        // needed before completion.
        if (semi.hasWaves)
        {
            Assert.False(completed);
            foreach (GameObject enemy in semi.temp.ToList()) enemy.SendMessage("TakeDamage", 100);
            Wait(3f);
        }
        Assert.True(completed);
        Assert.False(Mega.hasMission || semi.isActive);
        Assert.Contains("Analytics: level complete", Output);
        Assert.Contains(Get<UnityEngine.UI.Text>("Statement").text, Mega.objectiveEnd);
    }

    [Fact]
    public void PickerOddsAndNameFallBack()
    {
        Game();
        MethodInfo missionNo = typeof(MegaMissionManager).GetMethod("MissionNo", BindingFlags.Instance | BindingFlags.NonPublic);
        // All 10000 samples must be 0 or 1, and 0 must come up 5800 to 6400 times, that is about
        // 58 to 64 percent.
        int[] picks = Enumerable.Range(0, 10000).Select(i => (int)missionNo.Invoke(Mega, null)).ToArray();
        Assert.All(picks, p => Assert.InRange(p, 0, 1));
        Assert.InRange(picks.Count(p => p == 0), 5800, 6400);
        Assert.Equal(1, Mega.MissionIndex("Chase"));
        // An unknown name falls back to index 0 and does not throw; StartMission also accepts a
        // null callback.
        Assert.Equal(0, Mega.MissionIndex("Nowhere"));
        Mega.StartMission(null, "Nowhere");
        Assert.Single(Mega.missions[0].semiMissions, s => s.isActive);
        Assert.True(Mega.hasMission);
        // A fail on Mega does not clear a sub-mission's isActive. After 30 start and fail cycles,
        // each of the four sub-missions is expected to have been picked and to still read active.
        for (int i = 0; i < 30; i++)
        {
            Mega.StartMission(() => { });
            Mega.OnMissionFail();
        }
        Assert.All(new[] { "Enemy", "Capture", "Reach", "Chase" }, n => Assert.True(Semi(n).isActive));
        bool called = false;
        // A fail drops the callback, so a later EndMission must not call it.
        Mega.StartMission(() => called = true);
        Mega.OnMissionFail();
        Assert.Contains("Analytics: level fail", Output);
        Assert.False(Mega.hasMission);
        Mega.EndMission();
        Assert.False(called);
    }

    [Fact]
    public void UniqueRandomIntNeverRepeatsWithinACall()
    {
        Game();
        SemiMission semi = Semi("Capture");
        semi.StartMission(() => { });
        // With four points and UniqueRandomInt(0, 4) drawing from 0 to 3, the spawned enemies'
        // points plus two more picks must cover four different positions.
        int[] left = Enumerable.Range(0, 2).Select(i => semi.UniqueRandomInt(0, 4)).ToArray();
        Assert.Equal(4, semi.temp.Select(e => e.transform.position.ToString()).Concat(left.Select(n => semi.position[n].position.ToString())).Distinct().Count());
    }

    [Fact]
    public void EachMissionTypeFinishesByItsOwnRule()
    {
        Game(tutorialDone: 0);
        SemiMission enemies = Semi("Enemy");
        enemies.StartMission(() => { });
        Wait(1f);
        Assert.True(enemies.temp.All(e => e.GetComponent<HumanoidAi>().pointer.activeSelf));
        Assert.All(enemies.temp, e => Assert.Contains(e, enemies.position.Select(p => p.GetComponent<SpawnPointInfo>().spawned)));
        enemies.temp.ForEach(e => e.SendMessage("TakeDamage", 100));
        // Killing an enemy frees its spawn point, so every point reads hasValue false again.
        Assert.All(enemies.position, p => Assert.False(p.GetComponent<SpawnPointInfo>().hasValue));
        Wait(3.1f);
        // 3.1 s later one new enemy stands in for the next wave and the mission is still active.
        // Killing it ends the mission.
        Assert.Single(enemies.temp);
        Assert.True(enemies.isActive);
        enemies.temp[0].SendMessage("TakeDamage", 100);
        Wait(3f);
        Assert.False(enemies.isActive);
        Assert.False(Shown("Timer"));

        SemiMission capture = Semi("Capture");
        capture.StartMission(() => { });
        Assert.True(Shown("Arrows"));
        // Holding the jet at a captive's x and z 3 for about 3 s is expected to make that captive
        // surrender. Once both have surrendered, Capture ends.
        Move("Jet", capture.temp[0].transform.position.x, 0f, 3f);
        Wait(3.1f);
        Assert.True(capture.isActive);
        Assert.Contains("Sound: EffectsSound plays surrender", Output);
        Move("Jet", capture.temp[1].transform.position.x, 0f, 3f);
        Wait(3f);
        Assert.False(capture.isActive);

        SemiMission reach = Semi("Reach");
        // The jet is damaged by 80 first, so the health check at 100 shows that finishing Reach
        // restores it.
        Send("Jet", "ApplyDamage", 80);
        reach.StartMission(() => { });
        Wait(1f);
        Assert.False(Shown("Arrows"));
        reach.temp[0].SendMessage("TakeDamage", 100);
        Wait(3.1f);
        Assert.Equal(100f, Get<JetController>("Jet").currentHealh);
        Assert.False(reach.isActive);

        SemiMission chase = Semi("Chase");
        Mega.StartMission(null, "Chase");
        Assert.True(Shown("DealCar"));
        Assert.Contains("Sound: MissionSound plays chaseChase", Output);
        Wait(1f);
        chase.temp[0].SendMessage("TakeDamage", 100);
        Wait(3.1f);
        Assert.False(chase.isActive);
        // After the chase is finished, its 60 s limit (checked below) must not fire; the gameplay
        // panel is still shown.
        Wait(60f);
        Assert.True(Shown("GamePlayPanel"));
    }

    [Fact]
    public void ZRestartsAndFailClearsThenRestarts()
    {
        Game();
        SemiMission semi = Semi("Reach");
        semi.StartMission(() => { });
        GameObject first = semi.temp[0];
        Press(KeyCode.Z);
        EngineLoop.Frame(0.1f);
        // A destroyed object compares as false, so the old enemy must be gone after the Z restart
        // and one frame.
        Assert.False(first);
        Assert.Single(semi.temp);
        Assert.Empty(EnemyContainer.enemyContainer.garbageCollector);
        // After a fail, Z still restarts the sub-mission with a single fresh enemy.
        semi.OnMissionFail();
        Press(KeyCode.Z);
        Assert.Single(semi.temp);
    }

    [Fact]
    public void FailsStallTimeAndOpenTheVideoScreenAndHealthDownRevives()
    {
        Game();
        TimeManager.instance.StartTime(1f);
        Wait(1.1f);
        Assert.True(Shown("RewardedVideoPanel"));
        Assert.True(Time.timeScale < 0.001f);
        Assert.Contains("Log: Fail", Output);
        // At time-up the panel stays open and time is nearly frozen. The timer text reads 0:0, and
        // OnWacthVideo does not close the panel in this case.
        Assert.Equal("0:0", Get<UnityEngine.UI.Text>("TimerText").text);
        Send("LocalGameManager", "OnWacthVideo");
        Assert.True(Shown("RewardedVideoPanel"));

        Game();
        Wait(4.6f);
        // Standing the robot near the base for 11 s lets the enemies bring its health to zero.
        // Watching the video then revives it to maxHealth.
        Move("Robot", -10f, 0f, 185f);
        vThirdPersonController robot = Get<vThirdPersonController>("Robot");
        Wait(11f);
        Assert.True(robot.currentHealth <= 0f);
        Assert.True(Shown("RewardedVideoPanel"));
        Send("LocalGameManager", "OnWacthVideo");
        Assert.Equal(robot.maxHealth, robot.currentHealth);
        Assert.Contains("Ad: rewarded video 6", Output);
        Assert.True(Shown("GamePlayPanel"));
        Assert.Equal(1f, Time.timeScale);

        Game();
        Mega.StartMission(null, "Chase");
        // The chase limit is between 58 and 60 s: no fail panel at 58 s, panel shown by 60 s.
        Wait(58f);
        Assert.False(Shown("RewardedVideoPanel"));
        Wait(2f);
        Assert.True(Shown("RewardedVideoPanel"));
        Send("LocalGameManager", "OnWacthVideo");
        Assert.True(Shown("RewardedVideoPanel"));
    }

    [Fact]
    public void TimeUpIsReportedOnceUntilTheTimerIsReset()
    {
        Game();
        TimeManager.instance.StartTime(0.5f);
        Wait(0.6f);
        Send("LocalGameManager", "OnResume");
        // StartTime after time-up neither restarts the count nor reports Fail again, so time stays
        // at 0.5. Only Reset re-arms it, giving the second Fail line.
        TimeManager.instance.StartTime(0.5f);
        Wait(1f);
        Assert.Single(Output.Split('\n'), l => l == "Log: Fail");
        Assert.Equal(0.5f, TimeScript.instance.time);
        TimeManager.instance.Reset(0.5f);
        Wait(0.6f);
        Assert.Equal(2, Output.Split('\n').Count(l => l == "Log: Fail"));
        TimeManager.instance.TurnOff();
        Assert.False(Shown("Timer"));
    }
}
