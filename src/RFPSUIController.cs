/*
 * Drives the level HUD and popups and exposes itself through the static SharedInstance. Start
 * registers it with GameController, copies the level's alert delay and starts a coroutine that
 * cycles the level's side-objective texts. LateUpdate runs two countdowns from Time.time, one that
 * fails limited-time levels when it runs out and one for attacking enemies, until isGameOver is
 * set. Mission complete pays cash, records the cleared level and fills the reward task list and
 * stars from pooled objects; the rest toggles buttons and panels for cover, climb, weapons, alerts
 * and the start message.
 */
using System.Collections;
using System.Collections.Generic;
using SelnoRel;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;

public class RFPSUIController : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so other scripts can reach it from their Start or Update; if several instances
    /// exist, the last one to wake wins.
    /// </summary>
    public static RFPSUIController SharedInstance;
    /// <summary>
    /// Index of the side objective being shown, kept so ObjectiveTextChange resumes from here.
    /// </summary>
    private int currentIndex;

    public GameObject pausePanel;

    #region New Code
    [Header("\t Start Message Setup")]
    public ObjectPooling ObjectiveUiPool;
    public GameObject startMessageUI;
    public Text titleLbl, msgLbl;
    public Transform objectivesContentPanel, skillsContentPanel;
    public GameObject startBtn;

    [Header("\t Game Complet Setup")]
    public GameObject missionCompletePopup;
    public Text levelCompleteText;
    public Transform contentPanel;
    public ObjectPooling poolManager;
    public List<GameObject> allStars;

    [Header("\t Game Fail setup")]
    public GameObject missionFailPopup;
    public Text levelFailText;

    [Header("\t Cover Ui Setup")]
    public GameObject coverBtnUI, nextCoverBtnUI;

    [Header("\t Climb Ui Setup")]
    public GameObject climbBtnUI;

    [Space(5)]
    public bool isGameOver;

    #endregion

    [Space(15)]
    public GameObject totalEnemiesUI;
    public GameObject totalBombsUI;

    public Text totalEnemies;
    public Text killedEnemies;

    public GameObject inventoryScreen;
    public GameObject[] buttons;
    public Sprite knife, fire;
    public GameObject carDrive;
    public GameObject[] stars;
    public GameObject headshotEffect;

    public GameObject remainingTimeParent;
    public Text remainingDetonateTime;
    public Text AttackingEnemiesRemaingTimeTxt;
    public Button antiAirCraftButton;
    /// <summary>
    /// Shared by both countdowns in LateUpdate and read by ObjectiveTextChange to build the
    /// reinforcement message.
    /// </summary>
    private float elapsedTime;
    private float startingTime;
    public float totalTimeToAlertAttackingEnemies;
    public float totalTime = 180;

    public GameObject[] objectsToDeactive;
    public GameObject[] mainControllerButtons;
    public GameObject[] anitAirCraftControllerButtons;
    public Image airCraftAlertImage;
    public Button nextWeapon;

    public PlayerInventory.InventoryDetail inventory;

    [HideInInspector] public bool isTimefinished = false;

    [SerializeField] private Text sideObjectiveText;
    /// <summary>
    /// Moment the attacking-enemies countdown began; it follows Time.time until the attack starts.
    /// </summary>
    private float timeInstant;
    public Text DefusedBombs, TotalDefusedBombs;
    private float playerHealth;
    private int starToGive;

    [SerializeField] private Image iconImage;
    [HideInInspector] public GameObject leftCoverButton, rightCoverButton;

    [SerializeField] private List<GameObject> hideOnThirstAlert;
    /// <summary>
    /// Kept separately so objects hidden by either alert reappear only when both are cleared.
    /// </summary>
    private bool isThirstAlert, isHungerAlert;
    [SerializeField] private Button genericButton;
    private Image buttonImage;

    /// <summary>
    /// Static, so subscribers stay registered across instances; the generic button raises it
    /// through OnGenericButtonClick.
    /// </summary>
    public static event ButtonClick onClick;
    public delegate void ButtonClick();

    private List<TaskMeta> allTasks;
    private List<RewardMeta> allRewards;

    private void Awake()
    {
        if (AdsManager.Instance)
        {
            AdsManager.Instance.SetCanvas(gameObject);
        }
        SharedInstance = this;
    }

    void Start()
    {
        // Done in Start rather than Awake, so GameController.Instance is expected to exist by the
        // time this runs.
        GameController.Instance.uiController = this;
        if (genericButton)
        {
            genericButton.onClick.AddListener(() =>
            {
                OnGenericButtonClick();
            });
        }
        startingTime = Time.time;

        // The next-weapon button is shown only when the MP5 has been purchased.
        if (inventory.getCurrentDetail(PlayerInventory.InventoryType.MP5).purchased)
        {

            nextWeapon.gameObject.SetActive(true);
        }
        else
        {
            nextWeapon.gameObject.SetActive(false);
        }

        // Overrides any inspector value with the current level's timeDelayToAlert.
        totalTimeToAlertAttackingEnemies = GameController.Instance.currentLevel.timeDelayToAlert;

        StartCoroutine(ObjectiveTextChange(5f, currentIndex));
    }

    /// <summary>
    /// Shows each side objective in turn: wait delay, hide the text panel, wait half a second, then
    /// show the new text. With delay 5, objective 0 appears at 5.5 seconds and objective 1 no
    /// earlier than 11 seconds.
    /// </summary>
    private IEnumerator ObjectiveTextChange(float delay, int index)
    {
        // Starts from currentIndex rather than 0 and writes it back each pass, so the field always
        // names the objective in progress.
        for (int i = currentIndex ; i < GameController.Instance.currentLevel.levelSideObjective.Length ; i++)
        {
            currentIndex = i;
            yield return new WaitForSeconds(delay);

            // The second objective waits until the kill count reaches the reinforcement
            // threshold. Its text is then rebuilt from the seconds left, so a threshold of 3 with
            // 40 seconds left reads "You got 40 Seconds...".
            if (i == 1)
            {
                yield return new WaitUntil(() => IsTotalKilledEnemiesToReinforcement());
                GameController.Instance.currentLevel.levelSideObjective[i] = "You got " + ((int)(totalTimeToAlertAttackingEnemies - elapsedTime)).ToString() + " Seconds to reach the enemy zone.";
            }
            // Hiding and reshowing the parent panel makes the text blink as it changes.
            sideObjectiveText.transform.parent.gameObject.SetActive(false);
            yield return new WaitForSeconds(.5f);
            sideObjectiveText.transform.parent.gameObject.SetActive(true);
            sideObjectiveText.text = GameController.Instance.currentLevel.levelSideObjective[i].ToString();
        }

        StopCoroutine("ObjectiveTextChange");
    }

    private bool IsTotalKilledEnemiesToReinforcement()
    {
        if (GameController.Instance.currentLevel != null)
        {
            // >=, so kills that jump past the threshold between two polls still end the wait in
            // ObjectiveTextChange.
            if (GameController.Instance.currentLevel.killedEnemies >= GameController.Instance.currentLevel.totalKilledEnemiesToReinforcement)
            {
                return true;
            }
            return false;
        }
        return false;
    }
    /// <summary>
    /// LateUpdate runs after Update and coroutines in each frame, so the times shown and checked
    /// here include the whole frame.
    /// </summary>
    void LateUpdate()
    {
        // Once the mission has ended, neither countdown advances or fires.
        if (isGameOver)
        {
            return;
        }
        if (GameController.Instance.currentLevel != null && GameController.Instance.currentLevel.isLimitedTime)
        {
            elapsedTime = Time.time - startingTime;

            // With totalTime 180 and 45.7 seconds elapsed, the label reads 134 and the same whole
            // number goes to EventsManager.
            if (elapsedTime < totalTime)
            {
                remainingDetonateTime.text = "Remaining Time :" + ((int)(totalTime - elapsedTime)).ToString();
                EventsManager.SharedInstance.OnCheckTime_Called((int)(totalTime - elapsedTime));
            }
            else if (isTimefinished == false)
            {
                isTimefinished = true;
                if (isGameOver == false)
                {
                    GameController.Instance.OnMissionFailed();
                }

            }
        }
        if (GameController.Instance.currentLevel.isAttackingEnemies == true)
        {
            // Reuses elapsedTime, so while enemies attack the field ends each frame holding
            // seconds since the attack began, overwriting the level timer value.
            elapsedTime = Time.time - timeInstant;

            if (elapsedTime < totalTimeToAlertAttackingEnemies)
            {
                // With a 30-second alert delay and 12 seconds since the attack started, this reads
                // 18; nothing is written once the delay has passed.
                AttackingEnemiesRemaingTimeTxt.text = "Remaining Time :" + ((int)(totalTimeToAlertAttackingEnemies - elapsedTime)).ToString();
            }
        }
        else
        {
            // Keeping timeInstant at the current time while no attack is on makes the countdown
            // start from the frame isAttackingEnemies turns true.
            timeInstant = Time.time;
        }
    }

    /// <summary>
    /// Lets a caller replace the default 180 seconds; the countdown still measures from the time
    /// Start ran.
    /// </summary>
    public void SetTotalTime(float _totalTime)
    {
        totalTime = _totalTime;
    }

    public void OnPauseButtonClick()
    {
        pausePanel.SetActive(true);

        if (AdsManager.Instance)
        {
            AdsManager.Instance.OnGamePause();
        }
        // Time.time stops advancing while timeScale is 0, so both countdowns in LateUpdate freeze
        // during the pause.
        Time.timeScale = 0;

    }

    public void OnResumeBtnOnClick()
    {
        pausePanel.SetActive(false);
        // Restores normal speed, which also lets the countdowns resume.
        Time.timeScale = 1;
    }



    /// <summary>
    /// Ends the level as won: shows the popup and reward list, pays cash, records progress, stops
    /// the siren and hands over to AdsManager. isGameOver makes any later call return at once.
    /// </summary>
    public void OnMissionComplete(string missionDetailes, List<TaskMeta> allTask)
    {
        print("OnMissionComplete...");
        if (isGameOver)
        {
            return;
        }
        isGameOver = true;

        if (allTask != null && allTask.Count > 0)
        {
            print("yes...");

        }
        else
        {
            print("Ohh nooO...");
        }
        print("All task in ui : " + allTask.Count);
        OnSetupRewardUI(allTask);
        missionCompletePopup.SetActive(true);

        levelCompleteText.text = missionDetailes;

        // The payout is 10 per enemy, doubled. For example, 100 saved with 5 enemies gives
        // 100 + 50 * 2 = 200.
        int dollars = PlayerPrefs.GetInt("TotalCash", 100);
        dollars += GameController.Instance.currentLevel.TotalEnemies * 10 * 2;
        PlayerPrefs.SetInt("TotalCash", dollars);
        // LevelsCleared only ever rises, so replaying an earlier level keeps the higher record.
        if (PlayerPrefs.GetInt("LevelsCleared", 0) < Globals.currentLevelNumber)
        {
            PlayerPrefs.SetInt("LevelsCleared", Globals.currentLevelNumber);
        }

        if (SoundController.Instance)
        {
            SoundController.Instance.StopMusic(SoundController.SoundType.Siren);
        }

        if (AdsManager.Instance)
        {
            AdsManager.Instance.OnGameComplete();
            AdsManager.Instance.SetEvent("Level" + Globals.currentLevelNumber + " completed");

            // Odd level numbers show the remove-ads popup and even ones the rate-us popup; level 3
            // gets remove-ads, level 4 rate-us.
            if (Globals.currentLevelNumber % 2 != 0)
            {
                AdsManager.Instance.ShowRemoveAdsPopUp();
            }
            else
            {
                AdsManager.Instance.ShowRateUsPopUp();
            }
        }
    }

    /// <summary>
    /// Puts one pooled task row per task under contentPanel and lights one star per task that is
    /// done and not failed.
    /// </summary>
    private void OnSetupRewardUI(List<TaskMeta> allTask)
    {
        int countTask = 0;
        for (int i = 0; i < allTask.Count; i++)
        {
            print("On Setupreward UI - " + i + " - " + allTask[i].Name);
            GameObject go = poolManager.GetPooledObject();
            // Assigning the parent keeps the world transform, which can change the scale, so it is
            // reset to one afterwards.
            go.transform.parent = contentPanel;
            go.transform.localScale = Vector3.one;
            go.GetComponent<SetupTaskUI>().OnSetupTask(allTask[i], TaskUIType.GameOver, null, false);
            go.SetActive(true);

            if (allTask[i].IsDone && !allTask[i].IsFail)
            {
                countTask++;
            }
        }

        // With 3 tasks of which 2 are done and not failed, allStars[0] and allStars[1] turn on;
        // allStars needs at least as many entries as tasks.
        if (countTask > 0)
        {
            for (int i = 0; i < countTask; i++)
            {
                allStars[i].SetActive(true);
            }
        }

    }

    internal void UpdateBombDefuseCounter(int bombDefused, int totalBombsToDefuse)
    {
        DefusedBombs.text = "Defused : " + bombDefused;
        // Remaining is total minus defused, so 2 defused of 5 reads "Remaining : 3".
        TotalDefusedBombs.text = "Remaining : " + (totalBombsToDefuse - bombDefused);
    }

    /// <summary>
    /// Grades the run by player health: 80 or more gives 3 stars, 60 up to 80 gives 2, anything
    /// lower gives 1. Health 65 gives 2 stars, so stars[0] and stars[1] turn on after the stats
    /// update.
    /// </summary>
    private void SetStars()
    {
        playerHealth = GameController.Instance.mainController.GetComponent<Health>().health;
        print("playerhealth" + playerHealth);
        if (playerHealth >= 80)
        {
            starToGive = 3;
            GameController.Instance.UpdateStatsAndAchievements(starToGive, false, false, false, true, false, false);
        }
        else if (playerHealth >= 60)
        {
            starToGive = 2;
            GameController.Instance.UpdateStatsAndAchievements(starToGive, false, false, false, true, false, false);
        }
        else
        {
            starToGive = 1;
            GameController.Instance.UpdateStatsAndAchievements(starToGive, false, false, false, true, false, false);
        }
        print("starToGive" + starToGive);
        for (int i = 0 ; i < starToGive ; i++)
        {
            stars[i].SetActive(true);
        }
    }

    /// <summary>
    /// Shows the fail popup and runs the same siren stop and ad popup choice as completion, but
    /// pays nothing and does not set isGameOver itself.
    /// </summary>
    public void OnMissionFailed(string missionDetails)
    {
        missionFailPopup.SetActive(true);

        levelFailText.text = missionDetails;

        if (SoundController.Instance)
        {
            SoundController.Instance.StopMusic(SoundController.SoundType.Siren);
        }

        if (AdsManager.Instance)
        {
            AdsManager.Instance.OnGameFail();
        }

        if (AdsManager.Instance)
        {
            AdsManager.Instance.SetEvent("Level" + Globals.currentLevelNumber + " failed");
        }

        // Same odd and even rule as OnMissionComplete: odd levels get remove-ads, even levels
        // rate-us.
        if (Globals.currentLevelNumber % 2 != 0)
        {
            if (AdsManager.Instance)
            {
                AdsManager.Instance.ShowRemoveAdsPopUp();
            }
        }
        else if (AdsManager.Instance)
        {
            AdsManager.Instance.ShowRateUsPopUp();
        }
    }

    public void ShowTotalEnemies()
    {
        totalEnemiesUI.SetActive(true);
    }

    public void ShowBombDefusedPanel()
    {
        totalBombsUI.SetActive(true);
    }

    public void UpdateEnemiesCounter(int killed, int total)
    {
        killedEnemies.text = "killed : " + killed;
        // Alive is total minus killed, so 3 killed of 10 reads "alive : 7".
        totalEnemies.text = "alive : " + (total - killed);
    }

    private int GetTotalCash()
    {
        // A player with no saved value starts at 100 cash.
        return PlayerPrefs.GetInt("TotalCash", 100);
    }

    public void SetTotalCash(int cash)
    {
        // Adds to the stored balance; with nothing saved yet, adding 50 stores 150.
        int totalCash = GetTotalCash() + cash;
        PlayerPrefs.SetInt("TotalCash", totalCash);
    }

    private int GetTotalGold()
    {
        // A player with no saved value starts at 10 gold.
        return PlayerPrefs.GetInt("TotalGold", 10);
    }

    public void SetTotalGold(int gold)
    {
        int goldtotal = GetTotalGold() + gold;
        PlayerPrefs.SetInt("TotalGold", goldtotal);
    }

    public void ChangeWeaponIcon(Sprite sprite)
    {
        if (iconImage)
        {
            iconImage.sprite = sprite;
        }
    }

    public void OnInventoryButtonClick()
    {
        PlayerInventory.InventorySystem.Instance.ShowPlayerInventory();
    }

    public void HideInventory()
    {
        inventoryScreen.SetActive(false);
    }

    #region Cover Ui Setup
    public void SetCoverButton(bool isActive)
    {
        leftCoverButton.SetActive(isActive);
        rightCoverButton.SetActive(isActive);
    }
    #endregion


    #region Thirst Alert
    public void ThirstAlert(bool isAlert)
    {
        isThirstAlert = isAlert;
        foreach (GameObject go in hideOnThirstAlert)
        {
            if (go)
            {
                // Objects show only when neither alert is active, so thirst on with hunger off
                // keeps them hidden.
                go.SetActive(!(isThirstAlert || isHungerAlert));
            }
        }
    }
    #endregion

    #region Hunger Alert
    /// <summary>
    /// This toggles the same hideOnThirstAlert list as ThirstAlert; those objects show again only
    /// once neither alert is active.
    /// </summary>
    public void HungerAlert(bool isAlert)
    {
        isHungerAlert = isAlert;
        foreach (GameObject go in hideOnThirstAlert)
        {
            if (go)
            {
                go.SetActive(!(isThirstAlert || isHungerAlert));
            }
        }
    }
    #endregion

    #region Custome Button Setup
    public void ShowButton(Sprite sprite, bool isShow)
    {
        // The button's image is looked up on first use and cached for later calls; genericButton
        // must be assigned.
        if (!buttonImage)
        {
            buttonImage = genericButton.image;
        }

        buttonImage.sprite = sprite;
        // The sprite is set even when the button is being hidden, so it is ready when next shown.
        genericButton.gameObject.SetActive(isShow);
    }
    #endregion

    private void OnGenericButtonClick()
    {
        // The event is null when nothing has subscribed, so a click with no listeners does
        // nothing.
        if (onClick != null)
        {
            onClick();
        }
    }

    /// <summary>
    /// Knife mode keeps only the first button, showing the knife sprite, and hides the second and
    /// third.
    /// </summary>
    public void showKnifeButtons()
    {
        buttons[0].SetActive(true);
        buttons[0].GetComponent<Image>().sprite = knife;
        buttons[1].SetActive(false);
        buttons[2].SetActive(false);
    }

    /// <summary>
    /// Gun mode shows every button and gives the first one the fire sprite; buttons needs at least
    /// three entries for the knife mode above.
    /// </summary>
    public void showGunButtons()
    {
        foreach (GameObject button in buttons)
        {
            button.SetActive(true);
        }
        buttons[0].GetComponent<Image>().sprite = fire;
    }

    public void ActivateAntiAirCraftButton()
    {
        antiAirCraftButton.gameObject.SetActive(true);
    }

    public void DeActivateAntiAirCraftButton()
    {
        antiAirCraftButton.gameObject.SetActive(false);
    }


    /// <summary>
    /// Asks GameController to switch to controller 2; ActivateMainController below asks for
    /// controller 1.
    /// </summary>
    public void ActivateAntiAirCraftController()
    {
        GameController.Instance.SwitchController(2);
    }

    public void ActivateMainController()
    {
        GameController.Instance.SwitchController(1);
    }

    public void ActivateAirCraftAlert()
    {
        airCraftAlertImage.gameObject.SetActive(true);
    }
    public void DeActivateAirCraftAlert()
    {
        airCraftAlertImage.gameObject.SetActive(false);
    }

    #region Cover System
    public void OnCoverButtonStatus(bool value)
    {
        coverBtnUI.SetActive(value);
    }


    /// <summary>
    /// Pressing and releasing the TakeCover virtual button in one call acts as a single tap for
    /// anything polling it.
    /// </summary>
    public void OnTakeCover()
    {
        CrossPlatformInputManager.SetButtonDown("TakeCover");
        CrossPlatformInputManager.SetButtonUp("TakeCover");
    }


    public void OnChangeNextCoverStatus(bool value)
    {
        nextCoverBtnUI.SetActive(value);
    }

    /// <summary>
    /// Uses the cover that CoverRayCaster stored in PlayerCoverManager.freshCoverInfo.
    /// </summary>
    public void OnMoveToNextCover()
    {
        GameController.Instance.FPSMain.GetComponent<PlayerCoverManager>().OnSetupNextCover();
    }
    #endregion



    #region Climb System

    public void OnClimbButtonStatus(bool isActive)
    {
        climbBtnUI.SetActive(isActive);
    }
    #endregion

    /// <summary>
    /// Fills and shows the start message: sets the texts, stores the task and reward lists, then
    /// builds their UI. The lists are stored before the setup calls because those methods read the
    /// fields.
    /// </summary>
    public void OnStartupMessage_Called(string title, string msg, List<TaskMeta> allTasks, List<RewardMeta> allRewards)
    {
        // Clearing listeners first keeps repeated calls from stacking several start handlers on
        // the button.
        startBtn.GetComponent<Button>().onClick.RemoveAllListeners();
        startBtn.GetComponent<Button>().onClick.AddListener(OnStartButton_Clicked);
        titleLbl.text = title;
        msgLbl.text = msg;
        this.allTasks = allTasks;
        this.allRewards = allRewards;
        startMessageUI.SetActive(true);
        OnSetupAllTasks();
        OnSetupAllRewards();
    }

    private void OnSetupAllTasks()
    {

        foreach (TaskMeta taskMeta in allTasks)
        {
            OnSetupTask(taskMeta);
        }
    }
    /// <summary>
    /// Each task takes one pooled row under objectivesContentPanel, set up in the game-start style;
    /// as in OnSetupRewardUI, the scale is reset after parenting.
    /// </summary>
    private void OnSetupTask(TaskMeta taskMeta)
    {
        GameObject go = ObjectiveUiPool.GetPooledObject();
        go.transform.parent = objectivesContentPanel;
        go.transform.localScale = Vector3.one;
        go.GetComponent<SetupTaskUI>().OnSetupTask(taskMeta, TaskUIType.GameStart, null, false);
        go.SetActive(true);
    }


    /// <summary>
    /// Rewards are only written to the log; no UI object is made for them here.
    /// </summary>
    private void OnSetupAllRewards()
    {
        foreach (RewardMeta rewardMeta in allRewards)
        {
            print("Reward meta : " + rewardMeta.Type);
        }
    }

    /// <summary>
    /// Passes the start to GameController through UpdateTaskData, then hides the start message.
    /// </summary>
    private void OnStartButton_Clicked()
    {
        GameController.Instance.UpdateTaskData(true, false);
        startMessageUI.SetActive(false);
    }

}
