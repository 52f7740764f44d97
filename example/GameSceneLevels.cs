// Host example: the five levels of the Game_Play scene (GameController.levels, Level1..Level5 under
// "Levels"), one small method each, and the enemy builders they share. The player starts at
// (0.7, 0, 0) facing +z; what it must shoot stands on that line, covers stand beside it.
// Objects and inspector wiring only; no game logic.
using System.Collections.Generic;
using SelnoRel;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using EM = Enemy_Controller.Enemy_Movement;

static partial class GameScene
{
    const float X = 0.7f;

    static LevelHandler NewLevel(int n, string title, string message, int enemies, params TaskMeta[] tasks)
    {
        GameObject go = O("Level" + n, levelsRoot, 0, 0, 0, false);
        LevelHandler lh = go.AddComponent<LevelHandler>();
        lh.playerStartingPosition = O("PlayerStart", go, X, 0, 0).transform;
        lh.AllTask = new List<TaskMeta>(tasks);
        lh.AllRewards = new List<RewardMeta>();
        lh.civilianPrefabs = new List<GameObject>();
        lh.civilianPath = new List<Transform>();
        lh.ObjsToHide = new GameObject[0];
        lh.EnemyWaves = new GameObject[0];
        lh.WavesIndex = new[] { 0 };
        lh.titleDetails = title;
        lh.levelStartDetails = message;
        lh.levelCompleteDetails = "Mission " + n + " complete!";
        lh.levelFailDetails = "Mission " + n + " failed.";
        // The second objective waits for the reinforcements' kill count: only level 3 has them.
        lh.levelSideObjective = new[] { "Follow the briefing" };
        lh.isKillEnemies = true;
        lh.TotalEnemies = enemies;
        lh.timeDelayToAlert = 10;
        lh.endPoint = O("FinishPoint", go, X, 1, -6);
        lh.endPoint.tag = "FinishPoint";
        Box(lh.endPoint, 3, 2, 2, 0, true);
        lh.endPoint.AddComponent<FinishPoint>();
        levels.Add(lh);
        return lh;
    }

    // Soldiers on the line, civilians on a path to the left, two covers linked as next covers.
    static void Level1()
    {
        LevelHandler lh = NewLevel(1, "Street Sweep", "Three soldiers hold the street. Clear it and spare the civilians.", 3,
            Task(Task_Type.AllKill, "Kill all enemies", 3, 300),
            Task(Task_Type.Headshot, "Kill one with a headshot", 1, 100),
            Task(Task_Type.MaxBullet, "Fire fewer than 60 bullets", 60, 100),
            Task(Task_Type.DontKillCivilian, "Don't kill civilians", 1, 150));
        GameObject lv = lh.gameObject;
        Enemy_Controller s1 = Soldier(lv, "Soldier1", 10, false, EM.Idle, 6);
        Enemy_Controller s2 = Soldier(lv, "Soldier2", 16, true, EM.Idle, 6);
        Enemy_Controller s3 = Soldier(lv, "Soldier3", 24, false, EM.Walk, 8);
        s3.Movement_Points = new[] { O("Patrol1", lv, X - 2, 0, 24), O("Patrol2", lv, X + 2, 0, 24) };
        GameObject zone = O("AlertZone", lv, -4, 1, 8);
        Box(zone, 4, 2, 6, 0, true);
        zone.AddComponent<EnemyAlertColliderControl>().enemies = new[] { s1.gameObject, s2.gameObject, s3.gameObject };

        lh.hasCivilian = true;
        lh.totalCivilian = 2;
        lh.civilianPrefabs.Add(civilianPrefab);
        lh.civilianPath.Add(O("CivilianPoint1", lv, -12, 0, 0).transform);
        lh.civilianPath.Add(O("CivilianPoint2", lv, -12, 0, 10).transform);
        lh.civilianPath.Add(O("CivilianPoint3", lv, -16, 0, 18).transform);

        // The camera looks 0.6 right of the player: it sees Cover1 from the start, Cover2 from Cover1.
        CoverInfo c1 = Cover(lv, "Cover1", 1.5f, 6, EnterType.Cover);
        CoverInfo c2 = Cover(lv, "Cover2", 2.3f, 13, EnterType.Normal);
        c2.gameObject.tag = "Parkour";
        c1.isStartPoint = true;
        c1.isTakeCover = true;
        c1.indicationEffect.SetActive(true);
        c1.nextCoverPointEffects = new List<CoverInfo> { c2 };
    }

    // The countdown task and the helicopter: start, land and end points at its flying height (the
    // land point above the landing spot); it hovers at landDistance while two soldiers rope down
    // from its doors onto the line.
    static void Level2()
    {
        LevelHandler lh = NewLevel(2, "Air Drop", "A helicopter brings a squad. Kill it before time runs out.", 2,
            Task(Task_Type.MaxTime, "Finish in time", 150, 200),
            Task(Task_Type.AllKill, "Kill the heli squad", 2, 300));
        lh.totalTime = 150;
        GameObject lv = lh.gameObject;
        GameObject heli = O("Helicopter", lv);
        HeliManager hm = heli.AddComponent<HeliManager>();
        hm.moveSpeed = 25;
        hm.turnSpeed = 1;
        hm.landDistance = 8;
        hm.startPoint = O("HeliStart", lv, X, 70, 100).transform;
        hm.landPoint = O("HeliLand", lv, X, 70, 30).transform;
        hm.endPoint = O("HeliEnd", lv, X, 70, -150).transform;
        hm.enemyPrefab = Make.Prefab("HeliSoldier");
        SoldierParts(hm.enemyPrefab, false, EM.Idle, 15).enabled = false;     // Heli_SkyDive wakes it on the ground
        Dive(hm.enemyPrefab.AddComponent<Heli_SkyDive>(), hm.enemyPrefab, 0);
        hm.enemyPrefab.AddComponent<EnemyAlertBehavior>();
        hm.enemyPrefab.AddComponent<TDKAI_Brain>().enabled = false;           // only holds the waypoints EnemyAlertBehavior hands it
        var walk = new List<Transform> { O("SquadPoint1", lv, X, 0, 20).transform, O("SquadPoint2", lv, X, 0, 26).transform };
        hm.soldiersMeta = new List<SoldierMeta>();
        for (int i = 0; i < 2; i++)
        {
            hm.soldiersMeta.Add(new SoldierMeta
            {
                dummyPoint = O("Door" + (i + 1), heli, 0, -1, i == 0 ? 1.5f : -1.5f).transform,
                coverPoint = walk[i],
                hasRandomPath = true,
                walkPoints = walk,
                isRandomBehavior = true,
            });
        }
        heli.transform.position = new Vector3(X, 70, 120);
        heli.transform.rotation = Quaternion.Euler(0, 180, 0);   // facing -z, the way its points lie
    }

    // Two waves (LevelHandler), the siren and the boss after two kills, the WavesManager's waves
    // (the first dropped by the aircraft), the air raid and the anti-aircraft gun.
    static void Level3()
    {
        LevelHandler lh = NewLevel(3, "Under Fire", "Break both waves; a siren calls their boss, paratroopers and more follow. Man the anti-aircraft gun when the bombers come.", 8,
            Task(Task_Type.AllKill, "Kill all enemies", 8, 500),
            Task(Task_Type.MaxBullet, "Fire fewer than 100 bullets", 100, 100));
        GameObject lv = lh.gameObject;
        GameObject wave1 = O("Wave1", lv), wave2 = O("Wave2", lv, 0, 0, 0, false), last = O("Reinforcements", lv, 0, 0, 0, false);
        Soldier(wave1, "Wave1Soldier1", 10, false, EM.Idle, 8);
        Soldier(wave1, "Wave1Soldier2", 14, true, EM.Idle, 8);
        Soldier(wave2, "Wave2Soldier1", 12, false, EM.Idle, 8);
        Soldier(wave2, "Wave2Soldier2", 18, false, EM.Idle, 8);
        Soldier(last, "Boss", 40, false, EM.Boss, 0).EST = Enemy_Controller.Enemy_StartType.Rifle_Boss;
        lh.EnemyWaves = new[] { wave1, wave2 };
        lh.WavesIndex = new[] { 2, 2 };
        lh.totalKilledEnemiesToReinforcement = 2;
        lh.levelSideObjective = new[] { "Follow the briefing", "Watch your back", "The exit is behind you" };
        lh.LastAttackingEnemeies = last;
        lh.timeDelayToAlert = 15;

        // The aircraft controller wakes first: the WavesManager's OnEnable has it drop the first wave.
        AircraftCR air = O("AirRaid", lv).AddComponent<AircraftCR>();
        WavesManager waves = O("Waves", lv).AddComponent<WavesManager>();
        waves.enemyPrefab = Make.Prefab("WaveSoldier");
        SoldierParts(waves.enemyPrefab, false, EM.Idle, 12);
        waves.spwanPoint = O("WaveSpawn", lv, X, 0, 30).transform;
        waves.enemies = new List<GameObject>();
        waves.wavesEnemy = new List<int> { 2, 1 };
        waves.wavesPoints = new List<WavesPoint>
        {
            new WavesPoint { point = O("WavePoint1", lv, X, 0, 22).transform },
            new WavesPoint { point = O("WavePoint2", lv, X, 0, 26).transform },
        };

        air.aircraftPrefab = Make.Prefab("Bomber");
        Box(air.aircraftPrefab, 10, 4, 16, 0);
        air.aircraftPrefab.AddComponent<AircraftController>().speed = 15;
        air.runStart = O("RunStart", lv, -3, 30, 600).transform;     // about 33 s from the gun
        air.runEnd = O("RunEnd", lv, -3, 30, -200).transform;
        air.enemyPrefab = Make.Prefab("Paratrooper");
        Enemy_Controller para = SoldierParts(air.enemyPrefab, false, EM.Alert, 15);
        Dive(air.enemyPrefab.AddComponent<Heli_SkyDive>(), air.enemyPrefab, 1);
        para.enabled = false;
        air.dropPoint = O("DropPoint", lv, -8, 20, 20).transform;
        air.wavesManager = waves;
        lh.isAirCraftRaid = true;
        lh.airCraftController = air;

        // Pitched up 15 degrees: its camera's ray meets the bombers' run 30 m up about 100 m ahead.
        GameObject gun = O("AntiAirGun", lv, -3, 0, -2);
        GameObject gunCam = O("AntiAirCamera", gun, -3, 1.5f, -2, false);
        gunCam.tag = "MainCamera";
        aaGun = gun.AddComponent<AntiAirCraftController>();
        aaGun.mainCamera = gunCam.AddComponent<Camera>();
        gun.transform.rotation = Quaternion.Euler(-15, 0, 0);
    }

    // A shooter AI on the line, a ladder, parkour walls, slide ground and a car.
    static void Level4()
    {
        LevelHandler lh = NewLevel(4, "Gunman", "A gunman guards the yard. Try the ladder, the walls and the car.", 1,
            Task(Task_Type.AllKill, "Kill the gunman", 1, 300),
            Task(Task_Type.MaxBullet, "Fire fewer than 30 bullets", 30, 100));
        GameObject lv = lh.gameObject;
        GameObject ai = O("Gunman", lv);
        Shooter(ai).waypoint = O("GunmanPost", lv, X, 0, 12).transform;
        ai.transform.position = new Vector3(X, 0, 20);

        // Left of the start: the ladder (facing it pins the player), behind it the slide ground; right: a
        // wall to climb; in front, low enough to shoot over: a wall to vault.
        GameObject bottom = O("LadderBottom", lv, -2, 1, 0);
        Box(bottom, 2, 2, 2, 0, true);
        LaddeTriggers start = bottom.AddComponent<LaddeTriggers>();
        start.Starter = true;
        start.LadderPos = O("LadderPos", lv, -2.5f, 0, 0).transform;
        start.LadderPos.rotation = Quaternion.Euler(0, 270, 0);
        GameObject top = O("LadderTop", lv, -2.5f, 4.5f, 0);
        Box(top, 1, 1, 1, 0, true);
        top.AddComponent<LaddeTriggers>();
        GameObject slide = O("SlideGround", lv, -3, 0.05f, -4);
        slide.tag = "Slide";
        Box(slide, 3, 0.1f, 3, 0);
        GameObject climb = O("ClimbWall", lv, 4.7f, 1.25f, 0);
        climb.tag = "Parkour";
        Box(climb, 0.4f, 2.5f, 2, 0);
        GameObject vault = O("VaultWall", lv, X, 0.4f, 1);
        vault.tag = "Parkour";
        Box(vault, 2, 0.8f, 0.4f, 0);

        GameObject car = O("Car", lv, -3, 0.75f, 8);
        Box(car, 2, 1.5f, 4, 0);
        car.AddComponent<CarHealth>();
        car.AddComponent<SurfaceType>().TypeOfSurface = Surface.metal;
        carSeat = O("CarSeat", car, -3, 0, 8).transform;
        GameObject carCam = O("CarCamera", car, -3, 3, 2);    // the main camera while the player drives
        carCam.tag = "MainCamera";
        carCam.AddComponent<Camera>();
        driveCarBtn = Make.Button("DriveCarButton", lv, () => gc.EnterCar()).gameObject;
    }

    // The sniper offer, two Health targets (one for a headshot, one 14 degrees to the right) and the
    // effects, with buttons for the HUD calls the game's other scripts make.
    static void Level5()
    {
        LevelHandler lh = NewLevel(5, "Long Shot", "Two targets wait downrange. Take the sniper offer and try the effects.", 2,
            Task(Task_Type.AllKill, "Down both targets", 2, 200),
            Task(Task_Type.Headshot, "One headshot", 1, 100));
        GameObject lv = lh.gameObject;
        Target(lv, "Target1", X, 12, 1.3f);
        Target(lv, "Target2", X + 3, 12, 1.8f);
        Make.Button("SniperButton", lv, () => gc.SniperPopup());

        O("Sign", lv, 4, 2, 10).AddComponent<Billboard>();
        RFX4_RotateAround fan = O("Fan", lv, -4, 3, 10).AddComponent<RFX4_RotateAround>();
        fan.RotateVector = new Vector3(0, 90, 0);
        fan.LifeTime = 0;
        O("Windmill", lv, -6, 3, 14).AddComponent<Rotator>().rotate = new Vector3(0, 0, 45);
        foreach (Light light in new[] { O("StreetLight1", lv, 3, 4, 6).AddComponent<Light>(), O("StreetLight2", lv, 3, 4, 150).AddComponent<Light>() })
        {
            light.gameObject.layer = LayerMask.NameToLayer("StreetLight");
        }
        GameObject props = O("Props", lv, -4, 0, 20);
        O("Crate", props, -4, 0.5f, 20).AddComponent<Renderer>();
        O("Barrel", props, -3, 0.5f, 20, false).AddComponent<Renderer>();
        props.AddComponent<VisibilityCamera>();
        GameObject table = O("Turntable", lv, 4, 1, 4);
        DragHandler drag = table.AddComponent<DragHandler>();
        drag.rotateObject = O("Statue", table, 4, 1.5f, 4);
        drag.speed = 5;
        GameObject drum = O("OilDrum", lv, 3.7f, 0.7f, 8);
        Box(drum, 0.6f, 1.4f, 0.6f, 0);
        drum.AddComponent<Rigidbody>();

        GameObject panel = O("EffectsPanel", lv);
        Sprite icon = Make.Sprite("SniperIcon");
        Make.Button("FadeButton", panel, screenFader.Fade);
        Make.Button("SkyButton", panel, () => gc.ChangeSky());
        Make.Button("KnifeButtonsButton", panel, () => ui.showKnifeButtons());
        Make.Button("WeaponIconButton", panel, () => ui.ChangeWeaponIcon(icon));
        Make.Button("ShowGenericButton", panel, () => ui.ShowButton(icon, true));
        Make.Button("CoverSidesButton", panel, () => ui.SetCoverButton(true));
        Make.Button("ThirstButton", panel, () => ui.ThirstAlert(true));
        Make.Button("HungerButton", panel, () => ui.HungerAlert(true));
        Make.Button("AlertsOverButton", panel, () => { ui.ThirstAlert(false); ui.HungerAlert(false); });
    }

    static CoverInfo Cover(GameObject parent, string name, float x, float z, EnterType enter)
    {
        GameObject go = O(name, parent, x, 1, z);
        go.layer = CoverLayer;
        Box(go, 1, 2, 0.4f, 0);
        go.AddComponent<SurfaceType>().TypeOfSurface = Surface.brick;
        CoverPoint point = go.AddComponent<CoverPoint>();
        point.mainCover = new CoverPoint.Cover();
        point.leftCover = new CoverPoint.Cover();
        point.rightCover = new CoverPoint.Cover();
        CoverInfo info = go.AddComponent<CoverInfo>();
        info.Name = name;
        info.takeCoverDistance = 0.2f;
        info.targetPoint = O(name + "Spot", go, x, 0, z - 0.9f).transform;
        info.indicationEffect = O(name + "Indicator", go, x, 2.3f, z, false);
        info.selectedEffect = O(name + "Selected", go, x, 2.6f, z, false);
        info.enterType = enter;
        info.exitType = ExitType.Normal;
        info.moveBehavior = MoveBehavior.Normal;
        info.ClimbHight = 0.5f;
        info.nextCoverPointEffects = new List<CoverInfo>();
        return info;
    }

    static Enemy_Controller Soldier(GameObject parent, string name, float z, bool crouch, EM move, float alertDistance)
    {
        GameObject s = O(name, parent);
        Enemy_Controller e = SoldierParts(s, crouch, move, alertDistance);
        s.transform.position = new Vector3(X, 0, z);
        return e;
    }

    // An Enemy_Controller soldier: body and head ("mixamorig:Head") hitboxes tagged Enemy, a crouching
    // one is 1.2 tall (the player's shots, 1.4 up, meet its head), a standing one 1.5.
    static Enemy_Controller SoldierParts(GameObject s, bool crouch, EM move, float alertDistance)
    {
        float h = crouch ? 1.2f : 1.5f;
        s.tag = "Enemy";
        Box(s, 0.6f, h, 0.6f, h / 2);
        s.AddComponent<EnemyDemageManager>();
        s.AddComponent<NavMeshAgent>();
        s.AddComponent<Animator>();
        GameObject head = O("mixamorig:Head", s, 0, h + 0.175f, 0);
        head.tag = "Enemy";
        Box(head, 0.35f, 0.35f, 0.35f, 0);
        head.AddComponent<EnemyDemageManager>();
        Enemy_Controller e = s.AddComponent<Enemy_Controller>();
        e.EM = move;
        e.E_TB = crouch ? Enemy_Controller.Enemy_AttackBehaviour.Sit : Enemy_Controller.Enemy_AttackBehaviour.StandIdle;
        e.Enemy_Anim = s.GetComponent<Animator>();     // read by Hit, which can come before Start (a falling paratrooper)
        e.Enemy_Nav = s.GetComponent<NavMeshAgent>();
        EnemyParts(e, s, h);
        Set(e, "AlertDistance", alertDistance);
        return e;
    }

    // What every Enemy_Controller reads: weapon models, muzzle flashes, bullet, health bar, eyes.
    static void EnemyParts(Enemy_Controller e, GameObject s, float h)
    {
        e.Rifle = O("Rifle", s, 0.2f, h - 0.3f, 0.3f);
        e.Pistol = O("Pistol", s, 0.2f, h - 0.3f, 0.3f);
        e.Rifle_Boss = O("BossRifle", s, 0.2f, h - 0.3f, 0.3f);
        e.R_Flash = O("RifleFlash", s, 0, h - 0.2f, 0.5f, false);
        e.P_Flash = O("PistolFlash", s, 0, h - 0.2f, 0.5f, false);
        e.R_Flash_Boss = O("BossFlash", s, 0, h - 0.2f, 0.5f, false);
        e.Bullet = bulletPrefab;
        e.Movement_Points = new GameObject[0];
        e.Sound = new AudioClip[0];
        Set(e, "nextCoverPoint", new Transform[0]);
        Set(e, "coverDelayTime", 2f);
        Set(e, "damageMultiplier", 5f);
        Set(e, "walkSpeed", 1.5f);
        Set(e, "runSpeed", 4f);
        enemyCanvas = O("HealthCanvas", s, 0, h + 0.6f, 0);
        Set(e, "healthSprite", Make.Image("HealthBar", enemyCanvas));
        Set(e, "rayPoint", O("Eyes", s, 0, 1.4f, 0.5f).transform);
    }

    // A shooter AI (TDKAI_Brain): body capsule and Health, a model child that turns and holds the
    // gun, eyes (AISight) and a head hitbox.
    static TDKAI_Brain Shooter(GameObject s)
    {
        s.AddComponent<NavMeshAgent>();
        CapsuleCollider body = s.AddComponent<CapsuleCollider>();
        body.center = new Vector3(0, 0.9f, 0);
        body.radius = 0.3f;
        body.height = 1.8f;
        Health health = Health(s, 100, O("DamageShower", s, 0, 0, 0, false));
        s.AddComponent<Hitmark>().HealthScript = health;
        s.AddComponent<bl_MiniMapItem>();
        GameObject model = O("Model", s);
        model.AddComponent<Animator>();
        Transform hand = O("RightHand", model, 0.2f, 1.3f, 0.4f).transform;    // shots pass 0.2 right of the aim: inside a 0.3 body
        GameObject gun = O("AIRifle", s, 0.3f, 1.3f, 0.4f);
        WeaponInfo info = gun.AddComponent<WeaponInfo>();
        info.bulletspawn = O("AIMuzzle", gun, 0.3f, 1.3f, 0.7f).transform;
        info.Damage = 10;
        info.fireRate = 0.5f;
        info.AmmoLeft = 60;
        info.gunShot = Make.Clip("AIRifleShot");
        info.EmptyShot = Make.Clip("EmptyClick");
        GameObject head = O("Head", s, 0, 1.95f, 0);
        head.tag = "Head";
        Box(head, 0.3f, 0.3f, 0.3f, 0);
        GetHeadShot headShot = head.AddComponent<GetHeadShot>();
        headShot.healthScript = health;
        headShot.headshotEffect = headshotPrefab;
        O("Sight", s, 0, 1.6f, 0).AddComponent<AISight>();

        TDKAI_Brain brain = s.AddComponent<TDKAI_Brain>();
        brain.health = health;
        brain.Player = model.transform;
        brain.Gun = gun.transform;
        brain.HandPosition = hand;
        brain.GunIsRifle = true;
        brain.MuzzleFlash = fx[0];
        brain.hitEffect = fx[1];
        brain.missEffect = fx[2];
        brain.BrickEffect = fx[3];
        brain.MetalEffect = fx[4];
        brain.woodEffect = fx[5];
        brain.waterEffect = fx[6];
        brain.glassEffect = fx[7];
        brain.dirtEffect = fx[8];
        brain.wanderRadius = 5;
        brain.wanderTimer = 4;
        TDKAI_Manager manager = s.AddComponent<TDKAI_Manager>();
        manager.TemporaryAI = true;
        manager.Tracker = O("Tracker", s);
        return brain;
    }

    // Heli_SkyDive (after EnemyParts): 0 rope, 1 parachute. Its ground ray starts in front of the
    // feet, facing down.
    static void Dive(Heli_SkyDive dive, GameObject s, int type)
    {
        Set(dive, "type", type);
        Set(dive, "ropeLine", O("Rope", s, 0, 0, 0, false).AddComponent<LineRenderer>());
        Set(dive, "ropeHandPoint", O("RopeHand", s, 0, 1.8f, 0).transform);
        Set(dive, "ropeJumpPoint", O("RopeTop", s, 0, 4, 0).transform);
        Set(dive, "fallingSpeed", type == 0 ? 4f : 3f);
        Transform ray = O("GroundRay", s, 0, 0.3f, 0.5f).transform;
        ray.rotation = Quaternion.Euler(90, 0, 0);
        Set(dive, "rayStartPoint", ray);
        Set(dive, "parachuteAnim", O("Parachute", s, 0, 2.5f, 0, false).AddComponent<Animator>());
        enemyCanvas.SetActive(false);       // shown on landing
        Set(dive, "CanvasObject", enemyCanvas);
    }

    // A Health target with a body Hitmark and a head tagged Head (GetHeadShot).
    static void Target(GameObject parent, string name, float x, float z, float height)
    {
        GameObject t = O(name, parent);
        Box(t, 0.6f, height, 0.6f, height / 2);
        t.AddComponent<Animator>();
        Health health = Health(t, 100, O(name + "Hurt", t, 0, 0, 0, false));
        t.AddComponent<Hitmark>().HealthScript = health;
        t.AddComponent<bl_MiniMapItem>();
        GameObject head = O(name + "Head", t, 0, height + 0.2f, 0);
        head.tag = "Head";
        Box(head, 0.35f, 0.4f, 0.35f, 0);
        GetHeadShot headShot = head.AddComponent<GetHeadShot>();
        headShot.healthScript = health;
        headShot.headshotEffect = headshotPrefab;
        t.transform.position = new Vector3(x, 0, z);
    }
}
