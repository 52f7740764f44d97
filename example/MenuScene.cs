// Host example: builds the Main_Menu scene as the Unity scene would hold it (objects, components,
// inspector fields, button and slider listeners), playing the engine's part. No game logic.
using System.Collections.Generic;
using SelnoRel;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Build lays out the whole menu under one inactive Canvas, wires every button and slider straight
/// to a script method as a delegate, and activates the Canvas last so each script wakes with all
/// its inspector fields already set.
/// </summary>
static class MenuScene
{
    // MainMenuController's inspector flag "Unlock All" (Program sets it from the command line).
    public static bool UnlockAll;

    /// <summary>
    /// These three arrays run in parallel by store card index, so card 2 is AK47 at 400 cash or 15
    /// gold, and they must keep the same length.
    /// </summary>
    static readonly string[] Guns = { "Pistol", "MP5", "AK47", "Sniper" };
    static readonly int[] Prices = { 0, 150, 400, 2000 };
    static readonly int[] GoldPrices = { 0, 5, 15, 60 };

    public static void Build()
    {
        // Show prints this name.
        Program.Scene = "Main_Menu";
        GameObject cam = Make.Obj("Main Camera", null, new Vector3(0, 1, -10));
        // The MainCamera tag is what lets Camera.main find this camera.
        cam.tag = "MainCamera";
        cam.AddComponent<Camera>();

        SoundController sound = Make.Obj("Sound").AddComponent<SoundController>();
        // The music and the sound effects each get their own AudioSource on the same object.
        sound.musicSource = sound.gameObject.AddComponent<AudioSource>();
        sound.soundSource = sound.gameObject.AddComponent<AudioSource>();
        sound.sounds = new List<SoundController.Sound>();
        // One Sound entry is made per SoundType value, with a clip named after it, so a new enum
        // value gets its entry without a change here.
        foreach (SoundController.SoundType type in System.Enum.GetValues(typeof(SoundController.SoundType)))
        {
            sound.sounds.Add(new SoundController.Sound { type = type, clip = Make.Clip(type.ToString()) });
        }
        // The enemy clip list is empty, not null.
        sound.enemyClips = new AudioClip[0];

        // Built inactive and woken at the end, as a loaded scene wakes with its fields already set.
        GameObject canvas = Make.Obj("Canvas", null, default(Vector3), false);
        MainMenuController menu = canvas.AddComponent<MainMenuController>();
        CheckDailyBonuns bonus = canvas.AddComponent<CheckDailyBonuns>();
        // UnlockAll has to be set before Build runs, because it is copied here only once.
        menu.unlockAll = UnlockAll;
        menu.cashText = Make.Text("Cash", canvas);
        menu.goldText = Make.Text("Gold", canvas);
        menu.coinsParticles = Make.Prefab("CoinsParticles");

        GameObject exit = Make.Obj("ExitScreen", canvas, default(Vector3), false);
        Make.Text("Question", exit, "Do you want to exit?");
        // Buttons bind to the menu's methods now, before the canvas is activated.
        Make.Button("ExitYes", exit, menu.OnExitYesButtonClick);
        Make.Button("Back", exit, menu.OnBackButtonClick);

        // The menu screen is the only screen built active, so it is what shows when the canvas
        // wakes.
        GameObject main = Make.Obj("MenuScreen", canvas);
        Make.Button("NewGame", main, menu.OnNewGameButtonClick);
        Make.Button("Store", main, menu.OnStoreButtonClick);
        Make.Button("Missions", main, menu.OnMissionButtonClick);
        Make.Button("MoreGames", main, menu.OnMoreGameClick);
        Make.Button("Exit", main, menu.OnExitButtonClick);
        Make.Button("RateUs", main, menu.OnRateUsButtonClick);
        Make.Button("Info", main, menu.OpenMenuPanel);
        menu.soundSlider = Make.Slider("SoundSlider", main, menu.OnSoundVolumeChange);
        menu.musicSlider = Make.Slider("MusicSlider", main, menu.OnMusicVolumeChange);
        // The info panel is an active child of the menu screen with a bare Animator and no
        // controller set.
        menu.infoPanel = Make.Obj("InfoPanel", main);
        menu.infoPanel.AddComponent<Animator>();
        Make.Button("HelpCenter", menu.infoPanel, menu.HelpCenter);
        Make.Button("News", menu.infoPanel, menu.NewsAndUpdates);
        Make.Button("Notifications", menu.infoPanel, menu.Notifications);
        Make.Button("CloseInfo", menu.infoPanel, menu.CloseMenuPanel);

        GameObject more = Make.Obj("MoreGamesScreen", canvas, default(Vector3), false);
        Make.Button("Developer", more, menu.GooglePlayGames);
        Make.Button("Back", more, menu.OnBackButtonClick);

        GameObject loading = Make.Obj("LoadingScreen", canvas, default(Vector3), false);
        Loading load = loading.AddComponent<Loading>();
        load.loadingText = Make.Text("LoadingText", loading);
        load.loadingBar = Make.Image("LoadingBar", loading);

        // The list order fixes each screen's index: exit 0, menu 1, missions 2, store 3, loading
        // 4, more games 5, so reordering it moves which object sits at each index.
        menu.screens = new List<GameObject> { exit, main, BuildMissions(canvas, menu), BuildStore(canvas, menu), loading, more };
        bonus.MenuParent = main;
        // The daily bonus popup is built after the menu screen exists, because its controller also
        // takes that screen as MenuParent.
        bonus.DailyBonus = BuildDailyBonus(canvas, main);

        // Activating the canvas wakes its active descendants in the order they were created, which
        // is the order the store relies on.
        canvas.SetActive(true);
    }

    static GameObject BuildDailyBonus(GameObject canvas, GameObject menuParent)
    {
        // The popup starts hidden and sits at z 5.
        GameObject popup = Make.Obj("DailyBonus", canvas, new Vector3(0, 0, 5), false);
        DailyBonusUiController ui = popup.AddComponent<DailyBonusUiController>();
        ui.MenuParent = menuParent;
        ui.CoinsEffect = Make.Prefab("CoinsEffect");
        ui.CoinSound = Make.Clip("Coins");
        // There is one reward per day, in day order: day 1 pays 100 and day 7 pays 1000.
        ui.RewardAmount = new List<int> { 100, 200, 300, 400, 500, 750, 1000 };
        // This array runs parallel to RewardImages, so button i calls the collect method for day i
        // + 1.
        UnityEngine.Events.UnityAction[] days =
        {
            ui.RewardCollected_Day1, ui.RewardCollected_Day2, ui.RewardCollected_Day3, ui.RewardCollected_Day4,
            ui.RewardCollected_Day5, ui.RewardCollected_Day6, ui.RewardCollected_Day7
        };
        ui.RewardImages = new List<Button>();
        for (int i = 0; i < 7; i++)
        {
            Button day = Make.Button("Day" + (i + 1), popup, days[i]);
            // The buttons sit 100 apart and are centred: day 1 at x -300, day 4 at 0, day 7 at
            // 300.
            day.transform.localPosition = new Vector3(i * 100 - 300, 0, 0);
            // Each day's Claimed mark starts hidden.
            Make.Image("Claimed", day.gameObject, false);
            Make.Text("Amount", day.gameObject);
            ui.RewardImages.Add(day);
        }
        Make.Button("CloseBonus", popup, ui.ClosePress);
        return popup;
    }

    static GameObject BuildMissions(GameObject canvas, MainMenuController menu)
    {
        GameObject screen = Make.Obj("MissionsScreen", canvas, default(Vector3), false);
        MissionSelection selection = screen.AddComponent<MissionSelection>();
        // The lock and unlock sprites are single objects shared by all five missions.
        Sprite locked = Make.Sprite("Lock");
        Sprite open = Make.Sprite("Unlock");
        selection.missions = new List<MissionDetail>();
        // Missions are numbered from 1, so no, the title and the object name all use the same
        // number.
        for (int i = 1; i <= 5; i++)
        {
            GameObject go = Make.Button("Mission" + i, screen).gameObject;
            // This is a world position: mission 1 is at x -200 and mission 5 at x 200, all at y
            // 100.
            go.transform.position = new Vector3(i * 100 - 300, 100, 0);
            MissionDetail detail = go.AddComponent<MissionDetail>();
            detail.no = i;
            detail.title = "Mission " + i;
            detail.titleText = Make.Text("Title", go);
            detail.iconImage = Make.Image("Icon", go);
            detail.lockSprite = locked;
            detail.unlockSprite = open;
            detail.bgSprite = Make.Sprite("Mission" + i + "Background");
            detail.missionSelection = selection;
            // The click listener is added here and not through Make.Button, because it needs the
            // MissionDetail, which exists only after the button does.
            go.GetComponent<Button>().onClick.AddListener(detail.OpenMission);
            selection.missions.Add(detail);
        }
        // The mission popup starts hidden, below the mission row.
        GameObject popup = Make.Obj("MissionPopUp", screen, new Vector3(0, -100, 0), false);
        selection.missionPopUp = new MissionSelection.MissionPopUp
        {
            PopUp = popup,
            titleText = Make.Text("MissionTitle", popup),
            bgImage = Make.Image("MissionImage", popup),
            playButton = Make.Button("Play", popup, selection.OnPlayButtonClick).gameObject,
            speed = 4
        };
        Make.Button("Back", screen, menu.OnBackButtonClick);
        Make.Button("Menu", screen, menu.OnMenuButtonClick);
        return screen;
    }

    static GameObject BuildStore(GameObject canvas, MainMenuController menu)
    {
        GameObject screen = Make.Obj("StoreScreen", canvas, default(Vector3), false);
        GameObject cards = Make.Obj("Cards", screen);
        // Three anchors place the cards: CardMain at the origin, CardStart at x 800, CardEnd at x
        // -800.
        Transform mainPos = Make.Obj("CardMain", cards).transform;
        Transform startPos = Make.Obj("CardStart", cards, new Vector3(800, 0, 0)).transform;
        Transform endPos = Make.Obj("CardEnd", cards, new Vector3(-800, 0, 0)).transform;
        List<WeaponDetail> weapons = new List<WeaponDetail>();
        for (int i = 0; i < Guns.Length; i++)
        {
            // Every card is created at the start anchor.
            GameObject go = Make.Obj("Card" + Guns[i], cards, startPos.position);
            WeaponDetail card = go.AddComponent<WeaponDetail>();
            card.name = Guns[i];
            card.price = Prices[i];
            card.goldPrice = GoldPrices[i];
            // Only the Pistol, the card whose price is 0, is the default.
            card.isDefault = i == 0;
            // The stats grow linearly with the card index; for AK47 (i = 2) that gives damage 60,
            // fire rate 50, accuracy 70, zoom 60 and range 70, while ammo is 50 for every card.
            card.damage = 20 + 20 * i;
            card.fireRate = 70 - 10 * i;
            card.accuracy = 40 + 15 * i;
            card.ammo = 50;
            card.zoom = 10 + 25 * i;
            card.range = 30 + 20 * i;
            card.nameText = Make.Text("Name", go);
            card.priceText = Make.Text("Price", go);
            card.damageFiller = Make.Image("Damage", go);
            card.fireRateFiller = Make.Image("FireRate", go);
            card.accuracyFiller = Make.Image("Accuracy", go);
            card.ammoFiller = Make.Image("Ammo", go);
            card.zoomFiller = Make.Image("Zoom", go);
            card.rangeFiller = Make.Image("Range", go);
            weapons.Add(card);
        }

        // The menu character: gun i + 2 is store card i (0 and 1 are never offered).
        GameObject player = Make.Obj("MenuPlayer", screen, new Vector3(0, 0, 3));
        MenuPlayer menuPlayer = player.AddComponent<MenuPlayer>();
        player.AddComponent<Animator>();
        // All guns start hidden.
        menuPlayer.playerGuns = new List<GameObject> { Make.Obj("Gun0", player, default(Vector3), false), Make.Obj("Gun1", player, default(Vector3), false) };
        foreach (string gun in Guns)
        {
            menuPlayer.playerGuns.Add(Make.Obj("Gun" + gun, player, default(Vector3), false));
        }
        // Dragging on PlayerView rotates the menu character.
        Make.Obj("PlayerView", screen).AddComponent<DragHandler>().rotateObject = player;

        // After the cards, so they wake (and the default gun is saved as bought) before the store.
        WeaponsStore store = Make.Obj("Store", screen).AddComponent<WeaponsStore>();
        store.weapons = weapons;
        store.menuPlayer = menuPlayer;
        store.mainPos = mainPos;
        store.startPos = startPos;
        store.endPos = endPos;
        store.notEnoughPanel = Make.Obj("NotEnough", screen, default(Vector3), false);
        Make.Text("NotEnoughText", store.notEnoughPanel, "Not enough cash or gold");
        // The OK button only hides the panel again.
        Make.Button("NotEnoughOk", store.notEnoughPanel, () => store.notEnoughPanel.SetActive(false));
        store.buyButton = Make.Button("Buy", screen, store.OnBuyButtonClick).gameObject;
        Make.Button("Next", screen, store.OnNextButtonClick);
        Make.Button("Previous", screen, store.OnPrevButtonClick);
        Make.Button("Select", screen, store.OnSelectButtonClick);
        Make.Button("StorePlay", screen, store.PlayButton);
        // Back and Menu call the same menu methods as they do on the missions screen.
        Make.Button("Back", screen, menu.OnBackButtonClick);
        Make.Button("Menu", screen, menu.OnMenuButtonClick);
        return screen;
    }
}
