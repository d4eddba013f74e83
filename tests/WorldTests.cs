/*
 * Drives the GamePlay scene through whole play sessions and checks what a player would see: active
 * panels, the current player form, positions and angles, animation states, health values, and the
 * sound and ad lines written to the console. Most tests start through Game with the tutorial flag
 * at 0, then move objects, wait simulated seconds and assert.
 */
using System.Collections.Generic;
using System.Linq;
using Invector.CharacterController;
using NPC;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class WorldTests : Play
{
    [Fact]
    public void PauseResumeAndScreens()
    {
        Game(tutorialDone: 0);
        // The mission is started before pausing so resuming can be shown to restart MissionSound
        // along with CitySound.
        MegaMissionManager.megaMission.StartMission(() => { });
        Get<UnityEngine.UI.Slider>("Throttle").value = 1f;
        Send("LocalGameManager", "OnPause");
        Assert.True(Shown("PausePanel"));
        Assert.False(Shown("GamePlayPanel"));
        Assert.Equal(0f, AudioListener.volume);
        Assert.True(Time.timeScale < 0.001f);
        Assert.False(Find("FireButton").activeSelf);
        Assert.Equal(0f, Get<UnityEngine.UI.Slider>("Throttle").value);
        Assert.False(Get<AudioSource>("CitySound").isPlaying);
        Send("LocalGameManager", "OnResume");
        Assert.True(Shown("GamePlayPanel") && Shown("FireButton"));
        Assert.False(Shown("PausePanel"));
        Assert.Equal(1f, AudioListener.volume);
        Assert.Equal(1f, Time.timeScale);
        Assert.True(Get<AudioSource>("CitySound").isPlaying && Get<AudioSource>("MissionSound").isPlaying);
        Assert.Contains("Ad: interstitial 2", Output);
        Send("LocalGameManager", "TurnOffWeaponIcons");
        Assert.False(Shown("MissileButton"));
        Send("LocalGameManager", "TurnOnWeaponIcons");
        Assert.True(Shown("MissileButton"));
        Send("LocalGameManager", "TurnOnArrows", "true");
        Assert.True(Shown("Arrows"));
        Send("LocalGameManager", "OnLevelComple");
        Assert.True(Shown("LevelCompletePanel"));
        Send("LocalGameManager", "OnLevelFail");
        Assert.True(Shown("LevelFailPanel"));
        Assert.False(Shown("LevelCompletePanel"));
        // Reset and OnBack change scenes only after the next frame, so a frame is stepped before
        // reading the active scene.
        Send("LocalGameManager", "Reset");
        EngineLoop.Frame(0.1f);
        Assert.Equal("GamePlay", SceneManager.GetActiveScene().name);
        Assert.Equal(1f, Time.timeScale);
        Send("LocalGameManager", "OnBack");
        EngineLoop.Frame(0.1f);
        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
        Load("TutorialGamePlay");
        Send("LocalGameManager", "OnClose");
        EngineLoop.Frame(0.1f);
        Assert.Equal("GamePlay", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void FormsSwapInPlaceAndWaterSetsFogAndAmbience()
    {
        Game(tutorialDone: 0);
        // The Jet is placed at (5, 0, 7) so the Robot can be shown to take over that exact
        // position.
        Move("Jet", 5f, 0f, 7f);
        PlayerManager.instance.TransformPlayerwithoutVideo();
        Assert.True(Shown("Robot"));
        Assert.False(Shown("Jet"));
        Assert.Equal("Robot", PlayerManager.instance.currentPlayer.name);
        Assert.Equal("(5.0, 0.0, 7.0)", Find("Robot").transform.position.ToString());
        PlayerManager.instance.TransformPlayerwithoutVideo();
        Assert.Equal(PlayerManager.Player.car, PlayerManager.instance.playerState);
        Assert.True(Shown("Jet"));
        LocalGameManager.instance.SetUnderWaterScene(true);
        Assert.True(RenderSettings.fog && PlayerManager.instance.underWater);
        Assert.Contains("Sound: CitySound plays chaseChase", Output);
        // Entering underwater a second time must not log the chase sound again, which the Single
        // check over all output lines enforces.
        LocalGameManager.instance.SetUnderWaterScene(true);
        Assert.Single(Output.Split('\n'), l => l == "Sound: CitySound plays chaseChase");
        LocalGameManager.instance.SetUnderWaterScene(false);
        Assert.False(RenderSettings.fog);
        Assert.EndsWith("Sound: CitySound plays citybg\n", Output);
    }

    [Fact]
    public void TurretAimsWithinItsPitchFiresInRangeAndDiesWithItsCallback()
    {
        Game(tutorialDone: 0);
        AircraftEnemyScript turret = Get<AircraftEnemyScript>("AntiAircraftGun");
        // At this position the turret neither fires within two seconds nor leaves its zero Euler
        // angles.
        Move("Jet", -200f, 0f, -100f);
        Wait(2f);
        Assert.DoesNotContain("antiAircraftFiring", Output);
        Assert.Equal(Vector3.zero.ToString(), turret.transform.eulerAngles.ToString());
        Move("Jet", -200f, 50f, -170f);
        Wait(1.1f);
        Assert.Contains("Sound: AntiAircraftGun plays antiAircraftFiring", Output);
        Assert.True(Get<JetController>("Jet").currentHealh <= 98f);
        // Unity reports Euler angles in 0 to 360, so 330 here is a pitch of -30 degrees.
        Assert.Equal(330f, turret.transform.eulerAngles.x, 1);
        bool dead = false;
        // The flag is read right after TakeDamage with no frame stepped, so the callback must run
        // during that call.
        turret.OnDeadCallerAction(() => dead = true);
        turret.TakeDamage(30);
        Assert.True(dead);
        Wait(0.9f);
        // Unity's bool conversion is false for a destroyed object, so this checks the turret is
        // gone within 0.9 s.
        Assert.False(turret);
        Assert.Contains("Sound: AntiAircraftGun plays antiAirCraftSound", Output);
    }

    [Fact]
    public void ClampAngleHandlesTheWrap()
    {
        // No scene is loaded; both components sit on a bare prefab only so their ClampAngle can be
        // called.
        GameObject prefab = EngineLoop.Prefab("Turret");
        AircraftEnemyScript turret = prefab.AddComponent<AircraftEnemyScript>();
        TruckWeapon gun = prefab.AddComponent<TruckWeapon>();
        // Angles above 180 count as negative: 350 becomes -10, inside [-30, 40]; 200 becomes -160
        // and clamps to -30, while 100 clamps to 40.
        Assert.Equal(-10f, turret.ClampAngle(350f, -30f, 40f), 3);
        Assert.Equal(-30f, turret.ClampAngle(200f, -30f, 40f));
        Assert.Equal(40f, turret.ClampAngle(100f, -30f, 40f));
        Assert.Equal(20f, turret.ClampAngle(20f, -30f, 40f));
        Assert.Equal(10f, turret.ClampAngle(5f, 10f, 80f));
        Assert.Equal(80f, turret.ClampAngle(90f, 10f, 80f));
        Assert.Equal(-10f, gun.ClampAngle(350f, -10f, 10f));
        Assert.Equal(-10f, gun.ClampAngle(300f, -10f, 10f));
        Assert.Equal(10f, gun.ClampAngle(20f, -10f, 10f));
        Assert.Equal(5f, gun.ClampAngle(5f, -10f, 10f));
    }

    [Fact]
    public void MechWalksThenShootsRocketsAndDies()
    {
        Game(tutorialDone: 0);
        MechEnemyAi mech = Get<MechEnemyAi>("Mech");
        PlayerManager.instance.TransformPlayerwithoutVideo();
        Move("Robot", 200f, 0f, -120f);
        Wait(1f);
        Assert.Equal("Walk", Get<Animation>("Mech").playing);
        Assert.True(mech.transform.position.z > -199f);
        Wait(18f);
        Assert.Equal("ShootRocket", Get<Animation>("Mech").playing);
        Assert.NotNull(Find("Rocket(Clone)"));
        // Placing the Robot 20 units along +x from the Mech must turn the Mech to a yaw of 90
        // within 0.2 s.
        Move("Robot", mech.transform.position.x + 20f, 0f, mech.transform.position.z);
        Wait(0.2f);
        Assert.Equal(90f, mech.transform.eulerAngles.y, 1);
        // 49 damage leaves the Mech alive and one more kills it, so 50 in total is lethal here.
        mech.ApplyDamage(49);
        Assert.True(mech.isAlive);
        mech.ApplyDamage(1);
        Assert.False(mech.isAlive);
        Assert.Equal("Death", Get<Animation>("Mech").playing);
        Move("Jet", -350f, 50f, 400f);
        Wait(2.1f);
        Assert.NotNull(Find("Shell(Clone)"));
        Assert.Equal(90f, Find("AntiAircraftUnit").transform.eulerAngles.y, 1);
    }

    [Fact]
    public void FloatingMineSwapsMaterialsKillsItsGuardAndRestores()
    {
        Game(tutorialDone: 0);
        SharkRobotEnemies mine = Get<SharkRobotEnemies>("SeaMine");
        Wait(2.1f);
        Assert.Equal(Find("Jet").transform.position.x > mine.transform.position.x ? 90f : 270f, mine.transform.eulerAngles.y, 1);
        bool dead = false;
        mine.OnDeadCallerAction(() => dead = true);
        // 39 damage does not kill and the 40th point does, so 40 in total is lethal.
        mine.TakeDamage(39);
        Assert.False(dead);
        mine.TakeDamage(1);
        Assert.True(dead);
        Assert.Equal("Scorched", Get<MeshRenderer>("MineShell").material.name);
        Assert.False(Shown("MineGuard"));
        Assert.Contains("Sound: SeaMine plays battleShipBlastSound", Output);
        // Eight seconds after death the shell material is restored; the disable and enable cycle
        // then checks that a kill after reactivation is restored the same way.
        Wait(8f);
        Assert.Equal("MineMetal", Get<MeshRenderer>("MineShell").material.name);
        mine.gameObject.SetActive(false);
        mine.gameObject.SetActive(true);
        mine.TakeDamage(40);
        Wait(8f);
        Assert.Equal("MineMetal", Get<MeshRenderer>("MineShell").material.name);
    }

    [Fact]
    public void NpcPatrolsItsWaypointsShootsInRangeAndReactsToHits()
    {
        Game(tutorialDone: 0);
        NPCHumanoid npc = Get<NPCHumanoid>("Patroller");
        Assert.Equal(50f, npc.currentHealth);
        // The two waits trace the patrol: first along x toward 20 at z -400, then along z toward
        // -420, where the NPC idles.
        Wait(8.8f);
        Assert.InRange(npc.transform.position.x, 19f, 20f);
        Assert.Equal(-400f, npc.transform.position.z);
        Wait(6f);
        Assert.Equal(20f, npc.transform.position.x);
        Assert.InRange(npc.transform.position.z, -420f, -419f);
        Assert.True(Get<Animator>("Patroller").GetBool("Idle"));
        // Putting the Jet at (20, 0, -400), on the patrol route, must make the NPC shoot and cost
        // the Jet at least 10 health.
        Move("Jet", 20f, 0f, -400f);
        Wait(2f);
        Assert.True(npc.isShooting);
        Assert.True(Get<JetController>("Jet").currentHealh <= 90f);
        // A hit plays Hit and sets ishit for about a second; afterwards onHitAlert stays on and
        // the NPC keeps damaging the Jet.
        npc.TakeDamage(5);
        Assert.Equal("Hit", Get<Animator>("Patroller").state);
        Assert.True(npc.ishit);
        Wait(1.1f);
        Assert.False(npc.ishit);
        Assert.True(npc.onHitAlert);
        float health = Get<JetController>("Jet").currentHealh;
        Wait(2f);
        Assert.True(Get<JetController>("Jet").currentHealh < health);
    }

    [Fact]
    public void ClosestEnemyPrunesDestroyedTargets()
    {
        Game(tutorialDone: 0);
        List<Transform> targets = new[] { "Mech", "SeaMine", "Patroller" }.Select(n => Find(n).transform).ToList();
        Transform from = new GameObject("From") { }.transform;
        // From (-300, 0, 0) the SeaMine is the nearest of the three targets.
        from.position = new Vector3(-300f, 0f, 0f);
        Assert.Equal("SeaMine", LocalGameManager.instance.GetClosestEnemy(targets, from).name);
        // Unity destroys objects at the end of the frame, so one frame is stepped before querying
        // again.
        Object.Destroy(Find("SeaMine"));
        EngineLoop.Frame(0.1f);
        Assert.Equal("Patroller", LocalGameManager.instance.GetClosestEnemy(targets, from).name);
        // The query removes the destroyed entry from the caller's own list, leaving two; an empty
        // list yields null.
        Assert.Equal(2, targets.Count);
        Assert.Null(LocalGameManager.instance.GetClosestEnemy(new List<Transform>(), from));
    }

    [Fact]
    public void HelpersShowNearbyThingsPlaceBarrelsAndSplash()
    {
        Game(tutorialDone: 0);
        Assert.False(Shown("FuelArrow"));
        Assert.False(Shown("PickupGlow"));
        // Either a Barrel or a Crate clone is accepted, at one of two positions.
        string barrel = Find("Barrel(Clone)") ? "Barrel(Clone)" : "Crate(Clone)";
        Assert.Contains(Find(barrel).transform.position.ToString(), new[] { "(60.0, 0.0, 0.0)", "(60.0, 0.0, 50.0)" });
        // At (300, 0, 0) the fuel arrow must appear; at (0, 0, -70) it hides and the pickup glow
        // shows.
        Move("Jet", 300f, 0f, 0f);
        Wait(2.1f);
        Assert.True(Shown("FuelArrow"));
        Move("Jet", 0f, 0f, -70f);
        Wait(2.1f);
        Assert.False(Shown("FuelArrow"));
        Assert.True(Shown("PickupGlow"));
        // TurnOnArrows takes the string "true"; the arrow must then point along (-140, 0, 20),
        // compared as Euler angle strings.
        Send("LocalGameManager", "TurnOnArrows", "true");
        EngineLoop.Frame(0.1f);
        Assert.True(Shown("ArrowTarget"));
        Assert.Equal(Quaternion.LookRotation(new Vector3(-140f, 0f, 20f)).eulerAngles.ToString(), Find("Arrow").transform.eulerAngles.ToString());
        Move("Jet", 0f, -100f, 0f);
        Wait(0.2f);
        Move("Jet", 0f, 0f, 0f);
        Wait(0.2f);
        Assert.Contains("Sound: EffectsSound plays waterSplashSound", Output);
        Send("SoundManager", "playMaleDeathSound");
        Send("SoundManager", "playFemaleDeathSound");
        // Each death sound is one of two variants, so the pattern accepts 1 or 2 and anchors both
        // lines at the end of the output.
        Assert.Matches("Sound: EffectsSound plays maleDeathSounds[12]\nSound: EffectsSound plays femaleDeathSounds[12]\n$", Output);
    }
}
