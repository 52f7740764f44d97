/*
 * Runs the main menu. It shows one screen panel at a time from a list by index, keeps a back
 * target, binds the volume sliders to SoundController and PlayerPrefs, and stores cash and gold
 * totals in PlayerPrefs while showing them in text fields. Other menu scripts reach it through the
 * Instance property, which finds it on first use. Cash and gold changes are passed as amounts to
 * add, so a negative amount spends.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class MainMenuController : MonoBehaviour
{
    private static MainMenuController _instance;
    public static MainMenuController Instance
    {
        get
        {
            // Finds the scene's controller on first use, and finds it again if the cached one was
            // destroyed, because a destroyed Unity object compares as false.
            if (!_instance)
            {
                _instance = FindObjectOfType<MainMenuController>();

            }
            return _instance;
        }
    }
    [HideInInspector]
    public MissionSelection missionSelection;
    [Header("Unlock All")]
    public bool unlockAll;
    public List<GameObject> screens;
    int previousIndex;
    /// <summary>
    /// Starts at 1, so the panel at index 1 counts as already shown and OpenScreen(1) does nothing
    /// at first.
    /// </summary>
    int currentIndex = 1;
    public Scene EnvirnmentSnow;

    public Slider soundSlider;
    public Slider musicSlider;

    public GameObject infoPanel;
    Animator infoAnim;
    public Text cashText;
    public Text goldText;
    public GameObject coinsParticles;
    void Awake()
    {
    }
	
    // Use this for initialization
    void Start()
    {
        // The sliders take the current volumes before any change handler writes them back.
        soundSlider.value = SoundController.Instance.soundVolume;
        musicSlider.value = SoundController.Instance.musicVolume;
        SoundController.Instance.PlayMusic(SoundController.SoundType.MainMenu);
        // Adding zero simply loads the stored totals into the text fields.
        SetTotalCash(0);
        SetTotalGold(0);
        if (unlockAll)
        {
            UnlockAllLevels();
        }
    }
    void UnlockAllLevels()
    {
        // Sets the unlocked count to 20 and adds 90000 cash on every Start while unlockAll is set.
        PlayerPrefs.SetInt("UnlockedMission", 20);
        SetTotalCash(90000);
    }
    public void OpenScreen(int index)
    {
        // Reopening the current screen is ignored, which keeps previousIndex as the back target.
        if (currentIndex.Equals(index))
        {
            return;
        }
        // Hides the prior screen as well, in case it was left active, then swaps the current
        // screen for the new index. Example: while on screen 1, OpenScreen(2) hides 1, shows 2 and
        // makes 1 the back target.
        if (screens[previousIndex].activeInHierarchy)
        {
            screens[previousIndex].SetActive(false);
        }
        screens[currentIndex].SetActive(false);
        previousIndex = currentIndex;
        currentIndex = index;
        screens[currentIndex].SetActive(true);
    }
    public void OnBackButtonClick()
    {
        // From screen 1 the back button goes to screen 0. From any other screen it returns to the
        // screen opened before the current one.
        if (currentIndex.Equals(1))
        {
            previousIndex = 0;
        }
        if (previousIndex.Equals(1))
        {

        }
        OpenScreen(previousIndex);


    }
    public void OnNewGameButtonClick()
    {
        OpenScreen(3);
    }
    public void OnStoreButtonClick()
    {
        OpenScreen(3);
    }
    public void OnMenuButtonClick()
    {
        OpenScreen(1);
    }
    public void OnExitButtonClick()
    {
        OpenScreen(0);
    }
    public void OnMissionButtonClick()
    {
        OpenScreen(2);
    }
    public void OnLoadLevelAditive(int _currentMission)
    {

        OpenScreen(4);
    }
    public void OnExitYesButtonClick()
    {
        Application.Quit();
    }
    public void OnMoreGameClick()
    {
        OpenScreen(5);
    }
    public void OnRateUsButtonClick()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=" + Application.identifier);
    }
    public void OnSetingsButtonClick()
    {
    }
    public void OnSoundVolumeChange()
    {
        SoundController.Instance.soundVolume = soundSlider.value;
        // Writes the value under the same key each time the slider moves, so the last setting is
        // what gets stored.
        PlayerPrefs.SetFloat("SoundVolume", soundSlider.value);
    }
    public void OnMusicVolumeChange()
    {
        SoundController.Instance.musicVolume = musicSlider.value;
        PlayerPrefs.SetFloat("MusicVolume", musicSlider.value);
    }

    public void GooglePlayGames()
    {
        Application.OpenURL("https://play.google.com/store/apps/developer?id=Example%20Developer&hl=en");
    }
    public void HelpCenter()
    {
        Application.OpenURL("http://www.studio.example/");
    }
    public void NewsAndUpdates()
    {
        HelpCenter();
    }
    public void Notifications()
    {
        GooglePlayGames();
    }
    public void OpenMenuPanel()
    {
		// The Animator is fetched the first time either open or close is called, and then reused.
		if (!infoAnim)
		{
			infoAnim = infoPanel.GetComponent<Animator>();
		}
		if (!infoAnim.GetBool("Open"))
        {
            infoAnim.SetBool("Open", true);
        }
    }
    public void CloseMenuPanel()
    {
		if (!infoAnim)
		{
			infoAnim = infoPanel.GetComponent<Animator>();
		}
		if (infoAnim.GetBool("Open"))
        {

            infoAnim.SetBool("Open", false);

        }
    }
    public int GetTotalCash()
    {
        // A player with no saved total starts with 100 cash. Gold likewise defaults to 10.
        return PlayerPrefs.GetInt("TotalCash", 100);
    }
    public void SetTotalCash(int cash)
    {
        // Reads the total, adds the amount and writes it back, so SetTotalCash(-50) on 100 leaves
        // 50. The sum is stored as it is, so callers check the balance first, as the store does.
        int tempCash = GetTotalCash();
        tempCash += cash;
        PlayerPrefs.SetInt("TotalCash", tempCash);
        cashText.text = tempCash.ToString();
    }
    public int GetTotalGold()
    {
        return PlayerPrefs.GetInt("TotalGold", 10);
    }
    public void SetTotalGold(int gold)
    {
        int tempGold = GetTotalGold();
        tempGold += gold;
        PlayerPrefs.SetInt("TotalGold", tempGold);
        goldText.text = tempGold.ToString();
    }
    /// <summary>
    /// Credits the amount at once, then plays the coin particles at the position after the delay.
    /// </summary>
    public IEnumerator showAddCurrencyParticles(Vector3 position, int amount, float delay)
    {
        SetTotalCash(amount);
        yield return new WaitForSeconds(delay);
        if (coinsParticles)
        {
            // Each spawned effect removes itself two seconds after it appears.
            Destroy(Instantiate(coinsParticles, position, Quaternion.identity), 2f);
        }
    }
}
