/*
 * Handles mode selection. Wheat always opens, while rice opens only once RiceMode() returns 1 and
 * otherwise offers a rewarded video tagged ModeReward. Both set DataStorage.current_mode before
 * loading the next scene.
 */
using UnityEngine;
using UnityEngine.UI;

public class ModeSelection : MonoBehaviour
{
    public GameObject video_btn;
    public GameObject video_dialogue;
    public AudioSource[] audio_source;
    public AudioClip button_clip;

    // Use this for initialization
    void Start()
    {
        // The video button stays visible while rice is locked.
        if (DataStorage.RiceMode() != 1)
        {
            video_btn.SetActive(true);
        }
        else
        {
            video_btn.SetActive(false);
        }
        audio_source[0].volume = DataStorage.MusicVolume();
        audio_source[1].volume = DataStorage.SoundVolume();
    }

    public void ControlsHandling(string name)
    {
        if (name == "Back")
        {
            Application.LoadLevel(Application.loadedLevel - 1);
        }

        // This is a separate if, and "Back" matches nothing in the chain below.
        if (name == "Ok")
        {
            video_dialogue.SetActive(false);
        }

        else if (name == "Wheat")
        {
            DataStorage.current_mode = 0;
            Application.LoadLevel(Application.loadedLevel + 1);
        }
        else if (name == "Rice")
        {
            if (DataStorage.RiceMode() == 1)
            {
                DataStorage.current_mode = 1;
                Application.LoadLevel(Application.loadedLevel + 1);
            }

            else
            {
                WatchVideo();
            }



        }
    }

    #region Rewarded Panel Controls 

    /// <summary>
    /// Unlocks rice and hides the button without loading a scene, so the player taps Rice again.
    /// </summary>
    public void VideoComplete()
    {
        DataStorage.RiceMode(1);
        video_btn.SetActive(false);

    }
    public void FailureToShow()
    {
        video_dialogue.SetActive(true);
    }

    public void WatchVideo()
    {
        RewardedVideoReward.instance.m_rewardedVideoType = RewardedVideoType.ModeReward;
        if (!UHMobileNative.instance.isRewardedVideoLoaded)
            FailureToShow();
        UHMobileNative.instance.showRewardedVideo();
    }

    #endregion
}
