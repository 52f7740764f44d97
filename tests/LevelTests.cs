// Game_Play: level start, tasks, HUD, time limit, mission complete and failed, level
// buttons, pause, and the task, HUD and reward rules they rest on.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;
using Xunit;

public class LevelTests : GameTest
{
    /// <summary>
    /// Reads the text of a UI Text found by its object's name.
    /// </summary>
    static string Text(string name)
    {
        return Program.Find<Text>(name).text;
    }

    // Each task row under the panel: message, reward when shown, "+" for a tick, "x" for a cross.
    static string[] Rows(string panel)
    {
        // GetComponentsInChildren without includeInactive skips rows on inactive objects. The
        // reward appears only where its label is enabled, so briefing and in-game rows carry no
        // "$" amount while result rows do.
        return Program.Find<Transform>(panel).GetComponentsInChildren<SetupTaskUI>()
            .Select(r => r.msgLbl.text + (r.rewardLbl.enabled ? " " + r.rewardLbl.text : "")
                + (r.tickIcon.gameObject.activeSelf ? " +" : "") + (r.crossIcon.gameObject.activeSelf ? " x" : ""))
            .ToArray();
    }

    /// <summary>
    /// First throws when the level has no task of that type, so a wrong type fails the test at
    /// once.
    /// </summary>
    static TaskMeta Task(GameController gc, Task_Type type)
    {
        return gc.currentLevel.AllTask.First(t => t.Type == type);
    }

    // A player's bullet on a soldier's body, or on its head ("mixamorig:Head").
    static void Shoot(string soldier, bool head)
    {
        // The head part is picked by its child name among the soldier's EnemyDemageManagers; 500
        // damage through either part is used as a kill.
        Transform s = Program.Find<Transform>(soldier);
        Transform part = head ? s.GetComponentsInChildren<EnemyDemageManager>().First(d => d.name == "mixamorig:Head").transform : s;
        part.GetComponent<EnemyDemageManager>().ApplyDamage(500);
    }

    static void CompleteMission(GameController gc)
    {
        // The 2.1 s wait covers the delay before the result panel appears.
        gc.OnMissionComplete();
        Run(2.1f);
    }

    [Fact]
    public void LevelStart_BriefingShowsTheLevelAndStartButtonStartsTasks()
    {
        Load(1);

        Assert.True(Shown("Level1"));
        Assert.False(Shown("Level2"));
        Vector3 player = GameObject.FindWithTag("Player").transform.position;
        // Vector3 == compares with Unity's small tolerance, and the message prints the actual spot
        // if the check fails.
        Assert.True(new Vector3(0.7f, 0, 0) == player, player.x + ", " + player.y + ", " + player.z);
        Assert.Equal(2, Object.FindObjectsOfType(typeof(CivilianAIManager)).Length);
        Assert.True(Shown("BriefingPanel"));
        Assert.Equal("Street Sweep", Text("BriefingTitle"));
        Assert.Equal("Three soldiers hold the street. Clear it and spare the civilians.", Text("BriefingMessage"));
        Assert.Equal(new[] { "Kill all enemies", "Kill one with a headshot", "Fire fewer than 60 bullets", "Don't kill civilians" },
            Rows("BriefingTasks"));
        // Before Start the in-game task list shows no rows; after the click each row gains its
        // progress, such as (0/3).
        Assert.Empty(Rows("TaskRows"));

        Click("StartButton");

        Assert.False(Shown("BriefingPanel"));
        Assert.Equal(new[] { "Kill all enemies (0/3)", "Kill one with a headshot (0/1)", "Fire fewer than 60 bullets (0/60)", "Don't kill civilians" },
            Rows("TaskRows"));
    }

    [Fact]
    public void Tasks_KillsHeadshotsShotsAndCivilianDeathsUpdateTheTaskList()
    {
        GameController gc = Play(1);

        // A body kill counts only toward AllKill. The head kill on Soldier2 also completes
        // Headshot, and OnUpdateBulletFire(true) adds one bullet.
        Shoot("Soldier1", false);
        Program.Frame();
        Assert.Equal(new[] { "Kill all enemies (1/3)", "Kill one with a headshot (0/1)", "Fire fewer than 60 bullets (0/60)", "Don't kill civilians" },
            Rows("TaskRows"));

        Shoot("Soldier2", true);
        gc.OnUpdateBulletFire(true);
        Run(0.1f);

        Assert.Equal(new[] { "Kill all enemies (2/3)", "Kill one with a headshot (1/1)", "Fire fewer than 60 bullets (1/60)", "Don't kill civilians" },
            Rows("TaskRows"));
        Assert.True(Task(gc, Task_Type.Headshot).IsDone);
    }

    [Fact]
    public void Hud_ShowsEnemyCounterGrenadesSideObjectiveAndCountsKills()
    {
        // The grenade count is set in PlayerPrefs before Play, so the HUD shows 5 from the start.
        PlayerPrefs.SetInt("Grenades", 5);
        Play(1);

        Assert.True(Shown("EnemyCounter"));
        Assert.Equal("killed : 0", Text("Killed"));
        Assert.Equal("alive : 3", Text("Alive"));
        Assert.Equal("5", Text("Grenades"));
        // Level 1 has no reinforcements, so its only side objective stays.
        Run(11.1f);
        Assert.Equal("Follow the briefing", Text("SideObjective"));

        Shoot("Soldier1", false);
        Program.Frame();

        Assert.Equal("killed : 1", Text("Killed"));
        Assert.Equal("alive : 2", Text("Alive"));

        // Level 5: with both alerts up, ending the thirst alert alone keeps the HUD hidden; the
        // example's AlertsOverButton ends both and shows it again.
        Play(5);
        Click("ThirstButton");
        Click("HungerButton");
        RFPSUIController.SharedInstance.ThirstAlert(false);
        Assert.False(Shown("PlayerHud"));
        Click("AlertsOverButton");
        Assert.True(Shown("PlayerHud"));
    }

    [Fact]
    public void Hud_TheSecondSideObjectiveComesWhenKillsPassTheReinforcementCount()
    {
        Play(3);
        // Two wave 1 kills and one wave 2 kill pass the reinforcement count, and ten seconds later
        // the side objective switches to the zone countdown.
        Shoot("Wave1Soldier1", false);
        Shoot("Wave1Soldier2", false);
        Run(1.1f);
        Shoot("Wave2Soldier1", false);
        Run(10f);
        Assert.EndsWith("Seconds to reach the enemy zone.", Text("SideObjective"));
    }

    [Fact]
    public void TimeLimit_CountsDownFromStartAndFailsWithTimeUp()
    {
        GameController gc = Load(2);
        // The 30 s limit is set before Start, and the countdown stays blank until the click. It
        // then reads 28, and 18 after 10 s, when the task row shows the number in red. About 19 s
        // more hides the HUD, and 2.1 s later the failure panel shows TIME UP.
        Task(gc, Task_Type.MaxTime).TotalProgress = 30;
        Run(1f);
        Assert.Equal("", Text("RemainingTime"));

        Click("StartButton");

        Assert.Equal("Remaining Time :28", Text("RemainingTime"));
        Assert.Equal("Finish in time  28s", Rows("TaskRows")[0]);
        Run(10f);
        Assert.Equal("Remaining Time :18", Text("RemainingTime"));
        Assert.Equal("Finish in time  <color='red'>18</color>s", Rows("TaskRows")[0]);
        Assert.False(Shown("MissionFailedPanel"));

        Run(19f);
        Assert.False(Shown("GameHud"));
        Run(2.1f);

        Assert.True(Shown("MissionFailedPanel"));
        Assert.StartsWith("TIME UP", Text("FailText"));
    }

    [Fact]
    public void MissionComplete_FinishPointShowsResultsPaysAndUnlocksNextMission()
    {
        GameController gc = Play(1);
        // Two soldiers die, one by a headshot, so AllKill ends at 2/3 without a tick. Walking
        // backward for 4 s completes the mission, and 2.1 s later the results show the rewards and
        // ticks, all three stars, the saved cash and progress, and time stopped at scale 0.
        Shoot("Soldier1", false);
        Shoot("Soldier2", true);

        CrossPlatformInputManager.SetAxis("Vertical", -1);
        Run(4f);
        CrossPlatformInputManager.SetAxis("Vertical", 0);
        Assert.True(Task(gc, Task_Type.DontKillCivilian).IsDone);
        Assert.False(Shown("MissionCompletePanel"));
        Run(2.1f);

        Assert.True(Shown("MissionCompletePanel"));
        Assert.Equal("Mission 1 complete!", Text("CompleteText"));
        Assert.Equal(new[] { "Kill all enemies (2/3) $ 200", "Kill one with a headshot (1/1) $ 100 +", "Fire fewer than 60 bullets (0/60) $ 0 +",
            "Don't kill civilians $ 150 +" }, Rows("ResultTasks"));
        Assert.Equal(new[] { true, true, true }, new[] { "Star1", "Star2", "Star3" }.Select(Shown));
        Assert.Equal(160, PlayerPrefs.GetInt("TotalCash", 0));
        Assert.Equal(1, PlayerPrefs.GetInt("LevelsCleared", 0));
        Assert.Equal(2, PlayerPrefs.GetInt("UnlockedMission", 0));
        Assert.Equal(0f, Time.timeScale);
    }

    [Fact]
    public void MissionFailed_PlayerDeathHidesHudThenShowsFailPopupAndPauses()
    {
        Play(1);

        // 200 damage kills the player; the HUD hides on the next frame, and the failure panel
        // follows 2 s later with time stopped.
        GameObject.FindWithTag("Player").GetComponent<Health>().Takedamage(200f);
        Program.Frame();

        Assert.False(Shown("GameHud"));
        Assert.False(Shown("MissionFailedPanel"));
        Run(2f);
        Assert.True(Shown("MissionFailedPanel"));
        Assert.Equal("Mission 1 failed.", Text("FailText"));
        Assert.Equal(0f, Time.timeScale);
    }

    /// <summary>
    /// Each row completes a mission and clicks one result button. Next after mission 5 wraps to 1,
    /// Restart keeps mission 3, and Home keeps CurrentMission at 4 but loads the main menu, where
    /// no GameController exists. Time scale is back to 1 in every case.
    /// </summary>
    [Theory]
    [InlineData("NextButton", 1, "Air Drop", 2)]
    [InlineData("NextButton", 5, "Street Sweep", 1)]
    [InlineData("RestartButton", 3, "Under Fire", 3)]
    [InlineData("HomeButton", 4, null, 4)]
    public void LevelButtons_LoadTheirSceneWithTheRightLevel(string button, int mission, string title, int next)
    {
        GameController old = Play(mission);
        CompleteMission(old);
        Program.Frame();

        Click(button);

        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(next, PlayerPrefs.GetInt("CurrentMission", 0));
        if (title == null)
        {
            Assert.NotNull(Find<MainMenuController>());
            Assert.Null(Find<GameController>());
            return;
        }
        Assert.NotSame(old, Find<GameController>());
        Assert.True(Shown("Level" + next));
        Assert.True(Shown("BriefingPanel"));
        Assert.Equal(title, Text("BriefingTitle"));
    }

    [Fact]
    public void Pause_StopsTimeShowsPanelSliderSetsSensitivityAndResumeRestarts()
    {
        GameController gc = Play(1);

        // While paused, Time.time does not move across a 1 s run. The sensitivity slider starts at
        // 0.5, and setting it to 0.8 makes getSensitivity return 4.
        Click("PauseButton");
        float paused = Time.time;
        Run(1f);

        Assert.True(Shown("PausePanel"));
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal(paused, Time.time);
        Slider slider = Program.Find<Slider>("SensitivitySlider");
        Assert.Equal(0.5f, slider.value, 3);
        slider.value = 0.8f;
        Assert.Equal(4f, gc.uiAim.cameraRig.getSensitivity(), 3);

        Click("ResumeButton");

        Assert.False(Shown("PausePanel"));
        Assert.Equal(1f, Time.timeScale);
        Assert.True(Time.time > paused);
    }

    [Fact]
    public void MaxBullet_TheLimitthShotFailsTheTask()
    {
        GameController gc = Play(4);
        TaskMeta task = Task(gc, Task_Type.MaxBullet);

        // Level 4 allows 30 shots. After 29 the row reads 29/30 and the task has not failed. A
        // 30th and 31st shot leave the count at 30/30 with the task done and failed, and the
        // result row pays $0 with a cross.
        for (int i = 0; i < 29; i++)
        {
            gc.OnUpdateBulletFire(true);
        }
        Assert.Equal("Fire fewer than 30 bullets (29/30)", Rows("TaskRows")[1]);
        Assert.False(task.IsFail);

        gc.OnUpdateBulletFire(true);
        gc.OnUpdateBulletFire(true);

        Assert.Equal("Fire fewer than 30 bullets (30/30)", Rows("TaskRows")[1]);
        Assert.True(task.IsDone && task.IsFail);
        CompleteMission(gc);
        Assert.Equal("Fire fewer than 30 bullets (30/30) $ 0 x", Rows("ResultTasks")[1]);
    }

    [Fact]
    public void MissionComplete_MaxTimeMetInTimeEarnsATickAndAStar()
    {
        // Finishing level 2 at once, well within its time, ticks the time task and lights Star1.
        CompleteMission(Play(2));
        Assert.EndsWith(" +", Rows("ResultTasks")[0]);
        Assert.True(Shown("Star1"));
    }

    [Fact]
    public void Headshot_CountsOnlyHeadHitsOnHealthTargets()
    {
        GameController gc = Play(5);

        // Killing Target1 through its Health counts toward the targets task only; OnHeadShot on
        // Target2's head counts toward both tasks.
        Program.Find<Hitmark>("Target1").HealthScript.Takedamage(200f);
        Assert.Equal(new[] { "Down both targets (1/2)", "One headshot (0/1)" }, Rows("TaskRows"));

        Program.Find<GetHeadShot>("Target2Head").OnHeadShot();
        Assert.Equal(new[] { "Down both targets (2/2)", "One headshot (1/1)" }, Rows("TaskRows"));
        Assert.True(Task(gc, Task_Type.Headshot).IsDone);
    }

    [Fact]
    public void TaskList_ProgressOnlyRisesTowardTheCountPassedIn()
    {
        GameController gc = Play(1);

        // Passing 1 after 2 leaves the count at 2 because progress only rises; passing 3 reaches
        // the total and marks AllKill done.
        gc.taskUiManager.OnUpdateTaskMeta(2, Task_Type.AllKill);
        gc.taskUiManager.OnUpdateTaskMeta(1, Task_Type.AllKill);
        Assert.Equal("Kill all enemies (2/3)", Rows("TaskRows")[0]);

        gc.taskUiManager.OnUpdateTaskMeta(3, Task_Type.AllKill);
        Assert.Equal("Kill all enemies (3/3)", Rows("TaskRows")[0]);
        Assert.True(Task(gc, Task_Type.AllKill).IsDone);
    }

    [Fact]
    public void TaskList_HiddenTakesAShot_AndShownAgainListsEachTaskOnce()
    {
        GameController gc = Play(1);

        // A shot fired while the HUD is inactive still counts, and re-enabling the HUD lists each
        // task exactly once with the new count.
        gc.hud.SetActive(false);
        gc.OnUpdateBulletFire(true);
        gc.hud.SetActive(true);

        Assert.Equal(new[] { "Kill all enemies (0/3)", "Kill one with a headshot (0/1)", "Fire fewer than 60 bullets (1/60)", "Don't kill civilians" },
            Rows("TaskRows"));
    }

    [Fact]
    public void LimitedTimeLevel_HandsItsTotalTimeToTheHudCountdown()
    {
        GameController gc = Load(3, false);
        // isLimitedTime and a 40 s totalTime are set after Load and before the first run; half a
        // second later the countdown reads 39.
        gc.currentLevel.isLimitedTime = true;
        gc.currentLevel.totalTime = 40;

        Run(0.5f);

        Assert.Equal("Remaining Time :39", Text("RemainingTime"));
    }

    [Fact]
    public void Reward_PaysTwentyPerEnemyOnceAndNeverLowersProgress()
    {
        // Saved progress is set ahead of mission 3, so completing it must not lower LevelsCleared
        // or UnlockedMission. OnMissionComplete runs twice, yet cash grows by 20 per enemy only
        // once.
        PlayerPrefs.SetInt("TotalCash", 5000);
        PlayerPrefs.SetInt("LevelsCleared", 4);
        PlayerPrefs.SetInt("UnlockedMission", 5);
        GameController gc = Play(3);

        gc.OnMissionComplete();
        CompleteMission(gc);

        Assert.True(Shown("MissionCompletePanel"));
        Assert.Equal(5000 + 20 * gc.currentLevel.TotalEnemies, PlayerPrefs.GetInt("TotalCash", 0));
        Assert.Equal(4, PlayerPrefs.GetInt("LevelsCleared", 0));
        Assert.Equal(5, PlayerPrefs.GetInt("UnlockedMission", 0));
    }
}
