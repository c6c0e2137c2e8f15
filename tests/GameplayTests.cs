using System.Globalization;
using System.Text.RegularExpressions;
using Xunit;

// Jobs 9 to 19: gameplay, from the main menu through the start.
public class GameplayTests
{
    const string Unlocked = "WheatLevel=5\nRiceLevel=5\nRiceMode=1\n";

    static Game Play(string mode, int level, string script, string prefs = Unlocked)
    {
        return new Game("click Play; click " + mode + "; click Level" + level + "; click Select; wait 1; click Ok; " + script, prefs);
    }

    static float Number(string text, string pattern)
    {
        return float.Parse(Regex.Match(text, pattern).Groups[1].Value, CultureInfo.InvariantCulture);
    }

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
        Match m = Regex.Match(shown, @"player \w+ at \(([-\d.]+), [-\d.]+, ([-\d.]+)\) heading (\d+) speed ([-\d.]+), camera at \(([-\d.]+), [-\d.]+, ([-\d.]+)\)");
        float[] values = new float[6];
        for (int i = 0; i < 6; i++)
            values[i] = float.Parse(m.Groups[i + 1].Value, CultureInfo.InvariantCulture);
        return values;
    }

    [Fact]
    public void DrivingFollowsPedalsArrowsHandbrakeWheelAndTilt()
    {
        Game game = Play("Wheat", 4, "hold Accelerator; wait 3; show; hold Right; wait 2; show; free Right; hold Handbrake; wait 2; show; "
            + "free Handbrake; free Accelerator; hold Brake; wait 2; show; free Brake; click Pause; click WheelChoice; click Resume; show; hold Accelerator; wait 2; show; "
            + "wheel -90; wait 2; show; wheel free; click Pause; click TiltChoice; click Resume; tilt 1; wait 2; show; free Accelerator; hold Handbrake; wait 1; click Reset; show");
        float[] ahead = Player(game.Shown(0));
        Assert.Equal(new[] { 20f, 18.2f, 0f, 10f, 20f, 10.2f }, ahead);
        Assert.True(Number(game.Shown(0), @"Engine volume ([\d.]+)") > 0.4f);
        float[] right = Player(game.Shown(1));
        Assert.InRange(right[2], 30f, 90f);
        Assert.Equal(0f, Player(game.Shown(2))[3]);
        Assert.True(Player(game.Shown(3))[3] < -5f);
        Assert.Contains("SteeringWheel [steering_wheel]", game.Shown(4));
        Assert.DoesNotContain("Left [left]", game.Shown(4));
        float[] wheel = Player(game.Shown(6));
        Assert.True(wheel[2] < Player(game.Shown(5))[2] - 20f);
        float[] tilt = Player(game.Shown(7));
        Assert.True(tilt[2] > wheel[2] + 20f);
        Assert.Contains("TiltSign [tilt]", game.Shown(7));
        Assert.InRange(Player(game.Shown(8))[2], 0f, 1f);
    }

    [Fact]
    public void PloughingDrawsASkidLineAndCompletesTheField()
    {
        Game game = Play("Wheat", 1, "hold Accelerator; wait 1; enter WheatLand; wait 2; exit WheatLand; show; click AttachPlough; click PloughDown; show; "
            + "enter WheatLand; wait 5; show; exit WheatLand; wait 2; enter WheatLand; wait 5.2; show; wait 6; show", "");
        Assert.Contains("fill 0.00", game.Shown(0));
        Assert.Contains("SkidLine(Clone)", game.Shown(0));
        Assert.Contains("PloughUp [ploughup]", game.Shown(1));
        Assert.DoesNotContain("PloughDown", game.Shown(1));
        Assert.Contains("Arrow pointing at WheatLand", game.Shown(1));
        Assert.InRange(Number(game.Shown(2), @"fill ([\d.]+)"), 0.45f, 0.55f);
        Assert.DoesNotContain("ProgressFill [progress] fill", game.Shown(3));
        Assert.DoesNotContain("CompletePanel", game.Shown(3));
        Assert.Contains("CompletePanel", game.Shown(4));
        Assert.Contains("WheatLevel=1", game.prefs);
    }

    [Fact]
    public void PlantingAndSprayingCountEachCropMetUntilComplete()
    {
        Game planting = Play("Wheat", 2, "enter Crop1; click AttachPlanter; show; click PlanterOn; enter Crop1; enter Crop2; show; enter Crop3; enter Crop4; enter Crop5; wait 6; show");
        Assert.Contains("Crop1", planting.Shown(0));
        Assert.Contains("PlanterOn [planteron]", planting.Shown(0));
        Assert.Contains("PlanterParticles", planting.Shown(1));
        Assert.DoesNotContain("Crop1\n", planting.Shown(1));
        Assert.Contains("fill 0.40", planting.Shown(1));
        Assert.Contains("CompletePanel", planting.Shown(2));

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
        Assert.Equal(0f, Player(game.Shown(2))[3]);
        Assert.Contains("WheatPile1\n    WheatPile2\n    WheatPile3", game.Shown(3));
        Assert.DoesNotContain("WheatLoading", game.Shown(3));
        Assert.Contains("Arrow pointing at TrolleyParking\n", game.Shown(3));
        Assert.True(Player(game.Shown(4))[3] > 3f);
        Assert.Contains("CompletePanel", game.Shown(5));
    }
}
