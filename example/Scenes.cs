// The start's scenes: the objects each scene holds, with their fields set as the editor would set
// them. Art is a plain named object; sounds and materials are named assets.
using System;
using System.Collections.Generic;
using System.Reflection;
using HWRWeaponSystem;
using Invector.CharacterController;
using NPC;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;

/// <summary>
/// Each builder creates a scene's objects in code and wires their references.
/// </summary>
public static class Scenes
{
    public static void Register()
    {
        EngineLoop.RegisterScene("MainMenu", MainMenu);
        EngineLoop.RegisterScene("GamePlay", GamePlay);
        // TutorialGamePlay uses the GamePlay builder, so both scenes hold the same objects.
        EngineLoop.RegisterScene("TutorialGamePlay", GamePlay);
    }

    /// <summary>
    /// The parent is set with worldPositionStays false, and the position is assigned afterwards as
    /// a world position, so x, y and z are world coordinates whatever the parent. For example,
    /// Point("BaseSpawn", enemyBase, 0, 0, 150) lands at world z 150. Active is set last, after the
    /// object is placed.
    /// </summary>
    static GameObject Obj(string name, GameObject parent = null, float x = 0f, float y = 0f, float z = 0f, bool active = true)
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent ? parent.transform : null, false);
        go.transform.position = new Vector3(x, y, z);
        go.SetActive(active);
        return go;
    }

    /// <summary>
    /// Returns only the transform; spawn points, waypoints and muzzles use it as a position marker.
    /// </summary>
    static Transform Point(string name, GameObject parent, float x, float y, float z) => Obj(name, parent, x, y, z).transform;

    /// <summary>
    /// The set callback runs only after AddComponent returns, so anything the component does on
    /// being added sees its fields unset.
    /// </summary>
    static T Add<T>(GameObject go, Action<T> set = null) where T : Component
    {
        T component = go.AddComponent<T>();
        set?.Invoke(component);
        return component;
    }

    // A private serialized field, as the inspector sets it.
    static void Set(object target, string field, object value)
    {
        // GetField never returns a private field declared on a base class, so the loop climbs base
        // types until one declares the field. A name that no type declares walks past object to a
        // null type and throws a NullReferenceException.
        Type type = target.GetType();
        while (type.GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public) == null) type = type.BaseType;
        type.GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(target, value);
    }

    /// <summary>
    /// Both scenes call this, so each scene gets its own SoundManager with three AudioSources on
    /// child objects.
    /// </summary>
    static void Sounds()
    {
        GameObject go = Obj("SoundManager");
        Add<SoundManager>(go, s =>
        {
            s.bgAmbientCity = Add<AudioSource>(Obj("CitySound", go));
            s.bgMission = Add<AudioSource>(Obj("MissionSound", go));
            s.effects = Add<AudioSource>(Obj("EffectsSound", go));
            // GetFields() returns only public fields. A clip field x gets a clip named "x", and a
            // clip-array field y gets two clips, "y1" and "y2".
            foreach (FieldInfo f in typeof(SoundManager).GetFields())
            {
                if (f.FieldType == typeof(AudioClip)) f.SetValue(s, new AudioClip(f.Name));
                if (f.FieldType == typeof(AudioClip[])) f.SetValue(s, new[] { new AudioClip(f.Name + "1"), new AudioClip(f.Name + "2") });
            }
        });
    }

    static void MainMenu()
    {
        Sounds();
        GameObject canvas = Obj("Canvas");
        GameObject main = Obj("MainMenuPanel", canvas);
        Add<InAppHandler>(Obj("RemoveAds", main));
        GameObject levels = Obj("LevelSelectPanel", canvas, active: false);
        GameObject snap = Obj("ScrollSnap", levels);
        // Two pages hold the eight thumbnails. The second page starts hidden.
        GameObject[] pages = { Obj("Page1", snap), Obj("Page2", snap, active: false) };
        UILevelSelectThumb[] thumbs = new UILevelSelectThumb[8];
        for (int i = 0; i < thumbs.Length; i++)
        {
            // Integer division puts four thumbnails on each page: i = 5 gives 5 / 4 = 1, so Level6
            // goes on Page2. More than eight thumbnails would index past the pages array.
            GameObject thumb = Obj("Level" + (i + 1), pages[i / 4]);
            thumbs[i] = Add<UILevelSelectThumb>(thumb, t =>
            {
                t.selectedImage = Add<Image>(Obj("Selected", thumb));
                t.lockImage = Add<Image>(Obj("Lock", thumb));
            });
        }
        Add<MainUIHandler>(Obj("MainUIHandler"), h =>
        {
            h.mainMenuPanel = main;
            h.exitPanel = Obj("ExitPanel", canvas, active: false);
            h.levelSelectPanel = levels;
            h.allThumbs = thumbs;
            // The video-unlock and next buttons are children of the level panel, so they show and
            // hide with it.
            h.unlockWithVideoButton = Obj("UnlockWithVideo", levels);
            h.nextButton = Obj("Next", levels);
            h.canUnlockWithVideo = true;
            h.scSnap = Add<ScrollSnap>(snap);
            h.characterSelectPanel = Obj("CharacterSelectPanel", canvas, active: false);
            h.characterGuns = Obj("CharacterGuns", canvas, active: false);
            h.SharksPanel = Obj("SharksPanel", canvas, active: false);
            h.ModelsSharks = Obj("ModelsSharks", canvas, active: false);
            // Unlike the other extra panels, the rewarded-video panel starts active.
            h.rewardeVideoPanel = Obj("RewardedVideoPanel", canvas);
        });
        Add<MainMenuManager>(Obj("MainMenuManager"), m =>
        {
            // MainMenuManager gets its own exit panel object, separate from MainUIHandler's
            // ExitPanel.
            m.exitPanel = Obj("MenuExitPanel", canvas, active: false);
            m.loadingPanel = Obj("LoadingPanel", canvas, active: false);
        });
    }

    /// <summary>
    /// Every humanoid passed through here shares the same three ScriptableObject instances, so
    /// changing one of them changes all these NPCs.
    /// </summary>
    static T Humanoid<T>(GameObject go, NPCHumanoidValues anims, NPCEnemyValues values, NPCValues health) where T : NPCHumanoid
    {
        go.tag = "Enemy";
        // Add<T> must come last so that the values and references in its callback are assigned
        // once the collider, agent and animator exist.
        Add<Collider>(go, c => c.radius = 1f);
        Add<NavMeshAgent>(go);
        // The event string is built from anims.shootAnimation at call time, so the name must be
        // set before any Humanoid call. With "Shoot" the event becomes "Shoot:Shooting".
        Add<Animator>(go, a => a.events.Add(anims.shootAnimation + ":Shooting"));
        return Add<T>(go, h =>
        {
            h.humanoidValues = anims;
            h.values = values;
            h.npcValues = health;
            // The ray origin takes a fixed world y of 1.5 rather than an offset: MineGuard at
            // (-400, 2, 0) gets its origin at (-400, 1.5, 1.5).
            h.rayOrign = Point("RayOrigin", go, go.transform.position.x, 1.5f, go.transform.position.z + 1.5f);
            h.muzzleFlash = Obj("MuzzleFlash", go, active: false);
        });
    }

    static void GamePlay()
    {
        Sounds();
        GameObject canvas = Obj("Canvas");
        GameObject hud = Obj("GamePlayPanel", canvas);
        // The slider becomes the jet's sld, and its value scales the jet's forward speed.
        Slider throttle = Add<Slider>(Obj("Throttle", hud));
        GameObject weapons = Obj("WeaponController", hud);
        Obj("FireButton", weapons);
        Obj("MissileButton", weapons);
        GameObject transformButton = Obj("TransformButton", hud, active: false);
        Text tutorialText = Add<Text>(Obj("TutorialText", hud, active: false));
        // The eight entries follow the order of UIState's eight members. The HUD sits at both 0
        // (gamePlay) and 2 (resume), pause is 1 and levelFail is 7.
        GameObject[] panels =
        {
            hud, Obj("PausePanel", canvas, active: false), hud, Obj("RateUsPanel", canvas, active: false),
            Obj("LevelCompleteVideoPanel", canvas, active: false), Obj("RewardedVideoPanel", canvas, active: false),
            Obj("LevelCompletePanel", canvas, active: false), Obj("LevelFailPanel", canvas, active: false)
        };
        Add<UIManager>(canvas, u => u.panels = panels);
        // The objective panel starts hidden. ObjectiveManager shows it with its heading and
        // statement texts.
        GameObject objective = Obj("ObjectivePanel", canvas, active: false);
        Add<ObjectiveManager>(Obj("ObjectiveManager"), o =>
        {
            o.panel = objective;
            o.headingText = Add<Text>(Obj("Heading", objective));
            o.statementText = Add<Text>(Obj("Statement", objective));
        });
        // The timer starts hidden on the HUD, and TimeManager holds the same object.
        GameObject timer = Obj("Timer", hud, active: false);
        Add<TimeScript>(timer, t => t.timerText = Add<Text>(Obj("TimerText", timer)));
        Add<TimeManager>(Obj("TimeManager"), t => t.timer = timer);

        // The jet starts as the current player at the origin. The robot starts inactive, and both
        // carry the Player tag.
        GameObject jet = Obj("Jet");
        jet.tag = "Player";
        Add<Collider>(jet, c => c.radius = 2f);
        Add<JetController>(jet, j => j.sld = throttle);
        GameObject robot = Obj("Robot", active: false);
        robot.tag = "Player";
        Add<Collider>(robot, c => c.radius = 1f);
        // PlayerManager.Start reads a vCharacter from the robot to hear its death, so the robot's
        // controller has to supply one.
        Add<vThirdPersonController>(robot);
        Add<Animator>(robot);
        GameObject minimap = Obj("MinimapPlayer");
        Obj("CaveMarker", minimap, active: false);
        // playerState is left at its default, car, which matches currentPlayer being the jet. The
        // form swap relies on this.
        Add<PlayerManager>(Obj("PlayerManager"), p =>
        {
            p.car = jet;
            p.robot = robot;
            p.currentPlayer = jet.transform;
            p.minimapPlayer = minimap;
        });

        GameObject tutorial = Obj("TutorialManager");
        // Each step gets a child named, for example, "ThrottleTutorial", and a hidden HUD
        // highlight such as "ThrottleHighlight". All steps share the single tutorial text.
        MiniTutorial Step(string name, string message) => Add<MiniTutorial>(Obj(name + "Tutorial", tutorial), m =>
        {
            m.tutorialName = name;
            m.messageToDisplay = message;
            m.disText = tutorialText;
            m.onOff.Add(Obj(name + "Highlight", hud, active: false));
        });
        // The array order is the order TutorialManager runs the steps. The lines below rely on
        // index 1 being Ring and index 2 being Transformer.
        MiniTutorial[] steps = { Step("Throttle", "Push the throttle up"), Step("Ring", "Fly through the ring ahead"), Step("Transformer", "Press transform") };
        steps[2].transformerButton = transformButton;
        Add<TutorialManager>(tutorial, t => t.tutorials = steps);
        GameObject ring = Obj("TutorialRing", null, 0f, 0f, 60f);
        // The ring is a trigger of radius 5 at z 60, and entering it completes the Ring step.
        Add<Collider>(ring, c => { c.isTrigger = true; c.radius = 5f; });
        Add<TutorialCompletionScript>(ring, r => r.OnEnterEvent.AddListener(steps[1].ActionToComplete));

        NPCHumanoidValues anims = ScriptableObject.CreateInstance<NPCHumanoidValues>();
        anims.walkAnim = "Walk";
        anims.shootAnimation = "Shoot";
        anims.idleAnimatiom = "Idle";
        anims.onHit = "Hit";
        NPCEnemyValues values = ScriptableObject.CreateInstance<NPCEnemyValues>();
        values.normalStopDistance = 1f;
        NPCValues health = ScriptableObject.CreateInstance<NPCValues>();
        health.maxHealth = 50f;
        GameObject explosion = EngineLoop.Prefab("Explosion");
        GameObject bulletHit = EngineLoop.Prefab("BulletHit");
        GameObject soldier = EngineLoop.Prefab("Soldier");
        // The soldier prefab is set up once. The pool then copies it whole, inactive.
        Humanoid<HEnemy>(soldier, anims, values, health);
        Add<ScenePoolManagerForEnemies>(Obj("EnemyPool"), p => p.enemyPrefab = soldier);

        // The base scene starts inactive. Its children are the spawn point, the patrol starts and
        // the waypoints.
        GameObject enemyBase = Obj("EnemyBase", active: false);
        BaseEnemiesScene baseScene = Add<BaseEnemiesScene>(enemyBase, s =>
        {
            s.heading = "Enemy base";
            s.sceneNameForAnalytics = "EnemyBase";
            s.cave = true;
            s.canTransform = true;
            s.stat = PlayerState.robot;
            s.hasSpawnPosition = true;
            s.spawnPosition = Point("BaseSpawn", enemyBase, 0f, 0f, 150f);
            s.missionStatement = "Clear the enemy base";
            s.missionEnd = "The base is clear";
            // PatrolStart1 at x -10 lines up with Waypoint1 and Waypoint2, also at x -10.
            // PatrolStart2 at x 10 lines up with Waypoint3 and Waypoint4.
            s.enemiesPositionwithWayPoint = new[] { Point("PatrolStart1", enemyBase, -10f, 0f, 200f), Point("PatrolStart2", enemyBase, 10f, 0f, 200f) };
            s.wapointList = new[]
            {
                new WayPointsList { waypoints = new[] { Point("Waypoint1", enemyBase, -10f, 0f, 190f), Point("Waypoint2", enemyBase, -10f, 0f, 210f) } },
                new WayPointsList { waypoints = new[] { Point("Waypoint3", enemyBase, 10f, 0f, 190f), Point("Waypoint4", enemyBase, 10f, 0f, 210f) } }
            };
            s.statiEnemiesPosition = new[] { Point("Guard", enemyBase, 0f, 0f, 215f) };
        });

        GameObject turret = EngineLoop.Prefab("Turret");
        turret.tag = "Enemy";
        Add<Collider>(turret, c => c.radius = 2f);
        Add<AircraftEnemyScript>(turret, a =>
        {
            a.health = 30f;
            a.distanceToAttack = 60f;
            a.minXrot = -30f;
            a.maxXrot = 40f;
            // The flash and the ray origin share the world point (0, 3, 3).
            a.muzzleFlash = Obj("TurretFlash", turret, 0f, 3f, 3f, false).transform;
            a.rayOrign = Point("TurretMuzzle", turret, 0f, 3f, 3f);
            a.deathParticle = explosion;
            a.bulletEffect = bulletHit;
            // -1 sets every bit, so a mask test such as Physics.Linecast's passes every layer.
            a.layermask = -1;
        });
        GameObject truck = EngineLoop.Prefab("Truck");
        truck.tag = "Enemy";
        Add<Collider>(truck, c => c.radius = 2f);
        Add<Rigidbody>(truck);
        Add<NavMeshAgent>(truck);
        Add<TruckScripts>(truck, t =>
        {
            // The renderer goes on the truck itself, so TruckScripts can swap the material on that
            // object.
            t.rend = Add<MeshRenderer>(truck, r => r.material = new Material("TruckPaint"));
            t.distanceToAttack = 40f;
        });
        GameObject gun = Obj("TruckGun", truck, 0f, 2f, 0f);
        Add<TruckWeapon>(gun, w =>
        {
            // muzzleFlash and rayOrign are assigned by reflection through Set. bulletEffect and
            // layermask below are plain assignments.
            Set(w, "muzzleFlash", Obj("GunFlash", gun, 0f, 3f, 3f, false).transform);
            Set(w, "rayOrign", Point("GunMuzzle", gun, 0f, 3f, 3f));
            w.bulletEffect = bulletHit;
            w.layermask = -1;
        });
        // The convoy runs straight along x 300, from z 0 to z 400. The truck prefab serves as its
        // template.
        GameObject convoy = Obj("Convoy", active: false);
        TruckScene convoyScene = Add<TruckScene>(convoy, s =>
        {
            s.heading = "Convoy";
            s.sceneNameForAnalytics = "Convoy";
            s.canTransform = true;
            s.stat = PlayerState.car;
            s.startPosition = Point("ConvoyStart", convoy, 300f, 0f, 0f);
            s.EndPosition = Point("ConvoyEnd", convoy, 300f, 0f, 400f);
            s.truck = truck;
            s.totalTruckToDestroy = 3;
            s.totalTrucksToSpawnInOneWave = 2;
            s.stoppigDistance = 5;
            s.truckSpeed = 10f;
            s.truckTotalHealh = 20f;
            s.particle = explosion;
            s.destroyedMaterial = new Material("Burnt");
            s.missionStatement = "Stop the convoy";
            s.missionEnd = "The convoy is stopped";
            s.spawmPostion = Point("ConvoySpawn", convoy, 270f, 0f, 100f);
        });
        // The spawner is a child of the inactive convoy and uses the configured turret as its
        // enemy, one copy per point.
        GameObject escorts = Obj("EscortSpawner", convoy);
        Add<SceneEnemiesSpawner>(escorts, e =>
        {
            e.enemy = turret;
            e.points = new[] { Point("EscortPoint1", escorts, 320f, 0f, 150f), Point("EscortPoint2", escorts, 280f, 0f, 250f) };
        });

        GameObject spawnPoints = Obj("SpawnPoints");
        List<Transform> points = new List<Transform>();
        // The points sit at x = -150 + 10i, so SpawnPoint1 to SpawnPoint4 are at x -150, -140,
        // -130 and -120.
        for (int i = 0; i < 4; i++)
        {
            GameObject point = Obj("SpawnPoint" + (i + 1), spawnPoints, -150f + 10f * i, 0f, 0f);
            Add<SpawnPointInfo>(point);
            points.Add(point.transform);
        }
        GameObject gunman = EngineLoop.Prefab("Gunman");
        Humanoid<HumanoidAi>(gunman, anims, values, health).pointer = Obj("Pointer", gunman, active: false);
        Add<ObjectManager>(gunman);
        GameObject civilian = EngineLoop.Prefab("Civilian");
        Add<CivilianAiController>(civilian);
        Add<ObjectManager>(civilian);
        Add<EnemyContainer>(Obj("EnemyContainer"), e =>
        {
            // The two arrays pair by index: Enemies, Chase and MissionReach get the gunman, and
            // MissionCapture gets the civilian. Every missionType given to Semi below must appear
            // here, or SpawnEnemy fails on index -1.
            e.missionTypes = new[] { "Enemies", "Chase", "MissionCapture", "MissionReach" };
            e.prefabs = new[] { gunman, gunman, civilian, gunman };
        });
        // The deal car starts hidden at the deal start point.
        GameObject dealCar = Obj("DealCar", null, -300f, 0f, 0f, false);
        DrugDealManager drug = Add<DrugDealManager>(Obj("DrugDealManager"), d =>
        {
            // At speed 5, the car's 300-unit straight run reaches DrugDealManager's 5-unit
            // reachDistance after about (300 - 5) / 5 = 59 seconds.
            d.dealCar = Add<NavMeshAgent>(dealCar, a => a.speed = 5f);
            d.startPoint = Point("DealStart", null, -300f, 0f, 0f);
            d.dealPoint = Point("DealPoint", null, -300f, 0f, 300f);
        });
        GameObject megaMission = Obj("MegaMissionManager");
        // The set callback runs after the defaults, so it can override them: Reach lowers
        // totalEnemiesToSpawn from 2 to 1. All semi-missions share the same points list instance.
        SemiMission Semi(string name, string type, Action<SemiMission> set) => Add<SemiMission>(Obj(name + "Mission", megaMission), m =>
        {
            m.missionType = type;
            m.position = points;
            m.totalEnemiesToSpawn = 2;
            m.startHeading = name;
            m.endHeading = name + " done";
            set(m);
        });
        // Each MissionManager is a child of MegaMissionManager and starts one of its semi-missions
        // at random.
        MissionManager Missions(string name, params SemiMission[] semis) => Add<MissionManager>(Obj(name + "Missions", megaMission), m =>
        {
            m.missionName = name;
            m.semiMissions.AddRange(semis);
        });
        Add<MegaMissionManager>(megaMission, m =>
        {
            m.missions = new List<MissionManager>
            {
                Missions("Enemy",
                    Semi("Enemy", "Enemies", s => { s.hasWaves = true; s.totalWaves = 1; s.wavesEnemies.Add(1); s.hasTimeLimit = true; s.startTime = 90f; s.upRoof = true; }),
                    Semi("Capture", "MissionCapture", s => s.yard = true),
                    Semi("Reach", "MissionReach", s => s.totalEnemiesToSpawn = 1)),
                Missions("Chase", Semi("Chase", "Chase", s => { s.aiMission = true; s.drug = drug; s.totalEnemiesToSpawn = 1; }))
            };
            m.objectiveStartShooting = new[] { "Take out the gunmen", "Clear the rooftops" };
            m.objectiveStartCarChase = new[] { "Stop the deal car" };
            m.objectiveEnd = new[] { "Well done", "Objective complete" };
        });

        GameObject arrows = Obj("Arrows", active: false);
        // The arrow and its target both start hidden. The target sits at (-140, 0, 20).
        Add<ArrowLookAt>(Obj("Arrow", arrows), a => a.target = Obj("ArrowTarget", null, -140f, 0f, 20f, false));
        GameObject cam = Obj("Main Camera");
        Add<LocalGameManager>(Obj("LocalGameManager"), l =>
        {
            l.shark = new[] { Obj("SharkModel1", active: false), Obj("SharkModel2", active: false) };
            // Only the base and convoy scenes are listed as custom scenes.
            l.customScenes = new CustomSceneMangement[] { baseScene, convoyScene };
            l.transformButton = transformButton;
            l.arrows = arrows;
            l.cam = Add<Camera>(cam);
            Add<AudioListener>(cam);
            l.weaponContr = Add<WeaponController>(weapons);
        });

        // The turret was fully configured above, so this clone carries the same components and
        // settings. The new name lets a command find it as AntiAircraftGun.
        GameObject.Instantiate(turret, new Vector3(-200f, 0f, -200f), Quaternion.identity).name = "AntiAircraftGun";
        GameObject mech = Obj("Mech", null, 200f, 0f, -200f);
        Add<Animation>(mech);
        Add<MechEnemyAi>(mech, m =>
        {
            // AnimationClass and health go through Set. The rest are plain assignments.
            Set(m, "animClipClass", new AnimationClass
            {
                death = new AnimationClip("Death"), walk = new AnimationClip("Walk"), run = new AnimationClip("Run"),
                idle = new AnimationClip("Idle"), shootCanon = new AnimationClip("ShootCanon"), shootRocket = new AnimationClip("ShootRocket")
            });
            Set(m, "health", new Health { totalHealth = 50 });
            m.anim = mech.GetComponent<Animation>();
            m.target = robot.transform;
            m.detectDiastance = 100f;
            m.attackDistance = 30f;
            m.bullet = EngineLoop.Prefab("Rocket");
            m.muzzleFlash = Obj("MechFlash", mech, 200f, 3f, -198f, false);
            // The barrel and the flash share the world point (200, 3, -198). The mech targets the
            // robot.
            m.spawnPoints = new[] { Point("MechBarrel", mech, 200f, 3f, -198f) };
            m.isAlive = true;
            m.shootType = MechEnemyAi.ShootType.rocket;
            m.modelType = MechEnemyAi.ModelType.mech;
        });
        GameObject antiAircraft = Obj("AntiAircraftUnit", null, -400f, 0f, 400f);
        // The second MechEnemyAi targets the jet. It is given no Animation and no animation clips.
        Add<MechEnemyAi>(antiAircraft, m =>
        {
            Set(m, "health", new Health { totalHealth = 50 });
            Set(m, "mechTypeProp", new MechTypeClass());
            m.target = jet.transform;
            m.bullet = EngineLoop.Prefab("Shell");
            m.spawnPoints = new[] { Point("AntiAircraftBarrel", antiAircraft, -400f, 3f, 402f) };
            m.modelType = MechEnemyAi.ModelType.antiAircraft;
        });
        GameObject mine = Obj("SeaMine", null, -400f, 0f, 0f);
        // FreezeAll holds the mine's rigidbody in place.
        Add<Rigidbody>(mine, r => r.constraints = RigidbodyConstraints.FreezeAll);
        Add<MeshRenderer>(Obj("MineShell", mine, -400f, 0f, 0f), r => r.material = new Material("MineMetal"));
        // The guard is a child of the mine at world y 2 and uses the shared humanoid values.
        Humanoid<HEnemy>(Obj("MineGuard", mine, -400f, 2f, 0f), anims, values, health);
        Add<SharkRobotEnemies>(mine, s =>
        {
            s.enemies = SharkRobotEnemiesCategory.floatingObjects;
            s.health = 40;
            s.deathParticle = explosion;
            s.destroyedMaterial = new Material("Scorched");
        });
        GameObject patroller = Obj("Patroller", null, 0f, 0f, -400f);
        // The three points trace an L: (0, -400), then (20, -400), then (20, -420).
        Humanoid<NPCHumanoid>(patroller, anims, values, health).wayPoints.AddRange(new[]
        {
            Point("PatrolPoint1", null, 0f, 0f, -400f), Point("PatrolPoint2", null, 20f, 0f, -400f), Point("PatrolPoint3", null, 20f, 0f, -420f)
        });
        // These two flags are set after Add returns, through GetComponent, because the Humanoid
        // callback does not set them.
        patroller.GetComponent<NPCHumanoid>().isAlive = true;
        patroller.GetComponent<NPCHumanoid>().canPatrol = true;

        GameObject fuel = Obj("FuelStation", null, 400f, 0f, 0f);
        Obj("FuelArrow", fuel, 400f, 5f, 0f);
        Add<ArrowsVicinityCheck>(fuel);
        GameObject pickup = Obj("Pickup", null, 0f, 0f, -100f);
        Obj("PickupGlow", pickup, 0f, 0f, -100f);
        Add<TurnOnInVicinity>(pickup);
        Add<AliveCityManager>(Obj("CityLife"), c =>
        {
            c.prefabsToSpawn = new[] { EngineLoop.Prefab("Barrel"), EngineLoop.Prefab("Crate") };
            // Two prefabs and two street points are handed to the city manager.
            c.pointsToTransformAt = new[] { Point("Street1", null, 50f, 0f, 0f), Point("Street2", null, 50f, 0f, 50f) };
        });
        GameObject water = Obj("Water", null, 0f, -100f, 0f);
        // The water is a trigger of radius 30, placed 100 units below the origin.
        Add<Collider>(water, c => { c.isTrigger = true; c.radius = 30f; });
        Add<WaterSplashSound>(water);
    }
}
