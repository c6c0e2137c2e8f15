/*
 * Drives whole games through Game and checks the printed scene listing, console lines and saved
 * prefs. Each test enters a level from the main menu with Play, then feeds commands such as hold,
 * free, click, enter, exit, wait, wheel, tilt and slide, and asserts on what each show printed.
 * Player and Number pull figures out of that text with regular expressions. Most tests start from
 * the Unlocked save; those checking what a completed level writes pass their own lower save.
 */
using System.Globalization;
using System.Text.RegularExpressions;
using Xunit;

// Jobs 9 to 19: gameplay, from the main menu through the start.
public class GameplayTests
{
    const string Unlocked = "WheatLevel=5\nRiceLevel=5\nRiceMode=1\n";

    static Game Play(string mode, int level, string script, string prefs = Unlocked)
    {
        // LevelIsSetUpForItsModeAndNumber sees the ObjectivePanel at the point of the Ok click,
        // and the script starts after it.
        return new Game("click Play; click " + mode + "; click Level" + level + "; click Select; wait 1; click Ok; " + script, prefs);
    }

    static float Number(string text, string pattern)
    {
        // Takes group 1 of the first match; with no match the group is empty and float.Parse
        // throws, failing the test there.
        return float.Parse(Regex.Match(text, pattern).Groups[1].Value, CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Each row is parts joined by '|': a part must appear in the show and one starting with '!'
    /// must not; a part with "\n    " checks that those lines follow each other at that
    /// indentation.
    /// </summary>
    [Theory]
    [InlineData("Wheat", 1, "player Tractor|AttachPlough [attachplough]|Arrow pointing at PloughStand|Timer \"01:59\"|fill 0.00|plough the wheat field|!WheatCrop")]
    [InlineData("Rice", 2, "player Tractor|AttachPlanter [attachplanter]|Arrow pointing at PlanterStand|fill 0.00|plant the rice|!RiceCrop")]
    [InlineData("Wheat", 3, "player Tractor|AttachSprayer [attachsprayer]|Arrow pointing at SprayerStand|WheatCrop|!RiceCrop|spray the wheat")]
    [InlineData("Rice", 3, "player Tractor|AttachSprayer|RiceCrop|!WheatCrop")]
    [InlineData("Wheat", 4, "player Harvester|HarvestOn [harveston]|Arrow pointing at WheatLand|WheatCrop|Timer \"02:29\"|fill 0.00")]
    [InlineData("Rice", 4, "player Harvester|Arrow pointing at RiceLand|RiceCrop|!WheatCrop")]
    [InlineData("Wheat", 5, "player TrolleyTractor|LoadingMarker1 [loading_marker]|Arrow pointing at LoadingPoint|Timer \"02:29\"|!ProgressBar|!WheatPile")]
    [InlineData("Rice", 6, "player TrolleyTractor|TrolleyParking2|Arrow pointing at TrolleyParking2|RicePile1\n    RicePile2\n    RicePile3|Timer \"01:29\"|!ProgressBar|!WheatPile|!LoadingMarker")]
    public void LevelIsSetUpForItsModeAndNumber(string mode, int level, string expected)
    {
        string shown = new Game("click Play; click " + mode + "; click Level" + level + "; click Select; wait 1; show", Unlocked).Shown();
        Assert.Contains("ObjectivePanel", shown);
        foreach (string part in expected.Split('|'))
            if (part.StartsWith("!"))
                Assert.DoesNotContain(part.Substring(1), shown);
            else
                Assert.Contains(part, shown);
    }

    // x, z, heading, speed, camera x, camera z of the player's line.
    static float[] Player(string shown)
    {
        // The heading group takes unsigned digits only, so a heading printed with a sign or
        // fraction fails the match.
        Match m = Regex.Match(shown, @"player \w+ at \(([-\d.]+), [-\d.]+, ([-\d.]+)\) heading (\d+) speed ([-\d.]+), camera at \(([-\d.]+), [-\d.]+, ([-\d.]+)\)");
        float[] values = new float[6];
        for (int i = 0; i < 6; i++)
            values[i] = float.Parse(m.Groups[i + 1].Value, CultureInfo.InvariantCulture);
        return values;
    }

    [Fact]
    public void DrivingFollowsPedalsArrowsHandbrakeWheelAndTilt()
    {
        // Shows 0 to 8 in order: straight ahead, right turn, handbrake, brake, wheel chosen,
        // throttle again, wheel at -90, tilt, reset.
        Game game = Play("Wheat", 4, "hold Accelerator; wait 3; show; hold Right; wait 2; show; free Right; hold Handbrake; wait 2; show; "
            + "free Handbrake; free Accelerator; hold Brake; wait 2; show; free Brake; click Pause; click WheelChoice; click Resume; show; hold Accelerator; wait 2; show; "
            + "wheel -90; wait 2; show; wheel free; click Pause; click TiltChoice; click Resume; tilt 1; wait 2; show; free Accelerator; hold Handbrake; wait 1; click Reset; show");
        float[] ahead = Player(game.Shown(0));
        // Exact equality on printed numbers: after 3 s of throttle the tractor is at z 18.2 with
        // speed 10, and the camera sits at the same x, 8 behind on z (10.2).
        Assert.Equal(new[] { 20f, 18.2f, 0f, 10f, 20f, 10.2f }, ahead);
        Assert.True(Number(game.Shown(0), @"Engine volume ([\d.]+)") > 0.4f);
        float[] right = Player(game.Shown(1));
        Assert.InRange(right[2], 30f, 90f);
        Assert.Equal(0f, Player(game.Shown(2))[3]);
        Assert.True(Player(game.Shown(3))[3] < -5f);
        Assert.Contains("SteeringWheel [steering_wheel]", game.Shown(4));
        Assert.DoesNotContain("Left [left]", game.Shown(4));
        float[] wheel = Player(game.Shown(6));
        // The wheel at -90 lowers the heading by over 20 against show 5 in 2 s; tilt 1 then raises
        // it by over 20.
        Assert.True(wheel[2] < Player(game.Shown(5))[2] - 20f);
        float[] tilt = Player(game.Shown(7));
        Assert.True(tilt[2] > wheel[2] + 20f);
        Assert.Contains("TiltSign [tilt]", game.Shown(7));
        Assert.InRange(Player(game.Shown(8))[2], 0f, 1f);
    }

    [Fact]
    public void PloughingDrawsASkidLineAndCompletesTheField()
    {
        // From an empty save. The first entry, before the plough is attached, keeps fill at 0.00
        // yet leaves a skid line; the later spells of 5 and 5.2 s in the field add past a full
        // field.
        Game game = Play("Wheat", 1, "hold Accelerator; wait 1; enter WheatLand; wait 2; exit WheatLand; show; click AttachPlough; click PloughDown; show; "
            + "enter WheatLand; wait 5; show; exit WheatLand; wait 2; enter WheatLand; wait 5.2; show; wait 6; show", "");
        Assert.Contains("fill 0.00", game.Shown(0));
        Assert.Contains("SkidLine(Clone)", game.Shown(0));
        Assert.Contains("PloughUp [ploughup]", game.Shown(1));
        Assert.DoesNotContain("PloughDown", game.Shown(1));
        Assert.Contains("Arrow pointing at WheatLand", game.Shown(1));
        // Half filled after 5 s, so a full field takes about 10 s inside; 5.2 s more removes the
        // bar but the panel is not up yet.
        Assert.InRange(Number(game.Shown(2), @"fill ([\d.]+)"), 0.45f, 0.55f);
        Assert.DoesNotContain("ProgressFill [progress] fill", game.Shown(3));
        Assert.DoesNotContain("CompletePanel", game.Shown(3));
        // The CompletePanel comes only after the 6 s wait; the completion test puts its appearance
        // between 5.5 and 6 s after finishing.
        Assert.Contains("CompletePanel", game.Shown(4));
        Assert.Contains("WheatLevel=1", game.prefs);
    }

    [Fact]
    public void PlantingAndSprayingCountEachCropMetUntilComplete()
    {
        // Crop1 met before the planter is on stays; once on, each crop met is removed, and two of
        // five give fill 0.40.
        Game planting = Play("Wheat", 2, "enter Crop1; click AttachPlanter; show; click PlanterOn; enter Crop1; enter Crop2; show; enter Crop3; enter Crop4; enter Crop5; wait 6; show");
        Assert.Contains("Crop1", planting.Shown(0));
        Assert.Contains("PlanterOn [planteron]", planting.Shown(0));
        Assert.Contains("PlanterParticles", planting.Shown(1));
        // The line break makes this match Crop1 as a whole line, not the start of a longer name.
        Assert.DoesNotContain("Crop1\n", planting.Shown(1));
        Assert.Contains("fill 0.40", planting.Shown(1));
        Assert.Contains("CompletePanel", planting.Shown(2));

        // Rice 3 counts ten crops: three give 0.30, nine plus a 6 s wait do not complete, the
        // tenth does.
        Game spraying = Play("Rice", 3, "click AttachSprayer; click SprayOn; enter Crop1; enter Crop2; enter Crop3; show; enter Crop4; enter Crop5; enter Crop6; enter Crop7; enter Crop8; enter Crop9; wait 6; show; enter Crop10; wait 6; show");
        Assert.Contains("fill 0.30", spraying.Shown(0));
        Assert.DoesNotContain("CompletePanel", spraying.Shown(1));
        Assert.Contains("CompletePanel", spraying.Shown(2));
    }

    [Fact]
    public void HarvestingTurnsTheRollerAndParkingCompletes()
    {
        Game game = Play("Wheat", 4, "show; click HarvestOn; wait 0.25; show; click HarvestOff; show; wait 1; show; enter HarvesterParking; wait 6; show", "WheatLevel=3\n");
        Assert.Contains("Roller turned 0", game.Shown(0));
        // After 0.25 s switched on the roller reads 60, a rate of 240 a second; after HarvestOff
        // it reads 70 and holds there for the next second.
        Assert.Contains("Roller turned 60", game.Shown(1));
        Assert.Contains("HarvestOff [harvestoff]", game.Shown(1));
        Assert.Contains("Roller turned 70", game.Shown(2));
        Assert.Contains("Roller turned 70", game.Shown(3));
        Assert.Contains("HarvestOn [harveston]", game.Shown(3));
        Assert.Contains("CompletePanel", game.Shown(4));
        Assert.Contains("WheatLevel=4", game.prefs);
    }

    [Fact]
    public void LoadingCropsPilesStockThenParkingCompletes()
    {
        Game game = Play("Wheat", 5, "enter LoadCrops; show; exit LoadCrops; show; enter LoadCrops; click Load; hold Accelerator; wait 1.6; show; wait 3; show; wait 1; show; enter TrolleyParking; wait 6; show");
        Assert.Contains("Load [load]", game.Shown(0));
        Assert.DoesNotContain("Load [load]", game.Shown(1));
        Assert.Contains("WheatLoading", game.Shown(2));
        Assert.DoesNotContain("LoadingMarker", game.Shown(2));
        Assert.Contains("WheatPile1\n", game.Shown(2));
        Assert.DoesNotContain("WheatPile2", game.Shown(2));
        // Speed 0 while loading although the accelerator is held; after loading ends with three
        // piles and the arrow on TrolleyParking, it rises above 3.
        Assert.Equal(0f, Player(game.Shown(2))[3]);
        Assert.Contains("WheatPile1\n    WheatPile2\n    WheatPile3", game.Shown(3));
        Assert.DoesNotContain("WheatLoading", game.Shown(3));
        Assert.Contains("Arrow pointing at TrolleyParking\n", game.Shown(3));
        Assert.True(Player(game.Shown(4))[3] > 3f);
        Assert.Contains("CompletePanel", game.Shown(5));
    }

    [Fact]
    public void TrolleyParkingCompletesAndTheFinishPlaceFails()
    {
        // WrongParking fails at once; Restart brings back the ObjectivePanel, and TrolleyParking2
        // ends Rice 6 with AllDonePanel rather than CompletePanel.
        Game game = Play("Rice", 6, "enter WrongParking; show; click Restart; wait 1; show; click Ok; enter TrolleyParking2; wait 6; show");
        Assert.Contains("FailedPanel\n      Message \"Wrong parking! Level failed.\"", game.Shown(0));
        Assert.Contains("> enter WrongParking\n[sound] level_fail\n", game.output);
        Assert.Contains("ObjectivePanel", game.Shown(1));
        Assert.DoesNotContain("FailedPanel", game.Shown(1));
        Assert.Contains("AllDonePanel", game.Shown(2));
    }

    [Fact]
    public void LevelCompleteUnlocksSavesAndShowsThePanelAfterOrbiting()
    {
        // The camera's x differs between the shows at 2 and 4 s after parking; at 5.5 s there is
        // no panel and at 6 s it is up with three medals, its sound printed during the wait 0.5.
        Game game = Play("Wheat", 6, "enter TrolleyParking2; wait 2; show; wait 2; show; wait 1.5; show; wait 0.5; show; wait 2; show; click Next; show", "WheatLevel=5\nBestTime0_5=0.01\n");
        Assert.NotEqual(Player(game.Shown(0))[4], Player(game.Shown(1))[4]);
        Assert.DoesNotContain("CompletePanel", game.Shown(2));
        Assert.Contains("CompletePanel\n      Message \"Level complete!\"\n      Time \"00:00\"\n      Medal1 [medal]\n      Medal2 [medal]\n      Medal3 [medal]", game.Shown(3));
        Assert.Contains("> wait 0.5\n[sound] level_complete\n", game.output);
        Assert.Equal(Regex.Match(game.Shown(3), "Timer \"[^\"]*\"").Value, Regex.Match(game.Shown(4), "Timer \"[^\"]*\"").Value);
        Assert.Contains("scene 1", game.Shown(5));
        Assert.DoesNotContain("RiceVideo", game.Shown(5));
        Assert.Contains("RiceMode=1", game.prefs);
        // The saved best of 0.01 stays unchanged while Medals0_5 records 3; keys use the level
        // number less one, so Wheat level 6 is 0_5.
        Assert.Contains("BestTime0_5=0.01\n", game.prefs);
        Assert.Contains("Medals0_5=3", game.prefs);

        Game first = Play("Wheat", 3, "wait 3; enter Crop1; click AttachSprayer; click SprayOn; enter Crop1; enter Crop2; enter Crop3; enter Crop4; enter Crop5; wait 6; click Next; show", "WheatLevel=2\n");
        // With no best saved, about 3 s of waiting before spraying gives a best time of 3 and a
        // fraction for level 3.
        Assert.Matches(@"BestTime0_2=3\.\d+", first.prefs);
        Assert.Contains("WheatLevel=3", first.prefs);
        Assert.Contains("scene 2", first.Shown());
    }

    [Fact]
    public void TimeUpOffersMoreTimeByVideoOrFails()
    {
        // Here 43 left after 46 s means the timer started at 89: two medals at 00:43, one at
        // 00:20, the MoreTimePanel after 91 s, and 00:59 after the video.
        Game game = Play("Wheat", 6, "wait 46; show; wait 23; show; wait 22; show; click WatchVideo; show; enter TrolleyParking2; wait 6; show");
        Assert.Contains("Timer \"00:43\"\n    Medal1 [medal]\n    Medal2 [medal]\n    VehicleControls", game.Shown(0));
        Assert.Contains("Timer \"00:20\"\n    Medal1 [medal]\n    VehicleControls", game.Shown(1));
        Assert.Contains("MoreTimePanel", game.Shown(2));
        Assert.Contains("Timer \"00:59\"", game.Shown(3));
        Assert.DoesNotContain("MoreTimePanel", game.Shown(3));
        Assert.Contains("Time \"01:30\"\n      Medal1 [medal]\n      Next", game.Shown(4));
        Assert.Contains("Medals0_5=1", game.prefs);

        // Cancelling the video fails the level: TimeUpPanel, with the button sound followed by the
        // fail sound.
        Game failed = Play("Wheat", 6, "wait 91; click CancelVideo; wait 1; show");
        Assert.Contains("TimeUpPanel", failed.Shown());
        Assert.DoesNotContain("MoreTimePanel", failed.Shown());
        Assert.Contains("> click CancelVideo\n[sound] button\n[sound] level_fail\n", failed.output);
    }

    [Fact]
    public void PauseResumeRestartHomeAndSettingsInTheGame()
    {
        // Paused 3 s with the accelerator held, the timer stays at 02:29 and z at 0; one second
        // after Resume it reads 02:28 and the tractor has moved.
        Game game = Play("Wheat", 4, "hold Accelerator; click Pause; wait 3; show; click TiltChoice; slide MusicSlider 0.2; show; click Resume; wait 1; show; click Pause; click Restart; wait 1; show; click Pause; click Home; show");
        Assert.Contains("PausePanel", game.Shown(0));
        Assert.Contains("Timer \"02:29\"", game.Shown(0));
        Assert.Equal(0f, Player(game.Shown(0))[1]);
        Assert.Contains("TiltChoice [tilt_pressed]", game.Shown(1));
        Assert.Contains("TiltSign [tilt]", game.Shown(1));
        Assert.Contains("Music volume 0.20", game.Shown(1));
        Assert.Contains("Timer \"02:28\"", game.Shown(2));
        Assert.True(Player(game.Shown(2))[1] > 0f);
        Assert.Contains("ObjectivePanel", game.Shown(3));
        Assert.Contains("scene 0", game.Shown(4));
        // After Home, scene 0 lists exactly one UHMobileNative at that indentation, and the output
        // reports that a second instance was deleted.
        Assert.Single(Regex.Matches(game.Shown(4), "  UHMobileNative\n"));
        Assert.Contains(" UHD another instance of UHMopubManager found, deleting object with name: MoPubManager", game.output);
        // Tilt is saved as SteeringSelection=2 and the slider value as MusicVolume=0.2.
        Assert.Contains("SteeringSelection=2", game.prefs);
        Assert.Contains("MusicVolume=0.2", game.prefs);
    }

    [Fact]
    public void RatePopupAndCrossPromotionPopup()
    {
        Game rate = Play("Wheat", 3, "enter WrongParking; show; click Rate; show");
        Assert.Contains("RatePanel", rate.Shown(0));
        Assert.Contains("> click Rate\n[sound] button\n[browser] https://play.google.com/store/apps/details?id=com.example.farming&hl=en", rate.output);
        Assert.DoesNotContain("RatePanel", rate.Shown(1));
        Assert.Contains("Rating=1", rate.prefs);
        // With Rating=1 already saved, or after Dismiss, the rate panel is not shown.
        Assert.DoesNotContain("RatePanel", Play("Wheat", 3, "enter WrongParking; show", "Rating=1\n").Shown());
        Assert.DoesNotContain("RatePanel", Play("Wheat", 3, "enter WrongParking; click Dismiss; show").Shown());

        Game promo = Play("Wheat", 2, "enter WrongParking; show; click PopUp1; click PopUp2; click PopUp3; click PopUp4; show");
        // Group 1 is the digit of the one pop-up drawn; of the four clicks only that one opens an
        // address, which ends in the same digit.
        string popUp = Regex.Match(promo.Shown(0), @"PopUpPanel\n      PopUp(\d) \[popup\d\]\n      CancelPopup").Groups[1].Value;
        Assert.Single(Regex.Matches(promo.output, @"\[browser\]"));
        Assert.Contains("[browser] https://store.example/apps/details?id=com.example.game" + popUp + "\n", promo.output);
        Assert.DoesNotContain("PopUpPanel", promo.Shown(1));
    }
}
