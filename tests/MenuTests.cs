/*
 * Drives the menu scene through Play's fresh-device helpers and the engine's Frame and Run clock,
 * then checks what the menu and its singletons did: audio and saved mute settings, life refills
 * from a saved time, panel switching through the chooser, purchases from Unibiller counts, sign-in
 * and score reporting, the background strip, and device-speed tuning. Each test starts from
 * Play.Fresh, directly or through Play.Menu, so prefs, GlobalVars and purchase counts from one
 * test do not carry into the next, and tests run one at a time because they share this static
 * state.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class MenuTests
{
    [Fact]
    public void StartUpPlaysMusicAppliesTheSavedSettingAndLogsInAfterTwoSeconds()
    {
        Play.Fresh();
        // MuteSFX is written before the scene loads so the menu's start-up reads it: the splat
        // sound comes up muted and the effects toggle off, while music, with no saved setting,
        // plays and its toggle stays on.
        PlayerPrefs.SetInt("MuteSFX", 1);
        Play.Load("Menu");
        Engine.Frame();
        MenuLogic menu = MenuLogic.instance;
        AudioManager sounds = Object.FindObjectsOfType<AudioManager>()[0];

        Assert.True(sounds.music.isPlaying);
        Assert.True(sounds.splat.mute);
        Assert.False(menu.TSoundFX.GetComponent<Toggle>().isOn);
        Assert.True(menu.TMusic.GetComponent<Toggle>().isOn);
        // Sign-in is delayed: 1.9 seconds is just short of the two-second wait, and the extra 0.2
        // brings it to 2.1, past it.
        Program.Run(1.9f);
        Assert.False(SocialController.Data.connected);
        Program.Run(0.2f);
        Assert.True(SocialController.Data.connected);
    }

    /// <summary>
    /// Lives gained are three per whole hour since the saved time, capped by LifeLimit (10 after
    /// Fresh): 170 minutes is two whole hours, so 1 + 6 = 7; 25 minutes is none, so 0 lives stay,
    /// Start is disabled and the wait shown is 60 - 25 = 35 minutes. A negative minutesAgo saves no
    /// time at all, and the menu then shows the full 10.
    /// </summary>
    [Theory]
    [InlineData(-1, 0, "x10", true)]
    [InlineData(170, 1, "x7", true)]
    [InlineData(25, 0, "x0", false)]
    public void LivesRefillThreePerWholeHourUpToTheLimit(int minutesAgo, int savedLives, string shown, bool canStart)
    {
        Play.Fresh();
        PlayerPrefs.SetInt("Lives", savedLives);
        if (minutesAgo >= 0)
            PlayerPrefs.SetString("sysString", System.DateTime.Now.AddMinutes(-minutesAgo).ToBinary().ToString(CultureInfo.InvariantCulture));
        Play.Load("Menu");
        Engine.Frame();
        MenuLogic menu = MenuLogic.instance;

        Assert.Equal(shown, menu.LifeCount.text);
        Assert.Equal(canStart, menu.BStart.GetComponent<Button>().interactable);
        Assert.Equal(canStart ? "" : "3 new lives in 35 minutes !", menu.NewLivesInTime.text);
        Assert.Equal(!canStart, menu.NewLivesInTime.gameObject.activeSelf);
    }

    [Fact]
    public void PanelsOpenThroughTheChooserStartLoadsTheGameAndQuitAsks()
    {
        MenuLogic menu = Play.Menu();
        menu.GoTo("Options");
        // GoTo only moves the chooser, to 10 units below the chosen button; the panel switches
        // after a frame, when ChangeMenu is sent to it, which is the same sequence Play.Choose
        // wraps.
        Assert.Equal(GameObject.Find("BOptions").transform.position.y - 10, menu.menuChooser.transform.position.y);
        Engine.Frame();
        menu.menuChooser.SendMessage("ChangeMenu");
        Assert.Equal("Options", Program.Panel(menu));
        Assert.False(menu.main.activeSelf);

        Play.Choose(menu, "Back");
        Assert.Equal("Main", Program.Panel(menu));
        Play.Choose(menu, "Quit");
        // Quit is checked through Application.quitRequested, and Start comes last because it loads
        // the Game scene, where MainLogic is found.
        Assert.True(Application.quitRequested);
        Play.Choose(menu, "Start");
        Engine.Frame();
        Assert.NotNull(GameObject.Find("MainLogic"));
    }

    [Fact]
    public void SendToMenuOpensItsPanelAtOnce()
    {
        Play.Fresh();
        // SendToMenu is set before the load, and the menu opens that panel on its first frame
        // without going through the chooser.
        GlobalVars.SendToMenu = "HighScore";
        Play.Load("Menu");
        Engine.Frame();
        Assert.Equal("HighScore", Program.Panel(MenuLogic.instance));
    }

    [Fact]
    public void SoundTogglesMuteUnmuteAndComeBackOnTheirOwnToggle()
    {
        MenuLogic menu = Play.Menu();
        AudioManager sounds = Object.FindObjectsOfType<AudioManager>()[0];
        Toggle music = menu.TMusic.GetComponent<Toggle>();
        // The toggle's isOn is set first and then passed to the handler, as a UI change would;
        // muting music leaves the splat effect unmuted.
        music.isOn = false;
        menu.ToggleMusic(music);
        Assert.True(sounds.music.mute);
        Assert.False(sounds.splat.mute);

        // Reloading the menu shows the music choice was saved: its toggle comes back off while
        // effects stay on.
        Play.Load("Menu");
        Engine.Frame();
        menu = MenuLogic.instance;
        Assert.False(menu.TMusic.GetComponent<Toggle>().isOn);
        Assert.True(menu.TSoundFX.GetComponent<Toggle>().isOn);
        Toggle effects = menu.TSoundFX.GetComponent<Toggle>();
        effects.isOn = false;
        menu.ToggleSFX(effects);
        // AudioManager is looked up again after the reload rather than reusing the earlier
        // reference.
        Assert.True(Object.FindObjectsOfType<AudioManager>()[0].splat.mute);
        effects.isOn = true;
        menu.ToggleSFX(effects);
        Assert.False(Object.FindObjectsOfType<AudioManager>()[0].splat.mute);
        // Turning effects back on stores MuteSFX as 0.
        Assert.Equal(0, PlayerPrefs.GetInt("MuteSFX"));
    }

    [Fact]
    public void StoreFailsUnpaidBuysCompletePaidOnesAndRestoreRefreshes()
    {
        MenuLogic menu = Play.Menu();
        Play.Choose(menu, "Store");
        Button noAds = GameObject.Find("StoreItemNoAds").GetComponent<Button>();
        // With a purchase count of 0, Buy fails: the button stays active and NoAds stays false.
        // Setting the count to 1 makes the same call succeed, and RestorePurchases with the count
        // back at 0 undoes both.
        menu.Buy("noads");
        Assert.True(noAds.interactable);
        Assert.False(GlobalVars.NoAds);

        Unibiller.SetPurchaseCount("com.rendaria.blindchef.noads", 1);
        menu.Buy("noads");
        Assert.False(noAds.interactable);
        Assert.True(GlobalVars.NoAds);
        Unibiller.SetPurchaseCount("com.rendaria.blindchef.noads", 0);
        menu.RestorePurchases();
        Assert.True(noAds.interactable);
        Assert.False(GlobalVars.NoAds);
    }

    /// <summary>
    /// One purchased item per case: 20lives lifts LifeLimit to 20, infinitelives sets it to 99 with
    /// InfiniteLives on and the heart icon hidden, and noadsandlives does that plus NoAds.
    /// </summary>
    [Theory]
    [InlineData("20lives", 20, false, false)]
    [InlineData("infinitelives", 99, true, false)]
    [InlineData("noadsandlives", 99, true, true)]
    public void PurchaseCountsSetTheLimitsInfiniteLivesAndNoAds(string item, int limit, bool infinite, bool noAds)
    {
        MenuLogic menu = Play.Menu();
        Unibiller.SetPurchaseCount("com.rendaria.blindchef." + item, 1);
        menu.RefreshBuyListVars();
        Assert.Equal(limit, GlobalVars.LifeLimit);
        Assert.Equal(infinite, GlobalVars.InfiniteLives);
        Assert.Equal(noAds, GlobalVars.NoAds);
        Assert.Equal(!infinite, menu.HeartIcon.activeSelf);
    }

    [Fact]
    public void SocialReportsOnlyWhileSignedIn()
    {
        MenuLogic menu = Play.Menu();
        PlayGamesPlatform platform = PlayGamesPlatform.Instance;
        // Before the two-second sign-in the score does not reach the platform; after 2.1 seconds
        // CloudConnexion reads successful, and both the score and a full (100) achievement get
        // through.
        SocialController.PostHighScore(5);
        Assert.NotEqual(5, platform.scores.GetValueOrDefault("GPG_ID_HIGHSCORES"));
        Program.Run(2.1f);
        Assert.Equal("successful", PlayerPrefs.GetString("CloudConnexion"));
        SocialController.PostHighScore(42);
        SocialController.UnlockAchivement("Omelette");
        menu.ShowLeaderboard();
        menu.ShowAchivements();
        Assert.Equal(42, platform.scores["GPG_ID_HIGHSCORES"]);
        Assert.Equal(100, platform.achievements["GPG_ID_OMELETTE"]);

        // DisableGooglePlay blocks later posts, so 42 stays, and records no in CloudConnexion;
        // EnableSocial reconnects at once, without the start-up delay.
        SocialController.DisableGooglePlay();
        SocialController.PostHighScore(7);
        Assert.Equal(42, platform.scores["GPG_ID_HIGHSCORES"]);
        Assert.Equal("no", PlayerPrefs.GetString("CloudConnexion"));
        SocialController.EnableSocial();
        Assert.True(SocialController.Data.connected);
    }

    [Fact]
    public void KitchenStripGraysLockedCardsClampsTheDragSnapsAndTheGameShowsTheChoice()
    {
        Play.Fresh();
        // A high score of 150 locks the last two of the four cards, shown by their gray masks.
        GlobalVars.HighScore = 150;
        Play.Load("Menu");
        Engine.Frame();
        MenuLogic menu = MenuLogic.instance;
        Play.Choose(menu, "Backgrounds");
        BackgroundPicker[] cards = menu.backgrounds.GetComponentsInChildren<BackgroundPicker>();
        Assert.Equal(new[] { false, false, true, true }, cards.Select(c => c.grayMask.activeSelf));
        Assert.Equal("Seaside Kitchen", cards[2].name.text);

        // Clicking a locked card leaves SelectedBG at -1; clicking an open one outlines only that
        // card, and the Game scene later uses it as its background.
        cards[2].OnPointerClick(new PointerEventData());
        Assert.Equal(-1, GlobalVars.SelectedBG);
        cards[1].OnPointerClick(new PointerEventData());
        Engine.Frame();
        Assert.Equal(new[] { false, true, false, false }, cards.Select(c => c.outline.activeSelf));

        BackgroundSelector strip = menu.backgrounds.GetComponentInChildren<BackgroundSelector>();
        RectTransform rect = strip.GetComponent<RectTransform>();
        // Dragging 500 left stops at the strip's limit of -150; 80 back to the right gives -70,
        // and ending the drag snaps to -50.
        strip.OnBeginDrag(new PointerEventData());
        strip.OnDrag(new PointerEventData { delta = new Vector2(-500, 0) });
        Assert.Equal(-150, rect.anchoredPosition.x);
        strip.OnDrag(new PointerEventData { delta = new Vector2(80, 0) });
        Program.Run(0.1f);
        Assert.Equal(-70, rect.anchoredPosition.x);
        strip.OnEndDrag(new PointerEventData());
        Program.Run(0.1f);
        Assert.Equal(-50, rect.anchoredPosition.x);

        Play.Load("Game");
        Engine.Frame();
        Assert.Equal("Garden Kitchen", MainLogic.self.backgroundController.BackgroundImage.sprite.name);
    }

    [Fact]
    public void DeviceWithOneCoreRunsAtThreeQuartersResolutionAndSmallerTextures()
    {
        int cores = SystemInfo.processorCount;
        // The core count is restored right after the menu loads and before asserting, so a failing
        // assert cannot leave the fake value for later tests. One core at 1920x1080 gives Slow,
        // three quarters of each side (1440x810) and masterTextureLimit 2.
        SystemInfo.processorCount = 1;
        Screen.SetResolution(1920, 1080, true);
        Play.Menu();
        SystemInfo.processorCount = cores;
        Assert.Equal(DeviceSpeedManager.Speed.Slow, Object.FindObjectsOfType<DeviceSpeedManager>()[0].speed);
        Assert.Equal((1440, 810), (Screen.width, Screen.height));
        Assert.Equal(2, QualitySettings.masterTextureLimit);
    }

    /// <summary>
    /// With two cores, 1024 MB of memory is Slow and 2048 MB is Normal.
    /// </summary>
    [Theory]
    [InlineData(1024, DeviceSpeedManager.Speed.Slow)]
    [InlineData(2048, DeviceSpeedManager.Speed.Normal)]
    public void LittleMemoryOnABigScreenIsSlow(int memory, DeviceSpeedManager.Speed speed)
    {
        int cores = SystemInfo.processorCount, oldMemory = SystemInfo.systemMemorySize;
        SystemInfo.processorCount = 2;
        SystemInfo.systemMemorySize = memory;
        Play.Menu();
        SystemInfo.processorCount = cores;
        SystemInfo.systemMemorySize = oldMemory;
        Assert.Equal(speed, Object.FindObjectsOfType<DeviceSpeedManager>()[0].speed);
    }

    [Fact]
    public void LoadingTextCyclesAndQuitHidesOnIos()
    {
        MenuLogic menu = Play.Menu();
        menu.loading.SetActive(true);
        Text loading = menu.loading.GetComponentInChildren<Text>();
        Engine.Frame();
        // The loading text adds dots over time: one after 0.25 seconds, three after 0.65.
        Program.Run(0.25f);
        Assert.Equal(".", loading.text);
        Program.Run(0.4f);
        Assert.Equal("...", loading.text);

        // The platform is set to iPhone only for the load and restored before asserting; on that
        // platform BQuit cannot be found.
        Application.platform = RuntimePlatform.IPhonePlayer;
        Play.Load("Menu");
        Application.platform = RuntimePlatform.LinuxPlayer;
        Assert.Null(GameObject.Find("BQuit"));
    }
}
