/*
 * Plays Game_Play missions through the shared host and checks world behaviour: civilians, the
 * helicopter drop, air raids and the anti-aircraft gun, the car, the sniper offer and effects,
 * then the rules these rest on. Tests either use a mission's own objects through Play(n) or build
 * objects in code. Objects built in code start inactive wherever their fields must be set before
 * they wake. Named and Shown go through Program.Find, which sees only active objects. Every timing
 * check counts frames of 1/60 s, so a bound like 3.9 s against 4.1 s places an event between the
 * two.
 */
using System.Collections.Generic;
using System.Linq;
using SelnoRel;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;
using Xunit;

public class WorldTests : GameTest
{
    static GameObject Named(string name)
    {
        Transform t = Program.Find<Transform>(name);
        // Returns null both when no object has the name and when the object is inactive.
        return t != null ? t.gameObject : null;
    }

    static List<T> All<T>() where T : Component
    {
        // Unity's FindObjectsOfType leaves out inactive objects, so only live components are
        // counted.
        return Object.FindObjectsOfType(typeof(T)).Cast<T>().ToList();
    }

    static bool ChildShown(GameObject go, string child)
    {
        // GetComponentsInChildren without includeInactive skips inactive children, so this checks
        // that the child is shown, not merely that it exists.
        return go.GetComponentsInChildren<Transform>().Any(t => t.name == child);
    }

    static GameObject Obj(string name, Vector3 at = default(Vector3))
    {
        GameObject go = new GameObject(name);
        go.transform.position = at;
        return go;
    }

    static GameObject Jet(string name, int health)
    {
        GameObject jet = Host.NewPrefab(name);
        // The 10 x 4 x 10 box gives shots something to hit; health sets how much damage the jet
        // takes before it goes down.
        jet.AddComponent<BoxCollider>().size = new Vector3(10, 4, 10);
        jet.AddComponent<AircraftController>().health = health;
        return jet;
    }

    [Fact]
    public void Civilians_WalkThePath_AndAKillFailsTheNoCivilianTask()
    {
        Play(1);
        List<CivilianAIManager> civs = All<CivilianAIManager>();
        Assert.Equal(2, civs.Count);
        Vector3 start = civs[0].transform.position;
        Run(1);
        // A walking civilian sets BehaviorType to 2. The later rule test gives 3 for RUN and 1 for
        // IDLE.
        Assert.Equal(2f, civs[0].GetComponent<Animator>().GetFloat("BehaviorType"));
        Assert.True(Vector3.Distance(start, civs[0].transform.position) > 1f);

        civs[0].GetComponent<Health>().Takedamage(100);
        Run(0.1f);
        // A civilian death does not count as an enemy kill, but it fails the DontKillCivilian
        // task.
        Assert.Equal(0, GameController.Instance.currentLevel.killedEnemies);
        Assert.True(GameController.Instance.currentLevel.AllTask.Single(t => t.Type == Task_Type.DontKillCivilian).IsFail);

        GameController.Instance.OnMissionComplete();
        Run(2.5f);
        // The result row is found by its parent and message, so any other task row is left out.
        SetupTaskUI row = All<SetupTaskUI>().Single(r => r.transform.parent.name == "ResultTasks" && r.msgLbl.text == "Don't kill civilians");
        Assert.True(row.crossIcon.gameObject.activeSelf);
        Assert.False(row.tickIcon.gameObject.activeSelf);
    }

    [Fact]
    public void HelicopterDrop_LandsSoldiersOneByOne_AndLeaves()
    {
        Play(2);
        GameObject heli = Named("Helicopter");
        // By 16 s exactly one Heli_SkyDive is running and the helicopter hovers between 7.5 and 9
        // high.
        Run(16);
        Assert.Single(All<Heli_SkyDive>());
        Assert.InRange(heli.transform.position.y, 7.5f, 9f);
        Run(24);
        // By 40 s the helicopter is gone. Each of the two soldiers is unparented, on the ground,
        // and has its controller and NavMeshAgent on.
        Assert.False(heli.activeSelf);
        List<Enemy_Controller> squad = All<Enemy_Controller>().Where(e => e.name.StartsWith("HeliSoldier")).ToList();
        Assert.Equal(2, squad.Count);
        foreach (Enemy_Controller e in squad)
        {
            Assert.True(e.enabled);
            Assert.True(e.GetComponent<NavMeshAgent>().enabled);
            Assert.Null(e.transform.parent);
            Assert.True(e.transform.position.y < 0.5f);
        }
    }

    // Turned to face +x, with its start point 30 ahead that way, it flies nose first along +x.
    [Fact]
    public void HelicopterDrop_FliesAlongItsHeading()
    {
        Play(2);
        Transform heli = Named("Helicopter").transform;
        heli.rotation = Quaternion.Euler(0, 90, 0);
        Vector3 from = heli.position;
        Named("HeliStart").transform.position = from + new Vector3(30, 0, 0);
        Run(1f);
        // About 25 units along x in the first second. z stays the same to one decimal, so the
        // flight follows the heading and does not drift sideways.
        Assert.InRange(heli.position.x - from.x, 24f, 26f);
        Assert.Equal(from.z, heli.position.z, 1);
    }

    [Fact]
    public void AirRaid_TheMannedAntiAircraftGunShootsTheBombersDown()
    {
        Play(3);
        Run(1);
        Assert.True(Shown("AirRaidAlert"));
        Click("AntiAirCraftButton");
        Assert.False(Shown("PlayerHud"));
        // Manning the gun swaps the player HUD for the anti-aircraft camera.
        Assert.True(Shown("AntiAirCamera"));
        // Two kills call the boss, which starts while the gun is manned: it walks up and shoots.
        Named("Wave1Soldier1").GetComponent<EnemyDemageManager>().ApplyDamage(500);
        Named("Wave1Soldier2").GetComponent<EnemyDemageManager>().ApplyDamage(500);
        // The virtual Fire1 button stays down for all 37 seconds, until SetButtonUp releases it.
        CrossPlatformInputManager.SetButtonDown("Fire1");
        Run(37);
        CrossPlatformInputManager.SetButtonUp("Fire1");
        Assert.True(Named("Boss").GetComponent<Animator>().GetBool("Shoot_Boss"));
        // When every bomber is down, the alert and the man-the-gun button are gone too.
        Assert.Empty(All<AircraftController>());
        Assert.False(Shown("AirRaidAlert"));
        Assert.False(Shown("AntiAirCraftButton"));
        Click("ExitAntiAirButton");
        Assert.True(Shown("PlayerHud"));
        Assert.False(Shown("AntiAirCamera"));
    }

    [Fact]
    public void AirRaid_WithoutAnAircraftControllerLooksForOneAgainEveryFiveSeconds()
    {
        Play(1);
        LevelHandler lh = GameController.Instance.currentLevel;
        lh.isAirCraftRaid = true;
        // Disabling and enabling again makes the level handler rerun its enable step, so it sees
        // isAirCraftRaid.
        lh.enabled = false;
        lh.enabled = true;
        Run(1);
        // The AircraftCR appears 1 s after the enable, so the first search found none.
        AircraftCR air = Obj("Air").AddComponent<AircraftCR>();
        air.aircraftPrefab = Jet("Jet", 100);
        air.runStart = Obj("RunStart", new Vector3(0, 30, 300)).transform;
        air.runEnd = Obj("RunEnd", new Vector3(0, 30, -300)).transform;
        Run(3.9f);
        Assert.Empty(All<AircraftController>());
        Run(0.2f);
        // Nothing at 4.9 s and one aircraft at 5.1 s: the retry comes 5 s after the enable.
        Assert.Single(All<AircraftController>());
        Assert.True(Shown("AirRaidAlert"));
    }

    [Fact]
    public void Car_EnterAndExit_SwapTheHudsWithAFade_AndParkThePlayer()
    {
        Play(4);
        Click("DriveCarButton");
        // The click hides the player HUD and the drive button at once.
        Assert.False(Shown("PlayerHud"));
        Assert.False(Shown("DriveCarButton"));
        Run(1.5f);
        Image fade = Named("FadeImage").GetComponent<Image>();
        // The fade is fully black at 1.5 s. CarHud appears and the player sits on CarSeat by 2.1
        // s, and the screen is clear by 3.6 s.
        Assert.Equal(1f, fade.color.a);
        Run(0.6f);
        Assert.True(Shown("CarHud"));
        Assert.True(Vector3.Distance(Named("CarSeat").transform.position, GameObject.FindWithTag("Player").transform.position) < 0.01f);
        Run(1.5f);
        Assert.Equal(0f, fade.color.a);

        Click("ExitCarButton");
        Assert.False(Shown("CarHud"));
        Run(1.5f);
        Assert.Equal(1f, fade.color.a);
        Run(0.6f);
        Assert.True(Shown("PlayerHud"));
        Assert.Equal(GameController.Instance.cam, Camera.main);
        // On foot again, Camera.main is the game's own camera with a far clip plane above 1.
        Assert.True(GameController.Instance.cam.farClipPlane > 1f);
        Run(1.5f);
        Assert.Equal(0f, fade.color.a);
    }

    [Fact]
    public void SniperOffer_ACompletedVideoBringsBackTheGunButtons()
    {
        Play(5);
        Click("KnifeButtonsButton");
        // Knife mode hides the weapon switch button.
        Assert.False(Shown("SwitchWeaponButton"));
        Click("SniperButton");
        Assert.Equal("Take Sniper", Named("PopUpTitle").GetComponent<Text>().text);
        // In this world the Yes path finishes the rewarded video within the click, as the checks
        // right after show.
        Click("PopUpYesButton");
        Assert.False(Shown("PopUp"));
        Assert.True(Shown("SwitchWeaponButton"));
        Assert.True(Shown("GrenadeButton"));
        // The gun buttons are back and the fire button shows the Fire sprite again.
        Assert.Equal("Fire", Named("FireButton").GetComponent<Image>().sprite.name);
    }

    [Fact]
    public void Effects_FadeRisingTextSlowMotionAndProps()
    {
        Play(5);
        Image fader = Named("ScreenFader").GetComponent<Image>();
        Click("FadeButton");
        Run(1.6f);
        Assert.True(fader.color.a > 0.9f);
        Run(2.5f);
        // The fader is above 0.9 alpha at 1.6 s and below 0.05 by 4.1 s.
        Assert.True(fader.color.a < 0.05f);

        Named("Target1Head").GetComponent<GetHeadShot>().OnHeadShot();
        Assert.True(Shown("HeadshotText"));
        Run(0.1f);
        // The headshot drops timeScale to 0.2 within 0.1 s. It is back to 1 by 0.4 s, and the
        // effect object is destroyed by 0.7 s.
        Assert.Equal(0.2f, Time.timeScale);
        Run(0.3f);
        Assert.Equal(1f, Time.timeScale);
        Run(0.3f);
        Assert.Empty(All<HeadShotEffect>());

        Vector3 toCam = Camera.main.transform.position - Named("Sign").transform.position;
        // A dot above 0.99 means the sign faces the camera almost exactly.
        Assert.True(Vector3.Dot(Named("Sign").transform.forward, toCam.normalized) > 0.99f);
        Assert.True(Named("StreetLight1").GetComponent<Light>().enabled);
        Assert.False(Named("StreetLight2").GetComponent<Light>().enabled);
        float fan = Named("Fan").transform.eulerAngles.y;
        Run(0.5f);
        // 45 degrees in 0.5 s is 90 degrees a second. Mathf.Repeat keeps the difference right when
        // the angle wraps past 360.
        Assert.Equal(45f, Mathf.Repeat(Named("Fan").transform.eulerAngles.y - fan, 360f), 0);
        Program.Look(new Vector2(120, 0), "Turntable");
        // A 120-unit drag on the turntable turns the statue the negative way, so its local y wraps
        // to above 300.
        Assert.True(Named("Statue").transform.localEulerAngles.y > 300f);

        // The crate ahead goes off while the camera looks 100 degrees away, and on again once it looks back.
        Renderer crate = Named("Crate").GetComponent<Renderer>();
        // With no target name, Look turns the camera itself.
        Program.Look(new Vector2(400, 0), null);
        Run(1f);
        Assert.False(crate.enabled);
        Program.Look(new Vector2(-400, 0), null);
        Run(1f);
        Assert.True(crate.enabled);
    }

    // ---- the rules they rest on ----

    [Fact]
    public void Civilian_StateSetsPaceAndBlend_AndADeadOneStopsAndGoes()
    {
        Play(1);
        CivilianAIManager civ = Find<CivilianAIManager>();
        NavMeshAgent agent = civ.GetComponent<NavMeshAgent>();
        Animator anim = civ.GetComponent<Animator>();
        civ.currentState = CivilianState.RUN;
        Run(0.1f);
        // RUN gives speed 4.5 and blend 3; IDLE stops the agent at speed 0 with blend 1.
        Assert.Equal((4.5f, 3f), (agent.speed, anim.GetFloat("BehaviorType")));
        civ.currentState = CivilianState.IDLE;
        Run(0.1f);
        Assert.Equal((0f, 1f), (agent.speed, anim.GetFloat("BehaviorType")));

        civ.currentState = CivilianState.WALK;
        civ.OnDeath_Called();
        Run(0.1f);
        // Death stops the agent even though the state was WALK.
        Assert.True(agent.isStopped);
        Assert.Equal(0f, agent.speed);
        Run(4);
        // 4 s later only one of the two civilians is left, so the dead one is removed.
        Assert.Single(All<CivilianAIManager>());
    }

    [Fact]
    public void Paratroopers_TheAircraftDropsTheFirstWave_UnderChutes_ThatTakeOverOnTheGround()
    {
        Play(3);
        WavesManager waves = Find<WavesManager>();
        Run(1.5f);
        // By 1.5 s the aircraft has dropped the full first wave, wavesEnemy[0] soldiers.
        Assert.Equal(waves.wavesEnemy[0], waves.enemies.Count);
        foreach (GameObject p in waves.enemies)
        {
            Assert.True(ChildShown(p, "Parachute"));
            Assert.False(ChildShown(p, "HealthCanvas"));
            // While a soldier hangs under its chute, its health canvas is hidden and its
            // controller is off.
            Assert.False(p.GetComponent<Enemy_Controller>().enabled);
        }
        Run(9);
        foreach (GameObject p in waves.enemies)
        {
            Assert.False(ChildShown(p, "Parachute"));
            Assert.True(ChildShown(p, "HealthCanvas"));
            Assert.True(p.GetComponent<Enemy_Controller>().enabled);
            // By 10.5 s each soldier has landed, dropped its chute and taken control.
            Assert.True(p.transform.position.y < 0.2f);
        }
    }

    [Fact]
    public void Waves_TheNextWaveComesOnlyWhenEveryEarlierEnemyIsDead()
    {
        Play(1);
        GameObject airGo = Obj("Air");
        airGo.SetActive(false);
        AircraftCR air = airGo.AddComponent<AircraftCR>();
        air.aircraftPrefab = Jet("Jet", 100);
        air.runStart = Obj("RunStart", new Vector3(0, 30, 300)).transform;
        air.runEnd = Obj("RunEnd", new Vector3(0, 30, -300)).transform;
        air.enemyPrefab = Host.NewPrefab("Para");
        air.dropPoint = Obj("Drop", new Vector3(0, 20, 20)).transform;
        GameObject wavesGo = Obj("Waves");
        wavesGo.SetActive(false);
        WavesManager waves = wavesGo.AddComponent<WavesManager>();
        waves.enemyPrefab = Host.NewPrefab("Grunt");
        waves.spwanPoint = Obj("Spawn", new Vector3(0, 0, 30)).transform;
        waves.enemies = new List<GameObject>();
        waves.wavesEnemy = new List<int> { 3, 2 };
        waves.wavesPoints = new List<WavesPoint>();
        air.wavesManager = waves;
        airGo.SetActive(true);
        // Both objects were inactive while their fields were filled. The air object is enabled
        // first, so its wavesManager is set before the waves start.
        wavesGo.SetActive(true);

        Run(0.5f);
        // One paratrooper at 0.5 s and three at 2.7 s: the drop releases them one at a time, up to
        // the wave's 3.
        Assert.Equal(1, Count("Para(Clone)"));
        Run(2.2f);
        Assert.Equal(3, Count("Para(Clone)"));
        Assert.Equal(3, waves.enemies.Count);

        // A soldier of the level dies outside the waves, one of the waves' own (Enemy_Controller.Death).
        Named("Soldier2").GetComponent<Enemy_Controller>().Hit(1000);
        // Soldier2 is not in the enemies list, so its death leaves the count at 0. Once Soldier1
        // is added, its death counts.
        Assert.Equal(0, waves.totalKilledEnemy);
        waves.enemies.Add(Named("Soldier1"));
        Named("Soldier1").GetComponent<Enemy_Controller>().Hit(1000);
        Assert.Equal(1, waves.totalKilledEnemy);
        waves.OnEnemyDead();
        Run(3);
        // Kill 2 of 3 spawns nothing.
        Assert.Equal(0, Count("Grunt(Clone)"));
        waves.OnEnemyDead();
        Run(0.5f);
        // Kill 3 ends the first wave. The second wave's 2 grunts then arrive one at a time, at 0.5
        // s and by 1.7 s.
        Assert.Equal(1, Count("Grunt(Clone)"));
        Assert.Empty(All<AircraftController>());
        Run(1.2f);
        Assert.Equal(2, Count("Grunt(Clone)"));
        Run(0.5f);
        Assert.Single(All<AircraftController>());
        // After the last grunt of the final wave, an aircraft raid starts with its alert.
        Assert.True(Shown("AirRaidAlert"));
    }

    [Fact]
    public void Reinforcements_ComeOnExactlyTheNthKill_AfterTheDelay_AndGroupsFollowKills()
    {
        Play(1);
        LevelHandler lh = GameController.Instance.currentLevel;
        AudioSource music = SoundController.Instance.musicSource;
        GameObject last = Obj("Last");
        last.SetActive(false);
        GameObject second = Obj("Second");
        second.SetActive(false);
        lh.LastAttackingEnemeies = last;
        lh.totalKilledEnemiesToReinforcement = 2;
        lh.timeDelayToAlert = 3;
        lh.EnemyWaves = new[] { Obj("First"), second };
        // The reinforcement threshold is 2 kills after a 3 s alert; group switching follows the
        // WavesIndex entries 1 and 5.
        lh.WavesIndex = new[] { 1, 5 };

        lh.UpdateEnemyKillCount(false);
        Assert.False(lh.isAttackingEnemies);
        Assert.False(second.activeSelf);
        Run(1.1f);
        // The first kill turns on the second group about a second later, not at once.
        Assert.True(second.activeSelf);

        lh.UpdateEnemyKillCount(false);
        Assert.True(lh.isAttackingEnemies);
        Assert.True(music.isPlaying);
        // The second kill reaches the threshold, so the attack flag and the siren start at once.
        Assert.Equal("Siren", music.clip.name);
        Run(2.8f);
        Assert.False(last.activeSelf);
        Run(0.3f);
        // The last group appears between 2.8 s and 3.1 s, and the siren stops with it.
        Assert.True(last.activeSelf);
        Assert.False(music.isPlaying);

        lh.UpdateEnemyKillCount(false);
        // The third kill clears the flag, so only the exact Nth kill sets it.
        Assert.False(lh.isAttackingEnemies);
    }

    [Fact]
    public void Aircraft_TheAlertGoesWithTheLastOne_ShotDownOrAtTheEndOfItsRun()
    {
        Play(1);
        GameObject pass = Object.Instantiate(Jet("Pass", 100));
        pass.GetComponent<AircraftController>().destination = Obj("End", new Vector3(0, 0, 60)).transform;
        RFPSUIController.SharedInstance.ActivateAirCraftAlert();
        // The hit jet is shot down at once, but the alert stays while the passing jet still flies.
        Object.Instantiate(Jet("Hit", 100)).GetComponent<AircraftController>().ApplyDamage(100);
        Run(1.5f);
        Assert.Equal(45f, pass.transform.position.z, 0);
        Assert.True(Shown("AirRaidAlert"));
        Run(0.6f);
        Assert.True(pass == null);
        // The passing jet is destroyed at the end of its run, which removes the alert.
        Assert.False(Shown("AirRaidAlert"));
    }

    [Fact]
    public void AntiAircraftGun_ShootsOnlyWhileManned_AtItsFireRate()
    {
        Play(3);
        Transform cam = GameController.Instance.antiAirCraftController.mainCamera.transform;
        GameObject target = Object.Instantiate(Jet("Target", 1000));
        target.transform.position = cam.position + cam.forward * 50;
        AircraftController jet = target.GetComponent<AircraftController>();

        CrossPlatformInputManager.SetButtonDown("Fire1");
        Run(1);
        // Holding fire before manning the gun does no damage.
        Assert.Equal(1000, jet.health);
        Click("AntiAirCraftButton");
        Assert.False(GameController.Instance.mainController.activeSelf);
        Run(1);
        // One manned second does 120 to 160 damage, which is 6 to 8 hits of 20.
        Assert.InRange(jet.health, 1000 - 8 * 20, 1000 - 6 * 20);
        Click("ExitAntiAirButton");
        int left = jet.health;
        Run(1);
        CrossPlatformInputManager.SetButtonUp("Fire1");
        // After leaving the gun, the still-held button does no more damage.
        Assert.Equal(left, jet.health);
        Assert.True(GameController.Instance.mainController.activeSelf);
        Assert.False(Shown("AntiAirHud"));
    }

    [Fact]
    public void SniperOffer_NoThanksClosesThePopup_AndLeavesNoHandlerBehind()
    {
        Play(5);
        Click("SniperButton");
        Assert.Equal("No Thanks", Named("NoLabel").GetComponent<Text>().text);
        Click("PopUpNoButton");
        Assert.False(Shown("PopUp"));
        Click("SniperButton");
        Click("PopUpYesButton");
        // Only one Sniper video event: No Thanks left no handler that would fire a second time.
        Assert.Single(AdsManager.Instance.hostEvents, e => e.StartsWith("RewardedVideo Sniper"));
    }

    [Fact]
    public void ObjectPool_ReusesReturnedObjects_AndDestroysOnesFromAnotherPool()
    {
        ObjectPooling a = Obj("PoolA").AddComponent<ObjectPooling>();
        ObjectPooling b = Obj("PoolB").AddComponent<ObjectPooling>();
        a.targetPrefab = b.targetPrefab = Host.NewPrefab("Row");
        GameObject first = a.GetPooledObject();
        GameObject other = a.GetPooledObject();
        // An empty pool makes a new object on every call.
        Assert.NotSame(first, other);
        a.ReturnPooledObject(first);
        Assert.False(first.activeSelf);
        Assert.Same(a.transform, first.transform.parent);
        Assert.Same(first, a.GetPooledObject());
        // A returned object is deactivated and parked under its pool, then handed back first and
        // unparented.
        Assert.Null(first.transform.parent);

        b.ReturnPooledObject(other);
        Run(0.1f);
        // An object returned to a pool that did not make it is destroyed by the next frame.
        // Unity's == then reports it as null, and b builds a new one.
        Assert.True(other == null);
        Assert.NotSame(other, b.GetPooledObject());
    }

    [Fact]
    public void TimedSpin_StopsAfterItsLifeTime_AndRestartsFromItsPoseWhenReenabled()
    {
        GameObject go = Obj("Spinner");
        RFX4_RotateAround spin = go.AddComponent<RFX4_RotateAround>();
        spin.RotateVector = new Vector3(0, 90, 0);
        spin.LifeTime = 1;
        Run(2);
        // At 90 degrees a second with a life of 1 s, the spin stops near 90 even after 2 s.
        Assert.InRange(go.transform.eulerAngles.y, 89f, 92f);
        go.SetActive(false);
        go.SetActive(true);
        // Re-enabling resets the pose to 0 and restarts the life, so half a second later it reads
        // 45.
        Assert.Equal(0f, go.transform.eulerAngles.y, 0);
        Run(0.5f);
        Assert.Equal(45f, go.transform.eulerAngles.y, 0);
    }

    [Fact]
    public void RisingHudText_StartsAgainFromTheBottomWhenShownAgain()
    {
        GameObject go = Obj("Hud");
        go.AddComponent<Text>();
        go.AddComponent<HUDTextEffectController>();
        Run(0.3f);
        float y = go.transform.localPosition.y;
        // After 0.3 s the text has risen to between 60 and 139 and started to fade.
        Assert.InRange(y, 60f, 139f);
        Assert.True(go.GetComponent<Text>().color.a < 1f);
        go.SetActive(false);
        go.SetActive(true);
        // Re-enabling puts it back near the bottom, 50 to 53, at almost full alpha.
        Assert.InRange(go.transform.localPosition.y, 50f, 53f);
        Assert.True(go.GetComponent<Text>().color.a > 0.97f);
    }
}
