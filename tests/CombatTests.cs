/*
 * Drives combat scenes end to end through the inputs a player would use and then checks positions,
 * animator parameters, health, ammo and task progress. Inputs include virtual stick axes and
 * buttons on CrossPlatformInputManager and clicks on named UI buttons. Run or Program.Frame
 * advances the game between steps. Each test starts from Play or Load with a level number: level 1
 * has the soldiers, covers and a civilian, level 4 the parkour wall, ladder, car and gunman, level
 * 5 the targets, oil drum and camera pivot, and level 3 the boss group. Axes keep their value once
 * set, so tests zero them before the next step.
 */
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;
using Xunit;

public class CombatTests : GameTest
{
    /// <summary>
    /// Looks up a component by its object's name through Program.Find; the despawn tests expect
    /// this to return null once the object has been removed.
    /// </summary>
    static T Get<T>(string name) where T : Component
    {
        return Program.Find<T>(name);
    }

    /// <summary>
    /// The button is set down before Run and released after it, so the game sees it held for every
    /// frame of that span; a long hold such as one second of Fire1 fires repeatedly, which the
    /// shooting tests count.
    /// </summary>
    static void Press(string button, float seconds)
    {
        CrossPlatformInputManager.SetButtonDown(button);
        Run(seconds);
        CrossPlatformInputManager.SetButtonUp(button);
    }

    /// <summary>
    /// Returns the first task of the given type from the running level's task list, so the
    /// assertions read live progress and fail flags.
    /// </summary>
    static TaskMeta Task(Task_Type type)
    {
        return GameController.Instance.currentLevel.AllTask.Find(t => t.Type == type);
    }

    /// <summary>
    /// Moves the player to floor height at (x, z), taps Fire1 for 0.1 s, then lets another 0.1 s
    /// pass so the hit, its damage and its effects settle before the caller checks them.
    /// </summary>
    static void Shoot(GameObject p, float x, float z)
    {
        p.transform.position = new Vector3(x, 0, z);
        Press("Fire1", 0.1f);
        Run(0.1f);
    }

    /// <summary>
    /// Builds a lone Health target with an Animator outside any level's actors and sets its
    /// starting health. Its DamageShower member is filled through GameScene.Set so that a hit has a
    /// screen object to show and later hide.
    /// </summary>
    static Health Dummy(float hp, GameObject damageShower)
    {
        GameObject go = new GameObject("Dummy");
        go.AddComponent<Animator>();
        Health health = go.AddComponent<Health>();
        health.health = hp;
        GameScene.Set(health, "DamageShower", damageShower);
        return health;
    }

    // Player control.
    [Fact]
    public void PlayerControl_StickAndButtonsDriveTheAnimator()
    {
        // Level 5 starts the player at x 0.7, so a half stick on Horizontal for 0.5 s should carry
        // it to about x 1.1 while z stays at 0.
        GameObject p = Play(5).mainController;
        Animator anim = p.GetComponent<Animator>();
        CrossPlatformInputManager.SetAxis("Horizontal", 0.5f);
        Run(0.5f);
        CrossPlatformInputManager.SetAxis("Horizontal", 0f);
        Assert.InRange(p.transform.position.x, 0.9f, 1.3f);     // moved sideways from x 0.7, not forward
        Assert.Equal(0f, p.transform.position.z, 2);
        CrossPlatformInputManager.SetAxis("Vertical", 0.5f);
        Run(1f);
        // Half stick forward reads as SPD just under 0.5, which is walking; the player covers
        // between 0.6 and 1.1 in z during that second.
        Assert.InRange(anim.GetFloat("SPD"), 0.45f, 0.5f);
        Assert.InRange(p.transform.position.z, 0.6f, 1.1f);

        // Toggling run while the stick stays at half lifts SPD to nearly 1 and sets ToggleRun.
        Press("ToggleMovement", 0.5f);
        Assert.True(p.GetComponent<AnimStates>().ToggleRun);
        Assert.InRange(anim.GetFloat("SPD"), 0.95f, 1f);

        // A 100-pixel horizontal look drag turns the rig to 25 degrees of yaw, and after a second
        // the body has turned to follow it to between 20 and 25.5.
        Program.Look(new Vector2(100, 0), null);
        Run(1f);
        Assert.Equal(25f, Get<CameraRig>("CameraRig").transform.eulerAngles.y, 1);
        Assert.InRange(p.transform.eulerAngles.y, 20f, 25.5f);

        // With the stick centred, a Fire1 tap sets the Aim bool, and a Jump tap sets the Roll
        // trigger without lifting the player off the ground.
        CrossPlatformInputManager.SetAxis("Vertical", 0f);
        Press("Fire1", 0.1f);
        Assert.True(anim.GetBool("Aim"));
        Press("Jump", 0.1f);
        Assert.True(anim.HostConsumeTrigger("Roll"));
        Assert.True(p.GetComponent<CharacterController>().isGrounded);
    }

    // Shooting; four 25-damage pistol shots kill Soldier1.
    [Fact]
    public void Shooting_FireKillsTheSoldierInLineAndCountsShots()
    {
        GameObject p = Play(1).mainController;
        WeaponInfo pistol = p.GetComponent<WeaponControl>().Pistol.GetComponent<WeaponInfo>();
        Enemy_Controller soldier = Get<Enemy_Controller>("Soldier1");
        // One second of Fire1 fires four pistol shots, so ammo drops by 4 to 96 and the MaxBullet
        // task counts 4. The four 25-damage hits (100 in all) drop Soldier1.
        Press("Fire1", 1f);
        // The extra 0.1 s lets the last hit's death handling set the tag and the killed counter
        // text before they are read.
        Run(0.1f);
        Assert.Equal(96, pistol.AmmoLeft);
        Assert.True(soldier.Dead);
        Assert.Equal("Dead", soldier.tag);
        Assert.Equal("killed : 1", Get<Text>("Killed").text);
        Assert.Equal(4, Task(Task_Type.MaxBullet).CurrentProgress);
    }

    // Cover.
    [Fact]
    public void Cover_NextCoverButtonWalksThePlayerIntoCover()
    {
        GameObject p = Play(1).mainController;
        CoverInfo c1 = Get<CoverInfo>("Cover1");
        // Cover1 is offered from the start spot, so its indicator is on, while the CoverButton is
        // still hidden.
        Assert.True(c1.indicationEffect.activeSelf);
        Assert.False(Shown("CoverButton"));
        // The NextCoverButton click starts the walk. After 1 s the CoverButton is up; by 3.5 s the
        // player is in cover, the button is hidden again and the NextCoverButton is back.
        Click("NextCoverButton");
        Run(1f);
        Assert.True(Shown("CoverButton"));
        Run(2.5f);
        Assert.False(Shown("CoverButton"));
        CoverSystemControl cover = p.GetComponent<CoverSystemControl>();
        Assert.True(cover.Cover);
        // From its spot (z 5.1) the slide into cover takes the player to the cover's face (z 5.8).
        Assert.Equal(5.8f, p.transform.position.z, 2);
        Assert.True(p.GetComponent<Animator>().GetBool("InCover"));
        // Taking Cover1 sets Cover2's isTakeCover flag, making it the next cover.
        Assert.True(Get<CoverInfo>("Cover2").isTakeCover);
        Assert.True(Shown("NextCoverButton"));

        // Pulling the stick fully back leaves cover within 0.2 s and sets the ExitCover trigger.
        CrossPlatformInputManager.SetAxis("Vertical", -1f);
        Run(0.2f);
        Assert.False(cover.Cover);
        Assert.True(p.GetComponent<Animator>().HostConsumeTrigger("ExitCover"));

        // On to Cover2, a Parkour obstacle 2 high: the climb button climbs onto it.
        CrossPlatformInputManager.SetAxis("Vertical", 0f);
        Click("NextCoverButton");
        // Six seconds lets the walk to Cover2 finish before Climb is held.
        Run(6f);
        Press("Climb", 1.5f);
        Assert.Equal(2f, p.transform.position.y, 1);
    }

    // From Cover1's own spot the walk ends at once, before MoveWait has added the root-motion mover.
    [Fact]
    public void Cover_NextCoverFromItsSpotLeavesNoAnimatorMove()
    {
        GameObject p = Play(1).mainController;
        // The player is placed on Cover1's targetPoint before the click, and a full second passes
        // so any later-added mover would have appeared.
        p.transform.position = Get<CoverInfo>("Cover1").targetPoint.position;
        Click("NextCoverButton");
        Run(1f);
        Assert.Null(p.GetComponent<AnimatorMove>());
    }

    // Parkour and ladder.
    [Fact]
    public void ParkourAndLadder_ClimbVaultsAndTheLadderIsClimbed()
    {
        GameObject p = Play(4).mainController;
        Animator anim = p.GetComponent<Animator>();
        // Climb is held for three frames and Vault is sampled in each with |=, so a Vault bool set
        // in any one of them is caught. Climb staying false shows this low wall is vaulted, not
        // climbed.
        CrossPlatformInputManager.SetButtonDown("Climb");
        bool vaulted = false;
        for (int i = 0; i < 3; i++)
        {
            Program.Frame();
            vaulted |= anim.GetBool("Vault");
        }
        CrossPlatformInputManager.SetButtonUp("Climb");
        Assert.True(vaulted);
        Assert.False(anim.GetBool("Climb"));
        Run(0.3f);
        Assert.True(p.transform.position.y > 0.8f);     // up over the wall (top 0.8, z 0.8 to 1.2)
        Run(0.9f);
        Assert.InRange(p.transform.position.z, 1.5f, 2.5f);     // down on its far side
        Assert.Equal(0f, p.transform.position.y, 2);

        // From x -1.8 the ladder is in reach. Interact snaps the player onto it at x -2.5, facing
        // 270 degrees, with the LadderStart trigger set.
        p.transform.position = new Vector3(-1.8f, 0, 0);
        Run(0.1f);
        Press("Interact", 0.1f);
        LadderControl ladder = p.GetComponent<LadderControl>();
        Assert.True(ladder.isClimbing);
        Assert.True(anim.HostConsumeTrigger("LadderStart"));
        Assert.Equal(-2.5f, p.transform.position.x, 3);
        Assert.Equal(270f, p.transform.eulerAngles.y, 1);

        // Holding up climbs until isClimbing clears, capped at 360 frames so a stuck climb fails
        // the assertion instead of looping forever. The exit leaves the player between heights 2
        // and 3 with LadderExit set.
        CrossPlatformInputManager.SetAxis("Vertical", 1f);
        for (int i = 0; i < 360 && ladder.isClimbing; i++)
        {
            Program.Frame();
        }
        Assert.False(ladder.isClimbing);
        Assert.True(anim.HostConsumeTrigger("LadderExit"));
        Assert.InRange(p.transform.position.y, 2f, 3f);
    }

    // Enemy soldiers.
    [Fact]
    public void EnemySoldier_AlertsAttacksHurtsThePlayerAndDies()
    {
        GameObject p = Play(1).mainController;
        Enemy_Controller soldier = Get<Enemy_Controller>("Soldier1");
        Health health = p.GetComponent<Health>();
        // A second at the start spot leaves Soldier1 unaware; moving to (0.7, 0, 5) alerts it
        // within 0.1 s.
        Run(1f);
        Assert.False(soldier.Enemy_Alert);
        p.transform.position = new Vector3(0.7f, 0, 5f);
        Run(0.1f);
        Assert.True(soldier.Enemy_Alert);
        Run(0.3f);
        // Calling Shoot_Rifle directly fires one round, which costs the player exactly 5 health
        // within 0.2 s and shows the damage screen.
        float before = health.health;
        soldier.Shoot_Rifle();
        Run(0.2f);
        Assert.Equal(before - 5f, health.health);
        Assert.True(Shown("DamageShower"));

        // 100 damage through the soldier's own EnemyDemageManager kills it and raises the level's
        // killed count to 1.
        soldier.GetComponent<EnemyDemageManager>().ApplyDamage(100);
        Run(0.1f);
        Assert.True(soldier.Dead);
        Assert.Equal(1, GameController.Instance.currentLevel.killedEnemies);
    }

    // Shooter AI (it stops DistanceToWaypoint short of its post; the gunman is removed 10 s after
    // death).
    [Fact]
    public void ShooterAI_SeesAimsFiresDiesAndDespawns()
    {
        GameObject p = Play(4).mainController;
        TDKAI_Brain brain = Get<TDKAI_Brain>("Gunman");
        WeaponInfo gun = brain.Gun.GetComponent<WeaponInfo>();
        // Zero spray on both axes sends the gunman's rounds straight, so the player is sure to be
        // hit during the 3 s run.
        gun.maxSprayX = gun.maxSprayY = 0f;
        // Within 3 s the gunman targets the player, has spent rounds from its 60, has hurt the
        // player and has stopped at z 14, short of its post.
        Run(3f);
        Assert.True(brain.hasTarget);
        Assert.Same(p.transform, brain.Target);
        Assert.True(brain.Player.GetComponent<Animator>().GetBool("Shoot"));
        Assert.True(gun.AmmoLeft < 60);
        Assert.True(p.GetComponent<Health>().health < 100f);
        Assert.Equal(14f, brain.transform.position.z, 0.1f);

        Health gunman = brain.GetComponent<Health>();
        // From (0.7, 0, 2) two seconds of Fire1 kill the gunman. Its capsule collider is turned
        // off and the killed count is 1.
        p.transform.position = new Vector3(0.7f, 0, 2f);
        Press("Fire1", 2f);
        Run(0.1f);
        Assert.False(gunman.alive);
        Assert.False(brain.GetComponent<CapsuleCollider>().enabled);
        Assert.Equal(1, GameController.Instance.currentLevel.killedEnemies);
        // 10.5 s passes the 10 s removal delay, so a name lookup then finds nothing.
        Run(10.5f);
        Assert.Null(Get<TDKAI_Brain>("Gunman"));
    }

    // bobbingAmount 0.2 times the scene's strengths (0.5 + 0.5) around midPoint.
    [Fact]
    public void CameraBob_SetsLocalYToMidPointPlusTheOffset()
    {
        Play(5);
        CameraHandler bob = Get<CameraHandler>("CameraPivot");
        // With midPoint 0.5 and a swing of 0.2 × (0.5 + 0.5) = 0.2, localPosition.y should range
        // over 0.3 to 0.7. lo starts at 1 and hi at 0 so the first sample replaces both; the
        // bounds allow about 0.01 of slack at each end.
        bob.midPoint = 0.5f;
        float lo = 1f, hi = 0f;
        for (int i = 0; i < 60; i++)
        {
            Program.Frame();
            lo = System.Math.Min(lo, bob.transform.localPosition.y);
            hi = System.Math.Max(hi, bob.transform.localPosition.y);
        }
        Assert.InRange(lo, 0.299f, 0.31f);
        Assert.InRange(hi, 0.69f, 0.701f);
    }

    // The fire kick takes the pivot effectDistance (2) from where it rested at the start, not from the rig.
    [Fact]
    public void CameraKick_NudgesThePivotFromItsRestingPlace()
    {
        Load(5, false);
        CameraHandler pivot = Get<CameraHandler>("CameraPivot");
        // Bobbing is turned off so the kick is the pivot's only motion.
        pivot.isBobbing = false;
        // The pivot is parked at (0, 0, -1) and one frame passes before ZoomFire, so that spot is
        // its resting place when the kick starts.
        Vector3 rest = new Vector3(0, 0, -1);
        pivot.transform.localPosition = rest;
        Program.Frame();
        Get<CamReposition>("CameraRig").ZoomFire();
        // far keeps the largest distance from the rest spot over 60 frames, which should reach the
        // effectDistance of 2.
        float far = 0f;
        for (int i = 0; i < 60; i++)
        {
            Program.Frame();
            far = System.Math.Max(far, Vector3.Distance(pivot.transform.localPosition, rest));
        }
        Assert.Equal(2f, far, 2);
    }

    /// <summary>
    /// Aiming pulls the camera's right offset to z -1.5 and drops the HUD canvas to y -20 at 0.9
    /// scale. Standing at (1.5, 0, 5.5) takes cover on its own, raising the canvas to y 20 and
    /// pushing the offset to z -2.5. Then a left stick in cover moves the camera to the left
    /// shoulder and clears RHS.
    /// </summary>
    [Fact]
    public void CameraAndCanvas_FollowTheAimAndCoverStances()
    {
        GameObject p = Play(1).mainController;
        CameraRig rig = Get<CameraRig>("CameraRig");
        RectTransform canvas = Get<RectTransform>("PlayerHud");
        Press("Fire1", 1f);
        Assert.Equal(-1.5f, rig.cameraSettings.camPositionOffsetRight.z, 1);
        Assert.Equal(-20f, canvas.localPosition.y, 0);
        Assert.Equal(0.9f, canvas.localScale.x, 2);

        p.transform.position = new Vector3(1.5f, 0, 5.5f);
        Run(1f);
        Assert.True(p.GetComponent<CoverSystemControl>().Cover);
        Assert.Equal(20f, canvas.localPosition.y, 0);
        Assert.Equal(-2.5f, rig.cameraSettings.camPositionOffsetRight.z, 1);
        CrossPlatformInputManager.SetAxis("Horizontal", -0.5f);
        Run(0.1f);
        Assert.Equal(CameraRig.Shoulder.Left, rig.shoulder);
        Assert.False(p.GetComponent<Animator>().GetBool("RHS"));
    }

    [Fact]
    public void Shooting_FireRateEmptyClickAndWeaponSwitch()
    {
        GameObject p = Play(1).mainController;
        WeaponControl weapons = p.GetComponent<WeaponControl>();
        WeaponInfo rifle = weapons.Rifle.GetComponent<WeaponInfo>();
        // After the switch the rifle is the current gun. One second of fire spends 8 or 9 of its
        // 200 rounds, and MaxBullet counts exactly those shots.
        Click("SwitchWeaponButton");
        Run(0.1f);
        Assert.Same(rifle.gameObject, weapons.CurrentGun);
        Press("Fire1", 1f);
        int shots = 200 - rifle.AmmoLeft;
        Assert.InRange(shots, 8, 9);
        Assert.Equal(shots, Task(Task_Type.MaxBullet).CurrentProgress);

        // With the clip emptied, clicks holds how many EmptyShot plays AudioSource.hostPlayed
        // already has. Half a second of Fire1 must add 4 or 5 more, while ammo stays 0 and the
        // task count does not move.
        rifle.AmmoLeft = 0;
        Run(0.5f);
        int clicks = AudioSource.hostPlayed.FindAll(c => c == rifle.EmptyShot).Count;
        Press("Fire1", 0.5f);
        Assert.Equal(0, rifle.AmmoLeft);
        Assert.InRange(AudioSource.hostPlayed.FindAll(c => c == rifle.EmptyShot).Count - clicks, 4, 5);
        Assert.Equal(shots, Task(Task_Type.MaxBullet).CurrentProgress);

        // Switching moves CurrentSlot from the rifle to 0, which is the pistol, and back to 1.
        // Melee then returns to slot 0 and sets the Melee bool.
        Run(0.1f);
        Click("SwitchWeaponButton");
        Run(0.1f);
        Assert.Equal(0, weapons.CurrentSlot);
        Assert.Same(weapons.Pistol.gameObject, weapons.CurrentGun);
        Click("SwitchWeaponButton");
        Run(0.1f);
        Assert.Equal(1, weapons.CurrentSlot);
        Press("Melee", 0.1f);
        Assert.Equal(0, weapons.CurrentSlot);
        Assert.True(p.GetComponent<Animator>().GetBool("Melee"));
    }

    [Fact]
    public void Shooting_HitsCiviliansCarsBodiesAndSurfaces()
    {
        GameObject p = Play(1).mainController;
        GameObject civilian = GameObject.FindWithTag("Civilian");
        // The civilian's agent is put at (0.7, 0, 3), in the line of fire from (0.7, 0, 0), so the
        // shot kills it and fails DontKillCivilian.
        civilian.GetComponent<UnityEngine.AI.NavMeshAgent>().nextPosition = new Vector3(0.7f, 0, 3);
        Shoot(p, 0.7f, 0);
        Assert.False(civilian.GetComponent<Health>().alive);
        Assert.True(Task(Task_Type.DontKillCivilian).IsFail);
        // From x 1.5 the shot strikes brick and leaves exactly one BrickEffect clone.
        Shoot(p, 1.5f, 0);
        Assert.Equal(1, Count("BrickEffect(Clone)"));

        // In level 4 one shot from (-3, 0, 2.5) leaves the car at 75 health. In level 5 a shot
        // from (3.7, 0, 2) knocks the oil drum past z 8.5.
        p = Play(4).mainController;
        Shoot(p, -3f, 2.5f);
        Assert.Equal(75f, Get<CarHealth>("Car").health);

        p = Play(5).mainController;
        Transform drum = Get<Transform>("OilDrum");
        Shoot(p, 3.7f, 2f);
        Assert.True(drum.position.z > 8.5f);
    }

    // Shots hurt the gunman with a PhotonView, from a player without one, then with one.
    [Fact]
    public void Shooting_HurtsAGunmanWithAPhotonView()
    {
        GameObject p = Play(4).mainController;
        Health gunman = Get<Health>("Gunman");
        gunman.gameObject.AddComponent<PhotonView>();
        p.transform.position = new Vector3(0.7f, 0, 2f);
        Press("Fire1", 0.3f);
        Assert.True(gunman.health < 100f);
        p.AddComponent<PhotonView>();
        // before is read after the first burst, so the second burst, with both sides now holding a
        // PhotonView, must lower health further.
        float before = gunman.health;
        Press("Fire1", 0.3f);
        Assert.True(gunman.health < before);
    }

    // Soldier1's body shots, then crouching Soldier2's head behind it; Target1's head.
    [Fact]
    public void Shooting_HeadHitsKillAsHeadshotsBodyHitsDoNot()
    {
        GameObject p = Play(1).mainController;
        Enemy_Controller s1 = Get<Enemy_Controller>("Soldier1");
        Enemy_Controller s2 = Get<Enemy_Controller>("Soldier2");
        // A 0.1 s tap lands too few body shots to kill Soldier1. The following second of fire
        // finishes it and then kills Soldier2 by the head, so the kill count is 2 and the headshot
        // count is 1.
        Press("Fire1", 0.1f);
        Run(0.1f);
        Assert.False(s1.Dead);
        Press("Fire1", 1f);
        Run(0.1f);
        Assert.True(s1.Dead);
        Assert.True(s2.Dead);
        Assert.Equal(2, GameController.Instance.currentLevel.killedEnemies);
        Assert.Equal(1, Task(Task_Type.Headshot).CurrentProgress);

        // Level 5 has its own task list, so the headshot on Target1 from (0.7, 0, 0) counts 1
        // there.
        p = Play(5).mainController;
        Shoot(p, 0.7f, 0);
        Assert.False(Get<Health>("Target1").alive);
        Assert.Equal(1, Task(Task_Type.Headshot).CurrentProgress);
    }

    [Fact]
    public void EnemyHealthBar_ShowsTheHealthLeftOfTheStartingHealth()
    {
        Play(1);
        Enemy_Controller s3 = Get<Enemy_Controller>("Soldier3");
        EnemyDemageManager body = s3.GetComponent<EnemyDemageManager>();
        // healthSprite is a non-public field, so reflection reads the bar Image from it.
        Image bar = (Image)typeof(Enemy_Controller).GetField("healthSprite", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(s3);
        // Each 10-damage hit lowers fillAmount by a tenth of the starting 100, so after hit i it
        // reads (100 - 10i) / 100; after the seventh, 0.3. Only the tenth hit, at 0, kills.
        for (int i = 1; i <= 10; i++)
        {
            body.ApplyDamage(10);
            Assert.Equal((100 - 10 * i) / 100f, bar.fillAmount, 4);
            Assert.Equal(i == 10, s3.Dead);
        }
        // An eleventh hit on the dead soldier leaves the killed count at 1.
        body.ApplyDamage(10);
        Assert.Equal(1, GameController.Instance.currentLevel.killedEnemies);
    }

    /// <summary>
    /// Each enemy shot method is invoked by name through reflection and must spawn one Bullet aimed
    /// at the player; a dot product above 0.9999 allows under about 0.8 degrees off. Within 0.5 s
    /// the bullet costs 5 health and is gone. Once isGameOver is set, the same call spawns none.
    /// </summary>
    [Theory]
    [InlineData("Shoot_Rifle")]
    [InlineData("Shoot_Pistol")]
    [InlineData("Shoot_Rifle_Boss")]
    public void EnemyBullets_FlyToThePlayerAndHurtHimUntilGameOver(string shoot)
    {
        GameObject p = Play(1).mainController;
        Enemy_Controller s1 = Get<Enemy_Controller>("Soldier1");
        // Soldier1 is turned to yaw 180 before firing.
        s1.transform.rotation = Quaternion.Euler(0, 180, 0);
        typeof(Enemy_Controller).GetMethod(shoot).Invoke(s1, null);
        Bullet bullet = Find<Bullet>();
        Vector3 toPlayer = (p.transform.position - bullet.transform.position).normalized;
        Assert.True(Vector3.Dot(toPlayer, bullet.transform.forward) > 0.9999f);
        Run(0.5f);
        Assert.Equal(95f, p.GetComponent<Health>().health);
        Assert.Null(Find<Bullet>());

        RFPSUIController.SharedInstance.isGameOver = true;
        typeof(Enemy_Controller).GetMethod(shoot).Invoke(s1, null);
        Assert.Null(Find<Bullet>());
    }

    // Soldier2 is 9 m from the zone, beyond its alert distance (6).
    [Fact]
    public void EnemySoldier_PatrolsAndIsAlertedByZoneOrHit()
    {
        GameObject p = Play(1).mainController;
        Enemy_Controller s3 = Get<Enemy_Controller>("Soldier3");
        // Soldier3 patrols. At 1 s it is still bound for waypoint 0 at x below 0.2; by 5 s it
        // heads for waypoint 1 with more than 0.5 to go and is still unaware.
        Run(1f);
        Assert.Equal(0, s3.E_pos);
        Assert.True(s3.transform.position.x < 0.2f);
        Run(4f);
        Assert.Equal(1, s3.E_pos);
        Assert.True(s3.Enemy_Nav.remainingDistance > 0.5f);
        Assert.False(s3.Enemy_Alert);

        // A 10-damage hit that does not kill alerts Soldier3 within 0.1 s.
        s3.GetComponent<EnemyDemageManager>().ApplyDamage(10);
        Run(0.1f);
        Assert.True(s3.Enemy_Alert);
        // A hit that kills an unaware soldier does not set its body attacking.
        Enemy_Controller s1 = Get<Enemy_Controller>("Soldier1");
        s1.GetComponent<EnemyDemageManager>().ApplyDamage(100);
        Program.Frame();
        Assert.False(s1.Enemy_Anim.HostConsumeTrigger("Attack"));
        Enemy_Controller s2 = Get<Enemy_Controller>("Soldier2");
        Assert.False(s2.Enemy_Alert);
        // Moving the player to (-4, 0, 6) brings it into the zone, which alerts Soldier2 there
        // even though the soldier stands 9 m away.
        p.transform.position = new Vector3(-4, 0, 6);
        Run(0.1f);
        Assert.True(s2.Enemy_Alert);
    }

    // An alert-type soldier runs to its destination, attacks there, and coverDelayTime (3 s) after its
    // alert runs on to its cover point.
    [Fact]
    public void EnemySoldier_AlertTypeRunsToItsDestinationThenToItsCoverPoint()
    {
        // The soldier is set up before play starts: alert movement, a Destination at z 12, a
        // single cover point at z 14 and a 3 s coverDelayTime through GameScene.Set. One frame
        // passes before StartButton begins play.
        Load(1, false);
        Enemy_Controller s1 = Get<Enemy_Controller>("Soldier1");
        s1.EM = Enemy_Controller.Enemy_Movement.Alert;
        s1.Destination = new GameObject("Destination");
        s1.Destination.transform.position = new Vector3(0.7f, 0, 12);
        Transform cover = new GameObject("CoverPoint").transform;
        cover.position = new Vector3(0.7f, 0, 14);
        GameScene.Set(s1, "nextCoverPoint", new[] { cover });
        GameScene.Set(s1, "coverDelayTime", 3f);
        Program.Frame();
        Click("StartButton");
        Run(1f);
        // At 1 s it stands at its destination. By 2.5 s its NavMeshAgent is off while it attacks;
        // at 4.5 s, past the 3 s delay, it has reached the cover point at z 14.
        Assert.Equal(12f, s1.transform.position.z, 0.2f);
        Run(1.5f);
        Assert.False(s1.Enemy_Nav.enabled);
        Run(2f);
        Assert.Equal(14f, s1.transform.position.z, 0.2f);
    }

    // The boss's eyes check for the player every 2 s.
    [Fact]
    public void EnemyBoss_ApproachesStopsWithin12AndShoots()
    {
        GameObject p = Play(3).mainController;
        GameObject group = GameController.Instance.currentLevel.LastAttackingEnemeies;
        Enemy_Controller boss = group.transform.GetChild(0).GetComponent<Enemy_Controller>();
        boss.transform.position = new Vector3(-5, 0, 12);
        group.SetActive(true);
        // At 0.5 s the boss is still approaching at speed 1.5 without Shoot_Boss. By 2.5 s, after
        // its next 2 s sight check, it has stopped at speed 0 and shoots.
        Run(0.5f);
        Assert.Equal(1.5f, boss.Enemy_Nav.speed);
        Assert.False(boss.Enemy_Anim.GetBool("Shoot_Boss"));
        Run(2f);
        Assert.True(boss.Enemy_Anim.GetBool("Shoot_Boss"));
        Assert.Equal(0f, boss.Enemy_Nav.speed);
        Vector3 toPlayer = p.transform.position - boss.transform.position;
        // Height is zeroed so only the flat heading counts; a dot product above 0.999 allows about
        // 2.6 degrees off.
        toPlayer.y = 0;
        Assert.True(Vector3.Dot(toPlayer.normalized, boss.transform.forward) > 0.999f);
    }

    [Fact]
    public void Health_PickupClampsAtMaxHealthDamageScreenClearsRespawn()
    {
        // The damage screen starts hidden so the test can see Takedamage show it and see it hidden
        // again about 2 s later.
        GameObject shower = new GameObject("DamageShower");
        shower.SetActive(false);
        Health health = Dummy(150, shower);
        health.canRespawn = true;
        // HealthGenerate adds up to 30 but never passes the 150 starting health, so 140 becomes
        // 150 and 100 becomes 130.
        Run(0.1f);
        health.health = 140;
        health.HealthGenerate();
        Assert.Equal(150f, health.health);
        health.health = 100;
        health.HealthGenerate();
        Assert.Equal(130f, health.health);

        health.Takedamage(10);
        Assert.True(shower.activeSelf);
        Run(2.1f);
        Assert.False(shower.activeSelf);
        Assert.True(health.alive);

        // 200 damage kills the dummy; with canRespawn it is alive again at the full 150 by 5.1 s
        // later.
        health.Takedamage(200);
        Run(0.1f);
        Assert.False(health.alive);
        Run(5f);
        Assert.Equal(150f, health.health);
        Assert.True(health.alive);
    }

    [Fact]
    public void ShooterAI_WalksWithinRunningRangeAndRunsBeyond()
    {
        GameObject p = Play(4).mainController;
        TDKAI_Brain brain = Get<TDKAI_Brain>("Gunman");
        // With the player far behind at z -20 the gunman has no target and heads for its post. A
        // post at z 60 makes it run at RunSpeed; one at z 30 makes it walk. Once the player is at
        // z 5 it has a target and moves at half RunSpeed.
        p.transform.position = new Vector3(0.7f, 0, -20);
        Transform post = new GameObject("Post").transform;
        post.position = new Vector3(0.7f, 0, 60);
        brain.waypoint = post;
        Run(0.1f);
        Assert.False(brain.hasTarget);
        Assert.Equal(brain.RunSpeed, brain.GetComponent<UnityEngine.AI.NavMeshAgent>().speed);
        post.position = new Vector3(0.7f, 0, 30);
        Run(0.1f);
        Assert.Equal(brain.walkSpeed, brain.GetComponent<UnityEngine.AI.NavMeshAgent>().speed);
        p.transform.position = new Vector3(0.7f, 0, 5);
        Run(0.1f);
        Assert.True(brain.hasTarget);
        Assert.Equal(brain.RunSpeed / 2, brain.GetComponent<UnityEngine.AI.NavMeshAgent>().speed);
    }

    // The gunman's shots hurt a player with a PhotonView, from a gunman without one, then with one.
    [Fact]
    public void ShooterAI_ShotsHurtAPlayerWithAPhotonView()
    {
        GameObject p = Play(4).mainController;
        TDKAI_Brain brain = Get<TDKAI_Brain>("Gunman");
        WeaponInfo gun = brain.Gun.GetComponent<WeaponInfo>();
        gun.maxSprayX = gun.maxSprayY = 0f;
        Health health = p.GetComponent<Health>();
        p.AddComponent<PhotonView>();
        Run(3f);
        Assert.True(health.health < 100f);
        brain.gameObject.AddComponent<PhotonView>();
        // before is read after the first 3 s, so the 2 s after the gunman gains its own PhotonView
        // must add more damage.
        float before = health.health;
        Run(2f);
        Assert.True(health.health < before);
    }

    [Fact]
    public void ShooterAI_SightNeedsRangeAndLineOfSightFarAIDespawns()
    {
        GameObject p = Play(4).mainController;
        TDKAI_Brain brain = Get<TDKAI_Brain>("Gunman");
        // At z -15 the player is out of sight range, so the gunman has neither a target nor a
        // Target transform.
        p.transform.position = new Vector3(0.7f, 0, -15);
        Run(0.1f);
        Assert.False(brain.hasTarget);
        Assert.Null(brain.Target);
        // A 4 by 3 by 0.4 box centred at (0.7, 1.5, 10) stands between the player at z 2 and the
        // gunman and blocks sight. Once it is destroyed, the gunman targets the player within 0.1
        // s and its AISight reports Alerted.
        GameObject wall = new GameObject("Wall");
        wall.transform.position = new Vector3(0.7f, 1.5f, 10);
        wall.AddComponent<BoxCollider>().size = new Vector3(4, 3, 0.4f);
        p.transform.position = new Vector3(0.7f, 0, 2);
        Run(0.2f);
        Assert.False(brain.hasTarget);
        Object.Destroy(wall);
        Run(0.1f);
        Assert.True(brain.hasTarget);
        Assert.True(brain.GetComponentInChildren<AISight>().Alerted);

        // With its agent off, moving the gunman to z 300 takes it so far away that it is removed.
        brain.GetComponent<UnityEngine.AI.NavMeshAgent>().enabled = false;
        brain.transform.position = new Vector3(0.7f, 0, 300);
        Run(0.1f);
        Assert.Null(Get<TDKAI_Brain>("Gunman"));
    }

    // The camera sees Cover2 (not offered) from x 2; auto cover fails off-centre (x 1.1) and far (z 4).
    [Fact]
    public void Cover_RayOffersOnlyOfferedCoversAutoCoverNeedsAllThreeRays()
    {
        GameObject p = Play(1).mainController;
        CoverSystemControl cover = p.GetComponent<CoverSystemControl>();
        GameObject c1 = Get<CoverInfo>("Cover1").indicationEffect;
        // From x 2 neither the NextCoverButton nor Cover1's indicator shows; back at x 0.7 both
        // appear.
        p.transform.position = new Vector3(2f, 0, 0);
        Run(0.2f);
        Assert.False(Shown("NextCoverButton"));
        Assert.False(c1.activeSelf);
        p.transform.position = new Vector3(0.7f, 0, 0);
        Run(0.2f);
        Assert.True(Shown("NextCoverButton"));
        Assert.True(c1.activeSelf);

        // Cover is expected only at (1.5, 0, 5.5); the off-centre and far spots each leave cover
        // false. CloseCall and CoverFull are read after the last, successful spot.
        foreach (Vector3 at in new[] { new Vector3(1.1f, 0, 5.5f), new Vector3(1.5f, 0, 4f), new Vector3(1.5f, 0, 5.5f) })
        {
            p.transform.position = at;
            Run(0.3f);
            Assert.Equal(at.x == 1.5f && at.z > 5f, cover.Cover);
        }
        Assert.True(cover.CloseCall);
        Assert.True(cover.CoverFull);
    }

    // In touch mode the pointer resting over an offered cover sends the player nowhere without a tap.
    [Fact]
    public void Cover_TouchRayOverAnOfferedCoverWaitsForATap()
    {
        Play(1);
        Get<CoverRayCaster>("CameraRig").rayType = RayType.Touch;
        CoverInfo c1 = Get<CoverInfo>("Cover1");
        // Cover1 is moved 3 units along the ray through the current mouse position, so the pointer
        // rests over it.
        Ray pointer = Camera.main.ScreenPointToRay(Input.mousePosition);
        c1.transform.position = pointer.origin + pointer.direction * 3f;
        Run(0.2f);
        Assert.False(c1.isTakeCovered);
    }

    [Fact]
    public void ParkourAndLadder_HighWallClimbsSlideGroundSlidesLadderRules()
    {
        GameObject p = Play(4).mainController;
        Animator anim = p.GetComponent<Animator>();
        // Facing +x at (3.9, 0, 0) the player meets a high wall. Climb sets Climb rather than
        // Vault, and 1.2 s later the player stands on top at y 2.5 with x between 4.5 and 4.9.
        p.transform.position = new Vector3(3.9f, 0, 0);
        p.transform.rotation = Quaternion.Euler(0, 90, 0);
        Run(0.1f);
        CrossPlatformInputManager.SetButtonDown("Climb");
        Program.Frame();
        Program.Frame();
        CrossPlatformInputManager.SetButtonUp("Climb");
        Assert.True(anim.GetBool("Climb"));
        Assert.False(anim.GetBool("Vault"));
        Run(1.2f);
        Assert.InRange(p.transform.position.x, 4.5f, 4.9f);     // on top of the wall
        Assert.Equal(2.5f, p.transform.position.y, 2);
        // At (-3, 0.1, -4.5) the Slide bool is set; back at (0.7, 0, -3) it clears.
        p.transform.position = new Vector3(-3f, 0.1f, -4.5f);
        Run(0.1f);
        Assert.True(anim.GetBool("Slide"));
        p.transform.position = new Vector3(0.7f, 0f, -3f);
        Run(0.1f);
        Assert.False(anim.GetBool("Slide"));

        // Interact away from the ladder starts no climb, and placing the player at the ladder's
        // top at (-2.5, 4, 0) without climbing sets no LadderExit. A climb started from x -1.8
        // ends once health is set to 0.
        LadderControl ladder = p.GetComponent<LadderControl>();
        Press("Interact", 0.1f);
        Assert.False(ladder.isClimbing);
        p.transform.position = new Vector3(-2.5f, 4f, 0f);
        Run(0.1f);
        Assert.False(anim.HostConsumeTrigger("LadderExit"));
        p.transform.position = new Vector3(-1.8f, 0, 0);
        Run(0.1f);
        Press("Interact", 0.1f);
        Assert.True(ladder.isClimbing);
        p.GetComponent<Health>().health = 0;
        Run(0.1f);
        Assert.False(ladder.isClimbing);
    }

    [Fact]
    public void Cover_CoverButtonTakesCover()
    {
        GameObject p = Play(1).mainController;
        // At (1.5, 0, 4) the player does not take cover on its own. The CoverButton is enabled
        // through OnCoverButtonStatus and clicked, which starts cover and slides the player to the
        // cover's face.
        p.transform.position = new Vector3(1.5f, 0, 4f);
        Run(0.2f);
        RFPSUIController.SharedInstance.OnCoverButtonStatus(true);
        Click("CoverButton");
        Run(0.1f);
        Assert.True(p.GetComponent<CoverSystemControl>().Cover);
        Run(1f);
        Assert.Equal(5.8f, p.transform.position.z, 2);     // slid to the cover's face
    }
}
