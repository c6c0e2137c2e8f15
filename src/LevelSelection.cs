/*
 * Drives the level-select screen for the current mode. It reads stored progress into level_range
 * and draws the lock badges and the highlight for six level buttons. current_level holds the
 * chosen level, or -1 when the choice cannot be played. Tapping the first locked level offers a
 * rewarded video, and when it finishes RewardedVideoReward calls VideoComplete, which raises
 * stored progress and opens that level. Select saves the level and loads the next scene.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelSelection : MonoBehaviour
{
    public Image mode_name;
    public Sprite[] mode_sprites;
    public GameObject[] levels;
    public Sprite[] level_unpressed;
    public Sprite[] level_pressed;
    public Sprite[] level_status;      //0-Unlock    1-Lock
    public GameObject[] dialogues;
    public GameObject info_lock;
    public Text objective;
    public string[] wheat_objective;
    public string[] rice_objective;
    public AudioSource[] audio_source;
    public AudioClip button_clip;

    /// <summary>
    /// Highest playable level index for the current mode, so levels 0 to level_range are open.
    /// </summary>
    private int level_range;
    /// <summary>
    /// A value of -1 means nothing playable is chosen, which blocks Select.
    /// </summary>
    private int current_level = 0;

    // Use this for initialization
    void Start()
    {
        mode_name.sprite = mode_sprites[DataStorage.current_mode];
        if (DataStorage.current_mode == 0)
        {
            level_range = DataStorage.WheatLevel();
        }
        else
        {
            level_range = DataStorage.RiceLevel();
        }
        current_level = level_range;
        Debug.Log(DataStorage.current_mode + "   " + level_range);

        audio_source[0].volume = DataStorage.MusicVolume();
        audio_source[1].volume = DataStorage.SoundVolume();

        // With level_range 2, levels 0 to 2 hide their badge (child 0) and level 2 is drawn
        // pressed. Level 3 gets level_status[0], and levels 4 and 5 get level_status[1].
        for (int i = 0; i < 6; i++)
        {
            if (i < level_range)
            {
                levels[i].transform.GetChild(0).gameObject.SetActive(false);
            }
            else if (i == level_range)
            {
                levels[i].transform.GetChild(0).gameObject.SetActive(false);

                levels[current_level].transform.GetComponent<Image>().sprite = level_pressed[current_level];
                info_lock.SetActive(false);
            }
            else if (i == level_range + 1)
            {
                levels[i].transform.GetChild(0).gameObject.SetActive(true);

                levels[i].transform.GetChild(0).GetComponent<Image>().sprite = level_status[0];
            }
            else if (i > level_range)
            {
                levels[i].transform.GetChild(0).gameObject.SetActive(true);

                levels[i].transform.GetChild(0).GetComponent<Image>().sprite = level_status[1];
            }
        }

        UpdateObjective(current_level);
    }

    public void LevelSelect(int value)
    {
        audio_source[1].PlayOneShot(button_clip);
        UpdateObjective(value);
        // The previous button is unpressed only if one was chosen.
        if (current_level != -1)
            levels[current_level].transform.GetComponent<Image>().sprite = level_unpressed[current_level];

        // An open level becomes the selection. The level right after the range offers a video and
        // the one beyond shows the locked dialogue, and both clear the selection.
        if (value <= level_range)
        {
            current_level = value;
            levels[current_level].transform.GetComponent<Image>().sprite = level_pressed[current_level];

            info_lock.SetActive(false);
        }
        else if (value == level_range + 1)
        {
            WatchVideo();
            info_lock.SetActive(true);
            current_level = -1;
        }
        else
        {
            dialogues[1].SetActive(true);
            info_lock.SetActive(true);
            current_level = -1;
        }
    }

    /// <summary>
    /// Picks the objective text for the current mode by level index and shows the lock notice for
    /// any level beyond level_range.
    /// </summary>
    private void UpdateObjective(int value)
    {
        if (DataStorage.current_mode == 0)
            objective.text = wheat_objective[value];
        else
            objective.text = rice_objective[value];

        if (value <= level_range)
            info_lock.SetActive(false);
        else
            info_lock.SetActive(true);
    }

    public void ControlsHandling(string name)
    {
        audio_source[1].PlayOneShot(button_clip);
        if (name == "Back")
        {
            Application.LoadLevel(Application.loadedLevel - 1);
        }
        else if (name == "Select" && current_level != -1)
        {
            DataStorage.CurrentLevel(current_level);
            Application.LoadLevel(Application.loadedLevel + 1);
        }

        if (name == "Ok")
        {
            dialogues[0].SetActive(false);
            dialogues[1].SetActive(false);
        }
    }

    #region Rewarded Panel Controls 

    /// <summary>
    /// Raises stored progress by one and hides the badge on the level that was level_range + 1. It
    /// then advances level_range, capped at 5, and marks the following level with level_status[0]
    /// while one remains. For example, 2 becomes 3, level 3 opens and level 4 becomes the offer.
    /// current_level stays -1, so the new level must be tapped before Select works.
    /// </summary>
    public void VideoComplete()
    {
        if (DataStorage.current_mode == 0)
        {
            DataStorage.WheatLevel(DataStorage.WheatLevel() + 1);
        }
        else
        {
            DataStorage.RiceLevel(DataStorage.RiceLevel() + 1);
        }
        levels[level_range + 1].transform.GetChild(0).gameObject.SetActive(false);
        info_lock.SetActive(false);

        if (level_range < 5)
            level_range++;

        if (level_range < 5)
        {
            levels[level_range + 1].transform.GetChild(0).GetComponent<Image>().sprite = level_status[0];
        }

    }
    public void FailureToShow()
    {
        dialogues[0].SetActive(true);
    }

    /// <summary>
    /// LevelReward routes the finished video to this class's VideoComplete, and when no video is
    /// loaded the failure dialogue opens first.
    /// </summary>
    public void WatchVideo()
    {
        RewardedVideoReward.instance.m_rewardedVideoType = RewardedVideoType.LevelReward;
        if (!UHMobileNative.instance.isRewardedVideoLoaded)
            FailureToShow();
        UHMobileNative.instance.showRewardedVideo();
    }

    #endregion

}
