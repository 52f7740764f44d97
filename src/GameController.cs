/*
 * Runs one gameplay scene as a singleton found on first access: Awake activates the chosen player,
 * sets up the current level and spawns civilians. Kill, shot, bomb and mission events update the
 * TaskMeta entries of currentLevel.AllTask, and after each update the whole list is passed to
 * taskUiManager. Mission end waits two seconds before the result screen, and the button handlers
 * reload or change scenes through Globals. Coroutines fade between the on-foot player and the car,
 * and SwitchController swaps input, HUD buttons and the minimap target between the main controller
 * and the anti-aircraft gun.
 */
using System.Collections;
using System.Collections.Generic;
using SelnoRel;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameController : MonoBehaviour
{
    /// <summary>
    /// Set only by the Instance getter, so it stays null until something first reads Instance.
    /// </summary>
    private static GameController _instance;
    public GameObject[] Players;
    public int selectedPlayer = 0;

    public CameraRig mainControllerCamera;
    public GameObject mainController;
    [HideInInspector]
    public Transform playerHead;
    [HideInInspector]
    public CameraHandler cameraHandler;
    [HideInInspector]
    public GameObject mainCamera;

    public UI_Aim uiAim;
    public RFPSUIController uiController;
    public GameObject hud;
    public GameObject loadingScreen;

    public PlayerInventory.InventoryDetail inventoryDetail;

    [Header("	 Setup Task UI")]
    public TaskUiManager taskUiManager;

    [HideInInspector]
    public LevelHandler currentLevel;
    [Header("	 Setup Levels ")]
    public List<LevelHandler> levels;

    /// <summary>
    /// One-based level number; the matching LevelHandler is levels[level - 1].
    /// </summary>
    public int level = 1;
    public bool testLevel;
    public bool isTestPlayer;
    public int testPlayerIndex;

    public Sprite sniperImage;
    public bool isWalk = true;

    public AntiAirCraftController antiAirCraftController;
    public Transform currentActivePlayerTransform;

    public Text grenadeText;
    /// <summary>
    /// Loaded in Start from PlayerPrefs and shown through grenadeText.
    /// </summary>
    private int grenadeCount;

    public Material sky;
    public Camera cam;
    /// <summary>
    /// Far clip distance that SwitchToCar saves before shrinking it, so that SwitchToPlayer can
    /// restore it.
    /// </summary>
    float camFarClipPlane;

    public GameObject noCashEffect;
    public static GameController Instance
    {
        get
        {
            // FindObjectOfType returns null when no GameController is in the scene, so the getter
            // can return null and will search again on the next access.
            if (_instance == null)
            {
                _instance = FindObjectOfType<GameController>();
            }

            return _instance;
        }
    }

    #region SwitchPrefab

    [Header("---Switch Controls--")]
    public Transform playerTarget;
    public GameObject malePlayer;
    public GameObject femalePlayer;
    public GameObject carHud;
    public GameObject playerHud;
    public GameObject FadeImg;
    public GameObject[] water;
    public GameObject driveCarBtn;
    public GameObject FPSplayer;
    public GameObject FPSMain;
    public Camera divisionCamera;
    public Transform playerTempPos;
    public bl_MiniMap map;

    #endregion

    /// <summary>
    /// SetPlayer must run first, because SetLevel moves mainController and that field is assigned
    /// in SetPlayer.
    /// </summary>
    [HideInInspector]
    void Awake()
    {
        // setup player
        SetPlayer();

        // Setup Current Level
        SetLevel();
    }


    void OnEnable()
    {
    }

    void OnDisable()
    {
    }

    void EventsManager_OnFinishPoint()
    {
        OnMissionComplete();
    }

    /// <summary>
    /// Normally activates only Players[Globals.currentPlayer] and deactivates every other entry.
    /// With three players and index 1, entry 1 is activated and entries 0 and 2 are turned off. In
    /// test mode the selected player is still activated, no player is deactivated, and
    /// mainController and the camera target finish on Players[testPlayerIndex].
    /// </summary>
    void SetPlayer()
    {
        selectedPlayer = Globals.currentPlayer;

        mainController = Players[selectedPlayer];
        mainControllerCamera.target = Players[selectedPlayer].transform;
        Players[selectedPlayer].SetActive(true);

        if (isTestPlayer)
        {
            mainController = Players[testPlayerIndex];
            mainControllerCamera.target = Players[testPlayerIndex].transform;
            Players[testPlayerIndex].SetActive(true);

            currentActivePlayerTransform = Players[testPlayerIndex].transform;
        }
        else
        {
            for (int i = 0; i < Players.Length; i++)
            {
                if (i == selectedPlayer)
                {
                    mainController = Players[i];
                    mainControllerCamera.target = Players[i].transform;
                    Players[i].SetActive(true);
                    currentActivePlayerTransform = Players[i].transform;
                }
                else
                {
                    Players[i].SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// Each call records one defused bomb in the stats call, whatever the counter values are.
    /// </summary>
    internal void UpdateBombDefuseUI(int bombDefused, int totalBombsToDefuse)
    {
        uiController.UpdateBombDefuseCounter(bombDefused, totalBombsToDefuse);
        UpdateStatsAndAchievements(1, false, false, false, false, false, true);
    }

    /// <summary>
    /// Globals.currentLevelNumber is one-based, so level 3 activates levels[2]. The player and the
    /// camera rig are both placed on that level's start transform. After that the startup message
    /// receives the level's title, details, tasks and rewards, and civilians are spawned.
    /// </summary>
    public void SetLevel()
    {
        level = Globals.currentLevelNumber;
        currentLevel = levels[level - 1];
        currentLevel.gameObject.SetActive(true);

        mainController.transform.position = currentLevel.playerStartingPosition.transform.position;
        mainController.transform.rotation = currentLevel.playerStartingPosition.transform.rotation;

        mainControllerCamera.transform.position = currentLevel.playerStartingPosition.transform.position;
        mainControllerCamera.transform.rotation = currentLevel.playerStartingPosition.transform.rotation;

		RFPSUIController.SharedInstance.OnStartupMessage_Called(currentLevel.titleDetails, currentLevel.levelStartDetails, currentLevel.AllTask, currentLevel.AllRewards);

        // eanble Civilian
        OnSetupCivilians();

        if (AdsManager.Instance)
            AdsManager.Instance.SetEvent("Level " + Globals.currentLevelNumber + " started");
    }

    /// <summary>
    /// Marks every DontKillCivilian task as done. A failure stays, and the default call records a
    /// pass only when no civilian was killed.
    /// </summary>
    public void UpdateCivilianUI(bool isFail = false)
    {
        foreach (TaskMeta item in currentLevel.AllTask)
        {
            if (item.Type == Task_Type.DontKillCivilian)
            {
                item.IsDone = true;
                item.IsFail = item.IsFail || isFail;
            }
        }

        UpdateTaskUI();

    }

    /// <summary>
    /// A true argument counts one shot on each MaxBullet task. When the count reaches TotalProgress
    /// it is clamped there and the task is marked done and failed. With TotalProgress 30, the 30th
    /// shot fails the task. A false argument marks each MaxBullet task done and clears IsFail.
    /// </summary>
    public void OnUpdateBulletFire(bool isFire)
    {
        print("Fire...");
        foreach (TaskMeta item in currentLevel.AllTask)
        {
            if (item.Type == Task_Type.MaxBullet)
            {
                if (isFire == true)
                {
                    item.CurrentProgress++;

                    if (item.CurrentProgress >= item.TotalProgress)
                    {
                        item.CurrentProgress = item.TotalProgress;
                        item.IsDone = true;
                        item.IsFail = true;
                    }
                }
                else
                {
                    item.IsDone = true;
                    item.IsFail = false;
                }
            }
        }
        UpdateTaskUI();
    }

    /// <summary>
    /// During the start pass only MaxTime tasks act: they pass their TotalProgress to the UI as the
    /// time limit and flag the level as time-limited. In a kill pass every kill advances AllKill
    /// tasks and only headshots advance Headshot tasks. All other task types are left untouched in
    /// both passes.
    /// </summary>
    public void UpdateTaskData(bool isStart, bool isHeadshot)
    {
        foreach (TaskMeta item in currentLevel.AllTask)
        {
            if (isStart)
            {
                switch (item.Type)
                {
                    case Task_Type.AllKill:
                        break;
                    case Task_Type.Headshot:
                        break;
                    case Task_Type.MaxTime:
                        RFPSUIController.SharedInstance.SetTotalTime(item.TotalProgress);
                        // levels[level - 1] is the same object as currentLevel, which SetLevel
                        // picked.
                        levels[level - 1].isLimitedTime = true;
                        break;
                    case Task_Type.MaxBullet:
                        break;
                    case Task_Type.DestroyHeli:
                        break;
                    case Task_Type.DestroyVehicle:
                        break;
                    case Task_Type.DestroyTurret:
                        break;
                    case Task_Type.InSingleShot:
                        break;
                    case Task_Type.BombDifuse:
                        break;
                    case Task_Type.BombPlant:
                        break;
                    case Task_Type.HostageRescue:
                        break;

                    default:
                        break;
                }
            }
            else
            {
                switch (item.Type)
                {
                    case Task_Type.AllKill:

                        UpdateTaskStatus(item);

                        break;
                    case Task_Type.Headshot:
                        if (isHeadshot)
                        {
                            UpdateTaskStatus(item);
                        }
                        break;
                    case Task_Type.MaxTime:
                        break;
                    case Task_Type.MaxBullet:
                        break;
                    case Task_Type.DestroyHeli:
                        break;
                    case Task_Type.DestroyVehicle:
                        break;
                    case Task_Type.DestroyTurret:
                        break;
                    case Task_Type.InSingleShot:
                        break;
                    case Task_Type.BombDifuse:
                        break;
                    case Task_Type.BombPlant:
                        break;
                    case Task_Type.HostageRescue:
                        break;

                    default:
                        break;
                }
            }
        }
        UpdateTaskUI();
    }



    /// <summary>
    /// Progress keeps counting after it reaches TotalProgress, and IsDone is never cleared once it
    /// is set. With a total of 5, the fifth call marks the task done and a sixth call makes the
    /// count 6.
    /// </summary>
    void UpdateTaskStatus(TaskMeta taskMeta)
    {
        taskMeta.CurrentProgress++;

        if (taskMeta.CurrentProgress >= taskMeta.TotalProgress)
        {
            taskMeta.IsDone = true;
        }
    }
    /// <summary>
    /// Always passes the full task list, so the manager is given every task's state each time.
    /// </summary>
    void UpdateTaskUI()
    {
        taskUiManager.AddTasks(currentLevel.AllTask);
    }

    void Start()
    {
        // Uses 2 when no "Grenades" key has been saved yet.
        grenadeCount = PlayerPrefs.GetInt("Grenades", 2);

        updateGrenadeCount();
    }



    /// <summary>
    /// Replaces the scene skybox and turns on the colour effect on cam, which must carry an
    /// AmplifyColorEffect component.
    /// </summary>
    public void ChangeSky()
    {
        RenderSettings.skybox = sky;
        cam.GetComponent<AmplifyColorEffect>().enabled = true;
    }

    public void updateGrenadeCount()
    {
        grenadeText.text = grenadeCount.ToString();
    }

	/// <summary>
	/// The enemy counter is refreshed before the start check, so start calls also update it. For a
	/// kill, task progress comes before the headshot effect and the stats call.
	/// </summary>
	public void UpdateUI(int killedEnemies, int totalEnemies, bool isHeadshot, bool start)
    {
        uiController.UpdateEnemiesCounter(killedEnemies, totalEnemies);
        // Calls flagged as start only show the counter, so nothing is counted before play.
        if (start)
        {
            uiController.ShowTotalEnemies();
            return;
        }
        UpdateTaskData(false, isHeadshot);

        if (isHeadshot)
        {
            AddHeadShot();
            UpdateStatsAndAchievements(1, true, false, true, false, false, false);
        }
        else
        {
            UpdateStatsAndAchievements(1, true, false, false, false, false, false);
        }
    }

    /// <summary>
    /// The result coroutine starts before the sounds play, and the sound calls are skipped when no
    /// SoundController exists.
    /// </summary>
    public void OnMissionComplete()
    {
        StartCoroutine(MissionComplete());

        if (SoundController.Instance)
        {
            SoundController.Instance.StopMusic(SoundController.SoundType.Siren);
            SoundController.Instance.PlaySound(SoundController.SoundType.LevelComplete);
        }
    }

    /// <summary>
    /// All task states are settled before the two-second wait, so the completion screen receives
    /// their final values.
    /// </summary>
    IEnumerator MissionComplete()
    {
		UpdateCivilianUI();
        // A MaxTime task met in time passes (time up fails the mission first), and a MaxBullet task
        // passes unless its limit was reached.
        foreach (TaskMeta item in currentLevel.AllTask)
        {
            if (item.Type == Task_Type.MaxTime)
            {
                item.IsDone = true;
            }
        }
        OnUpdateBulletFire(false);
        yield return new WaitForSeconds(2f);

        print("current level : " + Globals.currentLevelNumber + "All tasks : " + currentLevel.AllTask.Count);

        uiController.OnMissionComplete(currentLevel.levelCompleteDetails, currentLevel.AllTask);
        StopCoroutine("MissionComplete");
    }

    /// <summary>
    /// When the timer has run out, the level's failure text is replaced before it is shown. The HUD
    /// is hidden at once and the failure screen appears after two seconds.
    /// </summary>
    public void OnMissionFailed()
    {
        if (RFPSUIController.SharedInstance.isGameOver == false)
        {
            RFPSUIController.SharedInstance.isGameOver = true;
        }

        if (uiController.isTimefinished == true)
        {
			currentLevel.levelFailDetails = "TIME UP, You need to be quick and sharp in every action to save time"; 
        }

        if (SoundController.Instance)
        {
            SoundController.Instance.StopMusic(SoundController.SoundType.Siren);
            SoundController.Instance.PlaySound(SoundController.SoundType.Click);
        }

        hud.SetActive(false);
        StartCoroutine(MissionFailed());
    }

    IEnumerator MissionFailed()
    {
		yield return new WaitForSeconds(2f);

		uiController.OnMissionFailed(currentLevel.levelFailDetails);

        StopCoroutine("MissionFailed");
    }

    /// <summary>
    /// Time.timeScale is static and persists across scene loads, so it is reset to 1 before the
    /// reload; otherwise a paused game would start paused.
    /// </summary>
    public void RestartLevel()
    {
        loadingScreen.SetActive(true);
        Time.timeScale = 1;
        if (SoundController.Instance)
            SoundController.Instance.PlaySound(SoundController.SoundType.Click);
        if (SoundController.Instance)
            SoundController.Instance.StopMusic(SoundController.SoundType.Siren);

        if (AdsManager.Instance)
            AdsManager.Instance.OnReplayButton();
 
        SceneManager.LoadScene("Game_Play");
    }

    public void OnHomeButton()
    {
        loadingScreen.SetActive(true);
        Time.timeScale = 1f;
        if (SoundController.Instance)
            SoundController.Instance.PlaySound(SoundController.SoundType.Click);

        if (SoundController.Instance)
            SoundController.Instance.StopMusic(SoundController.SoundType.Siren);

        if (AdsManager.Instance)
            AdsManager.Instance.OnHomeButton();

        SceneManager.LoadScene("Main_Menu");
    }

    /// <summary>
    /// Level numbers run from 1 to 5 and wrap round: level 2 goes to 3, and 5 or above goes back to
    /// 1. The new number takes effect when the reloaded scene's SetLevel reads it.
    /// </summary>
    public void OnNextButton()
    {
        loadingScreen.SetActive(true);

        if (SoundController.Instance)
            SoundController.Instance.PlaySound(SoundController.SoundType.Click);

        if (SoundController.Instance)
            SoundController.Instance.StopMusic(SoundController.SoundType.Siren);

        if (Globals.currentLevelNumber >= 5)
        {
            Globals.currentLevelNumber = 1;
        }
        else
        {
            Globals.currentLevelNumber = Globals.currentLevelNumber + 1;
        }

        if (AdsManager.Instance)
            AdsManager.Instance.OnNextButton();

        SceneManager.LoadScene("Game_Play");
    }

    public void SniperPopup()
    {
        // YesButton and NoButton are static events, and this adds a handler to each on every call.
        // They remove themselves once fired.
        PopUpSystem.Instance.ShowPopUp("Take Sniper", "Watch Video", "No Thanks", "Enemies are too far. Watch video and get a sniper to take them down", null, false);
        PopUpSystem.YesButton += WatchVideo;
        PopUpSystem.NoButton += EndPopup;
    }

    /// <summary>
    /// If a rewarded video is ready, the reward callback is subscribed before the video is shown.
    /// Otherwise the no-cash effect shows for two seconds. Both popup handlers are removed in every
    /// branch, including when there is no AdsManager.
    /// </summary>
    void WatchVideo()
    {
        if (AdsManager.Instance)
        {
            if (AdsManager.Instance.HasRewardedVideo())
            {
                AdsManager.Instance.OnRewardedVideoCallBack += Instance_OnRewardedVideoCallBack;
                AdsManager.Instance.ShowRewardedVideo(RewardType.Sniper, 100);
            }
            else
            {
                noCashEffect.SetActive(true);
                Invoke("DisableEffect", 2f);
            }
        }
        PopUpSystem.YesButton -= WatchVideo;
        PopUpSystem.NoButton -= EndPopup;
    }

    /// <summary>
    /// Unsubscribes after any result or reward type, so each subscription handles one video. Gun
    /// buttons appear only for a completed Sniper reward.
    /// </summary>
    void Instance_OnRewardedVideoCallBack(RewardVideoResults _result, RewardType _rewardType, int _valueOfReward)
    {
        if (_rewardType == RewardType.Sniper)
        {
            if (_result == RewardVideoResults.Complete)
            {
                uiController.showGunButtons();

                if (AdsManager.Instance)
                    AdsManager.Instance.SetEvent("Get Health after watching video");
            }
        }
        AdsManager.Instance.OnRewardedVideoCallBack -= Instance_OnRewardedVideoCallBack;
    }

    void DisableEffect()
    {
        noCashEffect.SetActive(false);
    }

    /// <summary>
    /// Hides the popup that is currently showing, then removes both handlers just as WatchVideo
    /// does.
    /// </summary>
    public void EndPopup()
    {
        PopUpSystem.Instance.getActivePopup().SetActive(false);

        PopUpSystem.YesButton -= WatchVideo;
        PopUpSystem.NoButton -= EndPopup;
    }
    public void OnNextCover()
    {

    }

    public void AddHeadShot()
    {
        uiController.headshotEffect.SetActive(true);
    }

    public void UpdateStatsAndAchievements(int value, bool enemyKill = false, bool dinoKill = false, bool isHeadShot = false, bool star = false, bool airCraftDestroyed = false, bool bombDefused = false)
    {
        if (AdsManager.Instance)
        {

        }
    }

    #region SwitchController

    public void EnterCar()
    {
        StartCoroutine(SwitchToCar());
    }

    /// <summary>
    /// Hides the player HUD and drive button and starts the fade, and the car HUD appears after two
    /// seconds. The player is moved to playerTempPos with rotation reset, and cam is cut to a 0.1
    /// far clip so it draws almost nothing. Removing the MainCamera tag stops Camera.main from
    /// returning cam.
    /// </summary>
    public IEnumerator SwitchToCar()
    {
        playerHud.SetActive(false);
        driveCarBtn.SetActive(false);
        FadeImg.GetComponent<FadeInController>().enabled = true;

        yield return new WaitForSeconds(2f);

        carHud.SetActive(true);
        mainController.transform.position = playerTempPos.position;
        mainController.transform.eulerAngles = new Vector3(0, 0, 0);
        camFarClipPlane = cam.farClipPlane;
        cam.farClipPlane = 0.1f;
        FadeImg.GetComponent<FadeOutController>().enabled = true;
        cam.gameObject.tag = "Untagged";
    }

    public void ExitCar()
    {
        StartCoroutine(SwitchToPlayer());
    }

    /// <summary>
    /// After the 2-second fade, the player HUD and camera return, the fade clears and the minimap
    /// follows cam.
    /// </summary>
    public IEnumerator SwitchToPlayer()
    {
        carHud.SetActive(false);
        FadeImg.GetComponent<FadeInController>().enabled = true;

        yield return new WaitForSeconds(2f);

        playerHud.SetActive(true);
        cam.farClipPlane = camFarClipPlane;
        // Putting the MainCamera tag back lets Camera.main find cam again.
        cam.gameObject.tag = "MainCamera";
        FadeImg.GetComponent<FadeOutController>().enabled = true;
        map.m_Target = cam.transform.gameObject;
    }

    /// <summary>
    /// Index 1 selects the main controller and index 2 the anti-aircraft gun; any other value does
    /// nothing. Each case turns one HUD button set on and the other off, and moves
    /// currentActivePlayerTransform and the minimap target to match. Index 1 resets the active
    /// transform to Players[selectedPlayer], even when a test player is running.
    /// </summary>
    public void SwitchController(int index)
    {
        switch (index)
        {
            case 1:

                mainController.SetActive(true);
                mainControllerCamera.gameObject.SetActive(true);

                map.m_Target = divisionCamera.gameObject;

                for (int i = 0; i < uiController.mainControllerButtons.Length; i++)
                {
                    uiController.mainControllerButtons[i].SetActive(true);
                }

                for (int i = 0; i < uiController.anitAirCraftControllerButtons.Length; i++)
                {
                    uiController.anitAirCraftControllerButtons[i].SetActive(false);
                }

                antiAirCraftController.ControlDeActive();

                currentActivePlayerTransform = Players[selectedPlayer].transform;

                break;

            case 2:
                mainController.SetActive(false);
                mainControllerCamera.gameObject.SetActive(false);

                for (int i = 0; i < uiController.mainControllerButtons.Length; i++)
                {
                    uiController.mainControllerButtons[i].SetActive(false);
                }

                for (int i = 0; i < uiController.anitAirCraftControllerButtons.Length; i++)
                {
                    uiController.anitAirCraftControllerButtons[i].SetActive(true);
                }

                currentActivePlayerTransform = antiAirCraftController.transform;

                antiAirCraftController.mainCamera.gameObject.SetActive(true);
                map.m_Target = antiAirCraftController.mainCamera.gameObject;
                antiAirCraftController.ControlActive();

                break;

            default:
                break;
        }
    }

    #endregion


    /// <summary>
    /// Spawns totalCivilian copies, each from a randomly chosen prefab. Each copy is parented to a
    /// random path point, and worldPositionStays false places it at that point's origin. Every copy
    /// receives the full path list as its walk points.
    /// </summary>
    void OnSetupCivilians()
    {
        if (currentLevel.hasCivilian)
        {
            for (int i = 0; i < currentLevel.totalCivilian; i++)
            {
                GameObject civilian = Instantiate(currentLevel.civilianPrefabs[RandomCivilian], currentLevel.civilianPath[RandomPathPoint], false);
                civilian.GetComponent<CivilianAIManager>().walkPoints = currentLevel.civilianPath;
                civilian.SetActive(true);
            }
        }
    }

    /// <summary>
    /// The integer Random.Range excludes its upper bound, so three prefabs give an index of 0, 1 or
    /// 2.
    /// </summary>
    private int RandomCivilian
    {
        get
        {
            return Random.Range(0, currentLevel.civilianPrefabs.Count);
        }
    }

    private int RandomPathPoint
    {
        get
        {
            return Random.Range(0, currentLevel.civilianPath.Count);
        }
    }
}
