/*
 * Drives the Main_Menu scene through the shared test host. Each test seeds PlayerPrefs, loads the
 * scene and runs frames, then clicks objects by name and checks the active screens, the wallet
 * texts and the saved prefs. Claimed writes the daily bonus keys, so a test can choose whether the
 * bonus popup opens. Shown lists the active screens in the controller's order, so an empty string
 * means no screen is up, which is the case while the bonus popup covers the menu. The Day helpers
 * read the bonus buttons: an interactable button is claimable, and an active first child marks a
 * claimed day.
 */
using System;
using System.Linq;
using SelnoRel;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : GameTest
{
    // The last daily bonus claimed hours ago, after days claims of the cycle, as CheckDailyBonuns keeps it.
    static void Claimed(double hours, int days = 1)
    {
        // The three keys are written together; the tests pass 0 hours to keep the popup closed and
        // 25 hours to open it.
        PlayerPrefs.SetInt("HasLogin", 0);
        PlayerPrefs.SetInt("CurrentGiftCollected", days);
        PlayerPrefs.SetString("LoginDayTime", DateTime.Now.AddHours(-hours).ToString());
    }

    static void Open()
    {
        Host.LoadScene("Main_Menu");
        // 1.1 s is 66 frames of 1/60 s. Every check after Open runs only after these frames, so
        // work the menu delays by up to that long has already happened.
        Run(1.1f);
    }

    static MainMenuController Menu => MainMenuController.Instance;

    static string Shown()
    {
        // The order follows Menu.screens. If no screen is active the result is "", not null.
        return string.Join(",", Menu.screens.Where(s => s.activeSelf).Select(s => s.name));
    }

    static T On<T>(string name) where T : Component
    {
        // Program.Find only sees active objects, as the base class's Shown relies on, so the
        // screen holding the component must already be open.
        return Program.Find<T>(name);
    }

    static GameObject Bonus => Find<CheckDailyBonuns>().DailyBonus;

    static Button Day(int day)
    {
        // Days are 1-based: Day(1) reads RewardImages[0].
        return Bonus.GetComponent<DailyBonusUiController>().RewardImages[day - 1];
    }

    static bool Claimable(int day)
    {
        return Day(day).interactable;
    }

    static bool Marked(int day)
    {
        return Day(day).transform.GetChild(0).gameObject.activeSelf;
    }

    [Fact]
    public void MenuButtonsShowOneScreenAtATime()
    {
        // A claim made 0 hours ago keeps the bonus popup shut, so MenuScreen starts as the only
        // active screen.
        Claimed(0);
        Open();
        Assert.Equal("MenuScreen", Shown());
        (string button, string screen)[] steps =
        {
            ("Store", "StoreScreen"), ("Back", "MenuScreen"), ("NewGame", "StoreScreen"), ("Back", "MenuScreen"),
            ("Missions", "MissionsScreen"), ("Back", "MenuScreen"), ("MoreGames", "MoreGamesScreen"),
            ("Back", "MenuScreen"), ("Store", "StoreScreen"), ("StorePlay", "MissionsScreen"), ("Menu", "MenuScreen"),
            ("Store", "StoreScreen"), ("Menu", "MenuScreen"), ("Exit", "ExitScreen"), ("Back", "MenuScreen")
        };
        // Each click must leave exactly one named screen active. NewGame leads to the store and
        // StorePlay leads to missions, not back to the menu.
        foreach ((string button, string screen) in steps)
        {
            Click(button);
            Assert.Equal(screen, Shown());
        }
        // The menu screen has no back button: the device's back key reaches the handler.
        Menu.OnBackButtonClick();
        Assert.Equal("ExitScreen", Shown());
        Click("ExitYes");
        // The host records the quit request instead of ending the process.
        Assert.True(Host.QuitRequested);
    }

    [Fact]
    public void MenuLinksAndInfoPanel()
    {
        Claimed(0);
        Open();
        Click("RateUs");
        // OpenedUrls keeps the opened links in order, so Last is the link the most recent click
        // opened.
        Assert.Equal("https://play.google.com/store/apps/details?id=" + Application.identifier, Host.OpenedUrls.Last());
        Click("Info");
        Animator info = Menu.infoPanel.GetComponent<Animator>();
        // The info panel is driven only through its Animator's "Open" bool; CloseInfo clears the
        // same bool.
        Assert.True(info.GetBool("Open"));
        Click("HelpCenter");
        Assert.Equal("http://www.studio.example/", Host.OpenedUrls.Last());
        Click("CloseInfo");
        Assert.False(info.GetBool("Open"));
        Click("MoreGames");
        Click("Developer");
        Assert.StartsWith("https://play.google.com/store/apps/developer?id=", Host.OpenedUrls.Last());
        // Three links in all, from RateUs, HelpCenter and Developer. Info, CloseInfo and MoreGames
        // open none.
        Assert.Equal(3, Host.OpenedUrls.Count);
    }

    [Fact]
    public void WalletShowsSavedCashAndGoldWithDefaults()
    {
        Claimed(0);
        Open();
        // With no TotalCash or TotalGold key, the wallet shows the defaults 100 and 10.
        Assert.Equal("100", Menu.cashText.text);
        Assert.Equal("10", Menu.goldText.text);
        // Host.Reset rebuilds the world but keeps PlayerPrefs, so the values written next are read
        // by the second Open.
        Host.Reset();
        PlayerPrefs.SetInt("TotalCash", 2500);
        PlayerPrefs.SetInt("TotalGold", 3);
        Open();
        Assert.Equal("2500", Menu.cashText.text);
        Assert.Equal("3", Menu.goldText.text);
    }

    [Fact]
    public void UnlockAllOpensTwentyMissionsAndGrants90000()
    {
        Claimed(0);
        MenuScene.UnlockAll = true;
        try
        {
            Open();
        }
        finally
        {
            // UnlockAll is static, so the finally clears it even if Open throws; otherwise it
            // would leak into later tests that share the world.
            MenuScene.UnlockAll = false;
        }
        Assert.Equal(20, PlayerPrefs.GetInt("UnlockedMission", 1));
        // 90100 is the default 100 cash plus the 90000 grant.
        Assert.Equal("90100", Menu.cashText.text);
        Assert.Equal(90100, PlayerPrefs.GetInt("TotalCash", 0));
        Click("Missions");
        Assert.All(Find<MissionSelection>().missions, m => Assert.False(m.isLocked));
    }

    [Fact]
    public void MenuMusicPlaysAndSlidersSetTheVolumes()
    {
        Claimed(0);
        Host.LoadScene("Main_Menu");
        SoundController sound = SoundController.Instance;
        sound.soundVolume = 0.6f;
        sound.musicVolume = 0.3f;
        // The volumes are set before any frame runs, so the sliders read 0.6 and 0.3 when the menu
        // starts in these 6 frames.
        Run(0.1f);
        Assert.True(sound.musicSource.isPlaying);
        Assert.Equal("MainMenu", sound.musicSource.clip.name);
        Assert.Equal(0.6f, Menu.soundSlider.value);
        Assert.Equal(0.3f, Menu.musicSlider.value);
        // Setting a slider's value fires its change handler; the following frames let the
        // controller apply it to the source.
        On<Slider>("SoundSlider").value = 0.2f;
        On<Slider>("MusicSlider").value = 0.8f;
        Run(0.1f);
        Assert.Equal(0.2f, sound.soundVolume);
        Assert.Equal(0.8f, sound.musicVolume);
        Assert.Equal(0.8f, sound.musicSource.volume);
        // Kept: Game_Play's sound controller and the next start take them.
        Host.LoadScene("Game_Play");
        Run(0.1f);
        Assert.Equal(0.2f, SoundController.Instance.soundVolume);
        Assert.Equal(0.8f, SoundController.Instance.musicSource.volume);
        Host.LoadScene("Main_Menu");
        Run(0.1f);
        // The menu's slider takes 0.2 again on a fresh load, so the value outlived both scene
        // changes.
        Assert.Equal(0.2f, Menu.soundSlider.value);
    }

    [Fact]
    public void DailyBonusFirstRunClaimCreditsCashAndMarksTheDay()
    {
        // No Claimed call means no bonus keys at all, so the popup opens on the first run and
        // hides every screen.
        Open();
        Assert.True(Bonus.activeSelf);
        Assert.Equal("", Shown());
        Assert.True(Claimable(1));
        Assert.All(Enumerable.Range(2, 6), d => Assert.False(Claimable(d)));
        // Day 2 is not interactable, so the click does nothing and cash stays at 100.
        Click("Day2");
        Assert.Equal("100", Menu.cashText.text);
        Click("Day1");
        // Day 1 pays 100: 100 becomes 200. The claim also closes the popup and brings back
        // MenuScreen.
        Assert.Equal("200", Menu.cashText.text);
        Assert.Equal(200, PlayerPrefs.GetInt("TotalCash", 0));
        Assert.Equal(1, PlayerPrefs.GetInt("CurrentGiftCollected", 0));
        Assert.True(Marked(1));
        Assert.False(Bonus.activeSelf);
        Assert.Equal("MenuScreen", Shown());
        Host.Reset();
        Open();
        // The claim saved its time, so the reload inside 24 hours keeps the popup shut.
        Assert.False(Bonus.activeSelf);
        Assert.Equal("200", Menu.cashText.text);
    }

    [Theory]
    [InlineData(23, false)]
    [InlineData(25, true)]
    public void DailyBonusOpensOnlyAfter24Hours(double hours, bool opens)
    {
        // Three days claimed means day 4 is next. 23 hours keeps the popup closed and 25 opens it.
        Claimed(hours, 3);
        Open();
        // One more second of frames on top of Open, so a popup that opens late is still seen.
        Run(1f);
        Assert.Equal(opens, Bonus.activeSelf);
        Assert.Equal(opens ? "" : "MenuScreen", Shown());
        if (opens)
        {
            Assert.True(Claimable(4));
            Assert.All(new[] { 1, 2, 3, 5, 6, 7 }, d => Assert.False(Claimable(d)));
            Assert.All(new[] { 1, 2, 3 }, d => Assert.True(Marked(d)));
            Assert.All(new[] { 4, 5, 6, 7 }, d => Assert.False(Marked(d)));
            Click("CloseBonus");
            Assert.False(Bonus.activeSelf);
            Assert.Equal("MenuScreen", Shown());
            // Closing without claiming leaves the day count at 3.
            Assert.Equal(3, PlayerPrefs.GetInt("CurrentGiftCollected", 0));
        }
    }

    [Fact]
    public void DailyBonusStartsAgainAtDay1AfterTheSeventhDay()
    {
        // Six days claimed 25 hours ago offers day 7.
        Claimed(25, 6);
        Open();
        Assert.True(Claimable(7));
        Click("Day7");
        // Day 7 pays 1000: 100 becomes 1100.
        Assert.Equal("1100", Menu.cashText.text);
        // After the seventh claim the counter goes back to 0 rather than 7.
        Assert.Equal(0, PlayerPrefs.GetInt("CurrentGiftCollected", -1));
        Host.Reset();
        Open();
        Assert.False(Bonus.activeSelf);
        Host.Reset();
        // Only the claim time is pushed back. With the counter at 0, day 1 is offered and no day
        // is marked.
        PlayerPrefs.SetString("LoginDayTime", DateTime.Now.AddHours(-25).ToString());
        Open();
        Assert.True(Bonus.activeSelf);
        Assert.True(Claimable(1));
        Assert.All(Enumerable.Range(1, 7), d => Assert.False(Marked(d)));
        Click("Day1");
        // 1100 + 100 from day 1.
        Assert.Equal("1200", Menu.cashText.text);
        Assert.Equal(1, PlayerPrefs.GetInt("CurrentGiftCollected", 0));
    }

    [Fact]
    public void MissionSelectionOpensUnlockedMissionsAndPlaysTheChosenOne()
    {
        Claimed(0);
        // With UnlockedMission at 2, missions 1 and 2 are open and 3 to 5 are locked.
        PlayerPrefs.SetInt("UnlockedMission", 2);
        Open();
        Click("Missions");
        for (int i = 1; i <= 5; i++)
        {
            MissionDetail m = On<MissionDetail>("Mission" + i);
            Assert.Equal(i > 2, m.isLocked);
            Assert.Equal(i > 2 ? "Locked" : "Mission " + i, m.titleText.text);
            Assert.Equal(i > 2 ? "Lock" : "Unlock", m.iconImage.sprite.name);
        }
        MissionSelection.MissionPopUp popup = Find<MissionSelection>().missionPopUp;
        Click("Mission4");
        // A locked card still opens the popup, but with the LOCKED title and no play button.
        Assert.Equal("LOCKED", popup.titleText.text);
        Assert.False(popup.playButton.activeSelf);
        Run(1f);
        Click("Mission2");
        Vector3 from = On<Transform>("Mission2").position;
        Vector3 to = new Vector3(0, -100, 0);
        Vector3 at = popup.PopUp.transform.position;
        // Right after the click the popup sits nearer the clicked card than its target and is
        // under half scale. By 0.5 s it is exactly at (0, -100, 0) at full scale, so it grows out
        // of the card.
        Assert.True(Vector3.Distance(at, from) < Vector3.Distance(at, to));
        Assert.True(popup.PopUp.transform.localScale.x < 0.5f);
        Run(0.5f);
        Assert.Equal(to, popup.PopUp.transform.position);
        Assert.Equal(Vector3.one, popup.PopUp.transform.localScale);
        Assert.Equal("MISSION :2", popup.titleText.text);
        Assert.Equal("Mission2Background", popup.bgImage.sprite.name);
        Click("Play");
        // Play stores the mission in CurrentMission and switches to the loading screen in the same
        // click.
        Assert.Equal(2, PlayerPrefs.GetInt("CurrentMission", 0));
        Assert.Equal("LoadingScreen", Shown());
    }

    [Fact]
    public void LoadingScreenLoadsGamePlayWithTheChosenMission()
    {
        Claimed(0);
        PlayerPrefs.SetInt("UnlockedMission", 3);
        Open();
        Click("Missions");
        Click("Mission3");
        Click("Play");
        Loading loading = Find<Loading>();
        // Each frame advances the loading by 30 %: one frame gives 30 %, three give 90 %, and the
        // fourth loads Game_Play.
        Program.Frame();
        Assert.Equal("30 %", loading.loadingText.text);
        Assert.Equal(0.3f, loading.loadingBar.fillAmount, 3);
        Program.Frame();
        Program.Frame();
        Assert.Equal("90 %", loading.loadingText.text);
        Assert.Equal(0.9f, loading.loadingBar.fillAmount, 3);
        Program.Frame();
        Assert.Null(Find<MainMenuController>());
        GameController game = Find<GameController>();
        Assert.NotNull(game);
        // The mission number is 1-based, so mission 3 is levels[2].
        Assert.Equal(3, Globals.currentLevelNumber);
        Assert.Equal("Level3", game.currentLevel.name);
        Assert.Equal(game.levels[2].titleDetails, RFPSUIController.SharedInstance.titleLbl.text);
    }

    static GameObject Gun(string name)
    {
        // Single throws unless exactly one gun is named "Gun" plus the given name.
        return Find<MenuPlayer>().playerGuns.Single(g => g.name == "Gun" + name);
    }

    [Fact]
    public void WeaponsStoreCardsBuySelectAndPlay()
    {
        Claimed(0);
        Open();
        Click("Store");
        // The card slide takes up to 1.1 s, so positions are checked only after that.
        Run(1.1f);
        WeaponsStore store = Find<WeaponsStore>();
        Assert.Equal(store.mainPos.localPosition, store.weapons[0].transform.localPosition);
        Assert.True(Gun("Pistol").activeSelf);
        Assert.False(store.buyButton.activeSelf);
        Click("Next");
        Run(1.1f);
        Assert.Equal(store.mainPos.localPosition, store.weapons[1].transform.localPosition);
        Assert.Equal(store.endPos.localPosition, store.weapons[0].transform.localPosition);
        // Only the gun of the card in front is active.
        Assert.Equal(new[] { "GunMP5" }, Find<MenuPlayer>().playerGuns.Where(g => g.activeSelf).Select(g => g.name));
        Assert.Equal("150 $   |   5Gold", store.weapons[1].priceText.text);
        Assert.True(store.buyButton.activeSelf);
        Click("Buy");
        Assert.False(store.buyButton.activeSelf);
        Assert.Equal("Purchased", store.weapons[1].priceText.text);
        // Default wallet 100 cash and 10 gold against a 150 $ or 5 Gold price: cash falls short,
        // so gold pays and goes from 10 to 5 while cash stays at 100.
        Assert.Equal("100", Menu.cashText.text);
        Assert.Equal("5", Menu.goldText.text);
        Click("Select");
        // Selecting MP5 stores 3 in CurrentGun and leaves it as the only selected weapon.
        Assert.Equal(3, PlayerPrefs.GetInt("CurrentGun", 0));
        Assert.Equal(new[] { "MP5" }, store.weapons.Where(w => w.isSelected).Select(w => w.name));
        Click("Previous");
        // Two steps back from index 1 wrap past 0 to index 3, the Sniper, and the Pistol card
        // moves to startPos.
        Click("Previous");
        Run(1.1f);
        Assert.Equal("Sniper", store.weapons[store.currentIndex].name);
        Assert.Equal(store.mainPos.localPosition, store.weapons[3].transform.localPosition);
        Assert.Equal(store.startPos.localPosition, store.weapons[0].transform.localPosition);
        Assert.True(Gun("Sniper").activeSelf);
        // currentIndex changes in the click itself, before any slide frames run; Next from index 3
        // wraps to the Pistol at 0.
        Click("Next");
        Assert.Equal("Pistol", store.weapons[store.currentIndex].name);
        Click("StorePlay");
        // StorePlay saves Guns0 = 2 and Guns1 = 3 and writes no Guns2, then opens missions.
        Assert.Equal(2, PlayerPrefs.GetInt("Guns0", 0));
        Assert.Equal(3, PlayerPrefs.GetInt("Guns1", 0));
        Assert.False(PlayerPrefs.HasKey("Guns2"));
        Assert.Equal("MissionsScreen", Shown());
    }

    [Theory]
    [InlineData(500, 10, 350, 10, true)]
    [InlineData(100, 4, 100, 4, false)]
    public void StoreBuysWithCashThenGoldElseNotEnough(int cash, int gold, int cashAfter, int goldAfter, bool bought)
    {
        // 500 cash pays the 150 and leaves gold alone: 500 becomes 350. With 100 cash and 4 gold
        // neither price is met, so nothing changes and the not-enough panel shows.
        Claimed(0);
        PlayerPrefs.SetInt("TotalCash", cash);
        PlayerPrefs.SetInt("TotalGold", gold);
        Open();
        Click("Store");
        Click("Next");
        Click("Buy");
        WeaponsStore store = Find<WeaponsStore>();
        Assert.Equal(cashAfter.ToString(), Menu.cashText.text);
        Assert.Equal(goldAfter.ToString(), Menu.goldText.text);
        Assert.Equal(bought, PlayerPrefs.GetInt("MP5Purchased", 0) == 1);
        // The MP5Purchased pref and the card's isPurchased must agree; the buy button hides only
        // after a purchase.
        Assert.Equal(bought, store.weapons[1].isPurchased);
        Assert.Equal(!bought, store.notEnoughPanel.activeSelf);
        Assert.Equal(!bought, store.buyButton.activeSelf);
    }
}
