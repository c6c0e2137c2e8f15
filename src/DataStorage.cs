/*
 * Keeps the running game's mode, level and tool flags in static fields, and the saved progress and
 * settings in PlayerPrefs. Each saved value is a static pair: the call with no argument reads it,
 * the call with one writes it. Best time and medals are kept per current mode and level.
 */
using UnityEngine;

/// <summary>
/// Awake puts the last object to wake into instance and keeps it across scene loads; every other
/// member is static, so callers need no instance.
/// </summary>
public class DataStorage : MonoBehaviour
{
    public static DataStorage instance;

    /// <summary>
    /// BestTime and Medals build their PlayerPrefs key from this value at the time of the call, so
    /// it must hold the right mode first; changing it switches to another set of records.
    /// </summary>
    public static int current_mode;     //0-Wheat    1-Rice
    public static int current_level;

    public static bool is_plough;
    public static bool is_planter;
    public static bool is_spray;
    public static bool is_harvesting;

    public enum SteeringInputChoice
    {
        Button,
        SteeringWheel,
        Acceleration
    }

    void Awake()
    {
        instance = this;
        DontDestroyOnLoad(gameObject);
    }

    /// <summary>
    /// Only the static field changes; unlike the values below it is not saved, so it goes back to 0
    /// when the app restarts.
    /// </summary>
    public static void CurrentLevel(int level)
    {
        current_level = level;
    }

    public static int SteeringSelection()
    {
        // The stored number is read as a SteeringInputChoice by position, so the default 0 is
        // Button.
        return PlayerPrefs.GetInt("SteeringSelection", 0);
    }

    public static void SteeringSelection(int value)
    {
        // The new value can be read back at once, but Unity writes PlayerPrefs to disk only on a
        // clean quit or a call to PlayerPrefs.Save.
        PlayerPrefs.SetInt("SteeringSelection", value);
    }

    public static int WheatLevel()
    {
        return PlayerPrefs.GetInt("WheatLevel", 0);
    }

    public static void WheatLevel(int value)
    {
        PlayerPrefs.SetInt("WheatLevel", value);
    }

    public static int RiceLevel()
    {
        return PlayerPrefs.GetInt("RiceLevel", 0);
    }

    public static void RiceLevel(int value)
    {
        PlayerPrefs.SetInt("RiceLevel", value);
    }

    public static int RiceMode()
    {
        return PlayerPrefs.GetInt("RiceMode", 0);
    }

    public static void RiceMode(int value)
    {
        PlayerPrefs.SetInt("RiceMode", value);
    }

    public static int Rating()
    {
        return PlayerPrefs.GetInt("Rating", 0);
    }

    public static void Rating(int value)
    {
        PlayerPrefs.SetInt("Rating", value);
    }

    public static float MusicVolume()
    {
        // Gives 1, full volume, until a volume has been saved.
        return PlayerPrefs.GetFloat("MusicVolume", 1f);
    }

    public static void MusicVolume(float value)
    {
        PlayerPrefs.SetFloat("MusicVolume", value);
    }

    public static float SoundVolume()
    {
        return PlayerPrefs.GetFloat("SoundVolume", 1f);
    }

    public static void SoundVolume(float value)
    {
        PlayerPrefs.SetFloat("SoundVolume", value);
    }

    public static float BestTime(int level)
    {
        // With current_mode 1 and level 3 the key is BestTime1_3; 0 comes back when no time has
        // been saved for that pair.
        return PlayerPrefs.GetFloat("BestTime" + current_mode + "_" + level, 0f);
    }

    public static void BestTime(int level, float seconds)
    {
        PlayerPrefs.SetFloat("BestTime" + current_mode + "_" + level, seconds);
    }

    public static int Medals(int level)
    {
        return PlayerPrefs.GetInt("Medals" + current_mode + "_" + level, 0);
    }

    public static void Medals(int level, int count)
    {
        PlayerPrefs.SetInt("Medals" + current_mode + "_" + level, count);
    }
}
