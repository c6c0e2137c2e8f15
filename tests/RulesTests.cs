/*
 * Tests the rules under the jobs directly in this process: the DataStorage defaults and per-mode
 * records, the steering wheel's limit and its return to centre, and the ad unit's retries after a
 * failed load. PlayerPrefs is pointed at a new empty temporary file for each test. Engine.Run
 * advances the given seconds of game time for the components created here.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

// The rules that the jobs rest on, run in this process through the engine stand-in.
public class RulesTests
{
    /// <summary>
    /// xUnit builds a new instance for every test, so each test gets its own prefs file.
    /// </summary>
    public RulesTests()
    {
        PlayerPrefs.path = Path.GetTempFileName();
    }

    [Fact]
    public void DataStorageDefaultsAndKeepsBestTimeAndMedalsPerMode()
    {
        Assert.Equal(0, DataStorage.SteeringSelection());
        Assert.Equal(0, DataStorage.WheatLevel());
        Assert.Equal(0, DataStorage.RiceLevel());
        Assert.Equal(0, DataStorage.RiceMode());
        Assert.Equal(0, DataStorage.Rating());
        Assert.Equal(1f, DataStorage.MusicVolume());
        Assert.Equal(1f, DataStorage.SoundVolume());

        // Best times and medals are keyed by current_mode. Values set in mode 0 are not seen in
        // mode 1, and setting medals in mode 1 leaves mode 0's 3 as it was.
        DataStorage.current_mode = 0;
        DataStorage.BestTime(2, 42.5f);
        DataStorage.Medals(2, 3);
        Assert.Equal(0f, DataStorage.BestTime(3));
        DataStorage.current_mode = 1;
        Assert.Equal(0f, DataStorage.BestTime(2));
        Assert.Equal(0, DataStorage.Medals(2));
        DataStorage.Medals(2, 1);
        DataStorage.current_mode = 0;
        Assert.Equal(42.5f, DataStorage.BestTime(2));
        Assert.Equal(3, DataStorage.Medals(2));

        // Setting the same path again is used here to reload prefs from the file, so the best time
        // must have been written to disk.
        PlayerPrefs.path = PlayerPrefs.path;
        Assert.Equal(42.5f, DataStorage.BestTime(2));
    }

    [Fact]
    public void SteeringWheelStopsAtItsLimitAndTurnsBackToTheCentre()
    {
        SteeringWheel wheel = new GameObject("Wheel").AddComponent<SteeringWheel>();
        // The value is the wheel angle over 200 degrees. A quarter turn from the top to the right
        // gives 90/200 = 0.45.
        wheel.OnPointerDown(new PointerEventData { position = new Vector2(0f, 100f) });
        wheel.OnDrag(new PointerEventData { position = new Vector2(100f, 0f) });
        Assert.Equal(90f / 200f, wheel.GetClampedValue(), 3);
        // Four more turns of 270 degrees each go far past the limit, and the value stops at 1.
        for (int quarter = 0; quarter < 4; quarter++)
        {
            wheel.OnDrag(new PointerEventData { position = new Vector2(0f, -100f) });
            wheel.OnDrag(new PointerEventData { position = new Vector2(-100f, 0f) });
            wheel.OnDrag(new PointerEventData { position = new Vector2(0f, 100f) });
        }
        Assert.Equal(1f, wheel.GetClampedValue());

        // The wheel holds its angle while the pointer is down. After release it turns back at 300
        // degrees a second, from 200 to 50 (0.25) in 0.5 s, and then stops at 0 rather than
        // passing the centre.
        Engine.Run(0.5f);
        Assert.Equal(1f, wheel.GetClampedValue());
        wheel.OnPointerUp(new PointerEventData());
        Engine.Run(0.5f);
        Assert.Equal(50f / 200f, wheel.GetClampedValue(), 3);
        Engine.Run(0.5f);
        Assert.Equal(0f, wheel.GetClampedValue());
        UnityEngine.Object.Destroy(wheel.gameObject);
    }

    [Fact]
    public void AdUnitRetriesAFailedLoadFiveTimes()
    {
        // The kit has a single rewarded video unit, and its id is empty, so every load fails.
        GameObject kit = new GameObject("MoPubManager");
        UHMopubManager mopub = kit.AddComponent<UHMopubManager>();
        mopub.bannerAdUnit = new UHAdUnit();
        mopub.interstitialAdUnits = new UHAdUnits();
        mopub.rewardedVideoAdUnits = new UHAdUnits();
        mopub.rewardedVideoAdUnits.adUnits.Add(new UHAdUnit { type = UHAdUnitType.rewardedVideo, id = string.Empty });

        // Console output is captured while one second runs, then restored.
        StringWriter output = new StringWriter();
        TextWriter console = Console.Out;
        Console.SetOut(output);
        Engine.Run(1f);
        Console.SetOut(console);
        UnityEngine.Object.Destroy(kit);

        // Six load calls and six failures mean the first attempt plus five retries, and the unit
        // stays unloaded after them.
        Assert.Equal(6, Regex.Matches(output.ToString(), "UHD Load called for RV Ad").Count);
        Assert.Equal(6, Regex.Matches(output.ToString(), "UHD Failed Unit Ad ID:   \\| msg: Failed to load rewarded video ad unit : no ad unit id").Count);
        Assert.False(mopub.rewardedVideoLoaded);
    }
}
