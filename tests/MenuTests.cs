/*
 * Checks the menu screens end to end through scripted game runs: the main menu and settings, the
 * store links, the exit dialog, the remove-ads button, the rice-mode lock, level selection and
 * loading. Each run starts from the prefs text given. Assertions read the echoed command log, the
 * saved prefs and the scene dumps, matched by exact indentation and by the sprite name in brackets
 * after each object.
 */
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

// Jobs 1 to 8: the menus, through the start.
public class MenuTests
{
    [Fact]
    public void StartOpensTheMainMenuWithTheKitAndSavedSettings()
    {
        // Saved volumes come back shown with two decimals. SteeringSelection=2 marks the third
        // button, Tilt, as pressed.
        Game game = new Game("show; click Setting; show", "MusicVolume=0.3\nSoundVolume=0.6\nSteeringSelection=2\n");
        string menu = game.Shown();
        Assert.Contains("scene 0", menu);
        // The kit objects must sit under UHMobileNative in the first scene, as children in this
        // order.
        Assert.Contains("  UHMobileNative\n    MoPubManager\n    IAP\n    Analytics\n    Notifications\n    GameUtils\n", menu);
        Assert.Contains("Music volume 0.30", menu);
        Assert.Contains("Sound volume 0.60", menu);
        // The Clone suffix shows that DataStorage is an instantiated copy of a prefab.
        Assert.Contains("DataStorage(Clone)", menu);
        Assert.Contains("Arrows [arrows]\n    SteeringWheel [steering_wheel]\n    Tilt [tilt_pressed]", game.Shown(1));
    }

    [Fact]
    public void SettingsSaveSteeringAndVolumes()
    {
        // Choosing SteeringWheel saves index 1 and moves the pressed sprite to it. Each slider
        // saves its value, so 0.5 is written to prefs as 0.5 but shown as 0.50. Close removes the
        // settings panel.
        Game game = new Game("click Setting; click SteeringWheel; slide MusicSlider 0.25; slide SoundSlider 0.5; show; click Close; show");
        Assert.Contains("Arrows [arrows]\n    SteeringWheel [steering_wheel_pressed]\n    Tilt [tilt]", game.Shown());
        Assert.Contains("Music volume 0.25\n    Sound volume 0.50", game.Shown());
        Assert.DoesNotContain("SettingsPanel", game.Shown(1));
        Assert.Contains("SteeringSelection=1", game.prefs);
        Assert.Contains("MusicVolume=0.25", game.prefs);
        Assert.Contains("SoundVolume=0.5", game.prefs);
    }

    [Fact]
    public void MainMenuLinksOpenTheStorePages()
    {
        // Each of the five buttons opens a browser page. The loop only checks that games 5 to 7
        // are all opened, not which button opens which.
        string output = new Game("click Rate; click MoreApp; click Game1; click Game2; click Game3").output;
        Assert.Contains("[browser] https://play.google.com/store/apps/details?id=com.example.farming&hl=en", output);
        Assert.Contains("[browser] https://store.example/apps/developer?id=Example+Games", output);
        for (int game = 5; game <= 7; game++)
            Assert.Contains("[browser] https://store.example/apps/details?id=com.example.game" + game, output);
    }

    [Fact]
    public void ExitDialogShowsChangingDistinctIconsAndQuits()
    {
        // Exit opens three promo icons whose games change every 5 seconds. Four snapshots are
        // taken 5 seconds apart, then Icon2 is clicked, Cancel closes the dialog, and a second
        // Exit is followed by Quit.
        Game game = new Game("click Exit; show; wait 5; show; wait 5; show; wait 5; show; click Icon2; click Cancel; show; click Exit; click Quit; show");
        // For each snapshot this collects the game digit of every promo icon, in the order shown.
        string[][] icons = Enumerable.Range(0, 4).Select(n => Regex.Matches(game.Shown(n), @"Icon\d \[promo_game_(\d)\]").Select(m => m.Groups[1].Value).ToArray()).ToArray();
        // No snapshot may show the same game twice among its three icons.
        foreach (string[] shown in icons)
            Assert.Equal(3, shown.Distinct().Count());
        // At least two of the four snapshots must differ in games or order, so the icons do change
        // over time.
        Assert.True(icons.Select(shown => string.Join(",", shown)).Distinct().Count() > 1);
        // Icon2 is the second icon of the last snapshot, so its digit names the promo page that
        // must open.
        Assert.Contains("[browser] https://store.example/apps/details?id=com.example.promo" + icons[3][1], game.output);
        Assert.DoesNotContain("ExitPanel", game.Shown(4));
        // Quit plays the button sound and then quits, and these must be the last lines of the log.
        Assert.EndsWith("> click Quit\n[sound] button\n[app] quit\n", game.output);
    }

    [Fact]
    public void RemoveAdsIsRefusedAndTheButtonHidesOnceAdsAreRemoved()
    {
        // The store refuses the purchase, so the button stays and nothing is saved. Once
        // UH_ADS_REMOVED is stored, the button is gone from the menu.
        Game unpaid = new Game("click RemoveAds; show");
        Assert.Contains("[IAP] purchase of remove_ads failed: the store answered unpaid", unpaid.output);
        Assert.Contains("RemoveAds [removeads]", unpaid.Shown());
        Assert.DoesNotContain("UH_ADS_REMOVED", unpaid.prefs);
        Assert.DoesNotContain("RemoveAds", new Game("show", "UH_ADS_REMOVED=1\n").Shown());
    }

    [Fact]
    public void RiceModeIsLockedUntilARewardedVideo()
    {
        // Locked rice carries a watch-video badge. After Back, the first Rice click plays a video,
        // and 0.1 s later the run is still in scene 1 with the badge gone. The second Rice click
        // opens the rice level screen.
        Game game = new Game("click Play; show; click Wheat; show; click Back; click Rice; wait 0.1; show; click Rice; show");
        Assert.Contains("Rice [rice]\n    RiceVideo [watch_video]", game.Shown(0));
        Assert.Contains("ModeName [wheat_mode]", game.Shown(1));
        Assert.Contains("[MoPub] rewarded video rewarded-main shown", game.output);
        Assert.Contains("scene 1", game.Shown(2));
        Assert.DoesNotContain("RiceVideo", game.Shown(2));
        Assert.Contains("ModeName [rice_mode]", game.Shown(3));
        Assert.Contains("RiceMode=1", game.prefs);
    }

    [Fact]
    public void LevelSelectionShowsLocksUnlocksByVideoAndSelects()
    {
        // WheatLevel=1 opens levels 1 and 2, with level 2 pressed. Level 3 has a video lock and
        // level 4 a plain lock. Watching the video for level 3 saves WheatLevel=2 and gives level
        // 4 a video lock, but clicking level 4 at once finds no video loaded yet. Level 1 then
        // loads into play with the tractor.
        Game game = new Game("click Play; click Wheat; show; click Level4; show; click Ok; click Level3; click Level4; show; click Ok; wait 0.1; show; click Level1; click Select; wait 2; click Ok; show", "WheatLevel=1\n");
        string levels = game.Shown(0);
        Assert.Contains("Objective \"Attach the planter and sow the wheat.\"", levels);
        // The InfoLock sprite belongs to the locked panel only, not to the level list.
        Assert.DoesNotContain("InfoLock", levels);
        Assert.Contains("Level1 [level1]\n  Level2 [level2_pressed]\n  Level3 [level3]\n    Lock [video_unlock]\n  Level4 [level4]\n    Lock [lock]", levels);
        Assert.Contains("LockedPanel", game.Shown(1));
        Assert.Contains("InfoLock [info_lock]", game.Shown(1));
        Assert.Contains("VideoPanel\n    Message \"No video is available right now.\"", game.Shown(2));
        Assert.DoesNotContain("VideoPanel", game.Shown(3));
        Assert.Contains("Level3 [level3]\n  Level4 [level4]\n    Lock [video_unlock]", game.Shown(3));
        Assert.Contains("WheatLevel=2", game.prefs);
        Assert.Contains("player Tractor", game.Shown(4));
        Assert.Contains("AttachPlough", game.Shown(4));
    }

    [Fact]
    public void LoadingShowsIconsHidesTheBannerAndLoadsTheGame()
    {
        // The loading screen is scene 3 with three promo icons, and one second later scene 4 has
        // been loaded.
        Game game = new Game("click Play; click Wheat; click Select; show; wait 1; show");
        Assert.Contains("scene 3", game.Shown(0));
        Assert.Equal(3, Regex.Matches(game.Shown(0), @"Icon\d \[promo_game_\d\]").Count);
        Assert.Contains("[MoPub] banner banner-main hidden", game.output);
        Assert.Contains("scene 4", game.Shown(1));
    }
}
