/*
 * Runs a level's in-game flow. It applies the stored steering choice to the on-screen controls and
 * answers UI buttons by name through ControlsHandling. Other scripts report a win or a loss
 * through ActivePanel, which opens the matching dialogue. Dialogues are picked by child index
 * under one parent, so the order of those children matters: 0 is pause, 1 is the rewarded offer, 3
 * and 4 are failure, 5 and 7 are completion, 6 is the rating prompt and 8 is the promotional
 * popup. Scene changes use offsets from the loaded build index, so the build order must keep those
 * distances.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using EVP;

public class GameManager : MonoBehaviour
{
    public GameObject generic_controls;
    public GameObject vehicle_controls;
    /// <summary>
    /// Assigned in the Inspector and used for the vehicle's audio, while steering goes through
    /// vehicle_controller, which Start takes from this same GameObject.
    /// </summary>
    public VehicleControl vehicle_control;
    public GameObject dialogues;

    public GameObject[] pause_btns;
    public Sprite[] pause_btn_unpressed;
    public Sprite[] pause_btn_pressed;

    public RandomIconsHandling random_icons;

    private VehicleControl vehicle_controller;
    private SoundManager sound_manager;
    private GameObject[] enemy;
    private GameObject player;
    private TimeSystem time_system;
    /// <summary>
    /// Set when the last wheat level is won and rice mode gets unlocked, after which "Next" goes
    /// three scenes back instead of two.
    /// </summary>
    private bool next_mode_unlock;

    // Use this for initialization
    void Start()
    {
        // Must be assigned before ControlSwitching runs two lines below, because that method calls
        // into it.
        vehicle_controller = GetComponent<VehicleControl>();
        sound_manager = GetComponent<SoundManager>();
        ControlSwitching(DataStorage.SteeringSelection());
        player = GameObject.FindGameObjectWithTag("Player");                        //to assign game object for tag player
        time_system = GetComponent<TimeSystem>();
    }

    /// <summary>
    /// Shows only the controls for one steering scheme among children 1 to 5 of vehicle_controls,
    /// and child 0 is never touched. Button shows children 1 to 3, Acceleration shows 1 and 5,
    /// SteeringWheel shows 4, and each other child is hidden. For example, Acceleration leaves
    /// children 2, 3 and 4 off.
    /// </summary>
    private void ControlSwitching(int input_choice)
    {
        vehicle_controller.SteeringInputChoice(input_choice);
        for (int i = 1; i < 6; i++)
        {
            if (input_choice == (int)DataStorage.SteeringInputChoice.Button && i < 4)
            {
                vehicle_controls.transform.GetChild(i).gameObject.SetActive(true);
            }
            else if (input_choice == (int)DataStorage.SteeringInputChoice.Acceleration && (i == 5 || i == 1))
            {
                vehicle_controls.transform.GetChild(i).gameObject.SetActive(true);
                continue;
            }
            else if (input_choice == (int)DataStorage.SteeringInputChoice.SteeringWheel && i == 4)
            {
                vehicle_controls.transform.GetChild(i).gameObject.SetActive(true);
            }
            else
            {
                vehicle_controls.transform.GetChild(i).gameObject.SetActive(false);
            }

        }

        // The choice is used as an index into the pause-menu buttons, so it must be 0, 1 or 2, and
        // only the matching button gets the pressed sprite.
        for (int i=0; i < 3; i++)
        {
            if(i == input_choice)
            {
                pause_btns[i].GetComponent<Image>().sprite = pause_btn_pressed[i];
            }
            else
                pause_btns[i].GetComponent<Image>().sprite = pause_btn_unpressed[i];
        }
       
    }

    public void ControlsHandling(string name)
    {
        sound_manager.ButtonPress();
        // The steering-choice buttons keep time frozen like Pause does. Every other button, Resume
        // included, sets timeScale back to 1 before its branch runs.
        if (name != "Pause" && name != "0" && name != "1" && name != "2" )
            Time.timeScale = 1;
        else
            Time.timeScale = 0;

        if (name == "Home")
        {
            // Offsets count from the current build index, so Home goes four scenes back.
            Application.LoadLevel(Application.loadedLevel - 4);
        }
        else if (name == "Pause")
        {
            dialogues.transform.GetChild(0).gameObject.SetActive(true);
            time_system.TimeStopResume(false);
            sound_manager.SoundHandling(false);
        }
        else if (name == "0" || name == "1" || name == "2")
        {
            DataStorage.SteeringSelection(int.Parse(name));
            ControlSwitching(int.Parse(name));
        }
        else if (name == "Restart")
        {
            Application.LoadLevel(Application.loadedLevel);
        }
        else if (name == "Rate")
        {
            UHMobileNative.instance.openRateUsPage();
            DataStorage.Rating(1);
            dialogues.transform.GetChild(6).gameObject.SetActive(false);
        }
        else if (name == "Dismiss")
        {
            dialogues.transform.GetChild(6).gameObject.SetActive(false);
        }
        else if (name == "Next")
        {
            // Goes two scenes back, or three once rice mode has just been unlocked.
            if (next_mode_unlock)
            { Application.LoadLevel(Application.loadedLevel - 3); }
            else
            { Application.LoadLevel(Application.loadedLevel - 2); }
        }

        else if (name == "PopUp1")
        {
            Application.OpenURL("https://store.example/apps/details?id=com.example.game1");
        }
        else if (name == "PopUp2")
        {
            Application.OpenURL("https://store.example/apps/details?id=com.example.game2");
        }
        else if (name == "PopUp3")
        {
            Application.OpenURL("https://store.example/apps/details?id=com.example.game3");
        }
        else if (name == "PopUp4")
        {
            Application.OpenURL("https://store.example/apps/details?id=com.example.game4");
        }

        else if (name == "WatchVideo")
        {
            WatchVideo();
        }

        else if (name == "CancelVideo")
        {
            FailureToShow();
        }

        else if (name == "Ok")
        {
            DeactivePanel(2);
            PlayerStop(false);
            GameResumeHandling(true);
        }

        // This is a separate if rather than part of the chain. "Resume" matches no earlier branch,
        // so only this block runs, undoing the Pause branch.
        if (name == "Resume")
        {
            dialogues.transform.GetChild(0).gameObject.SetActive(false);
            time_system.TimeStopResume(true);
            sound_manager.SoundHandling(true);
        }
        // Each popup link also closes the popup, the same as the plain cancel button.
        if (name == "CancelPopup" || name == "PopUp1" || name == "PopUp2" || name == "PopUp3" || name == "PopUp4")
            dialogues.transform.GetChild(8).gameObject.SetActive(false);

    }

    /// <summary>
    /// Opens dialogue number value. First it clears the player's pause flag, calls
    /// StopAudioSource(false), stops the level timer and brings sound back after two seconds. For a
    /// win (value 5), it also records progress before choosing the dialogue.
    /// </summary>
    public void ActivePanel(int value)
    {
        PlayerStop(false);
        vehicle_control.StopAudioSource(false);
        time_system.TimeStopResume(false);
        StartCoroutine(waitForSound());
        
        if (value == 5)
        {
            // Progress only advances when the level just won is the furthest one unlocked, so
            // replaying an earlier level changes nothing. For example, wheat progress 3 with level
            // 3 won becomes 4, while winning wheat level 5 unlocks rice mode instead.
            if (DataStorage.current_mode == 0 && DataStorage.current_level == DataStorage.WheatLevel())
            {
                if (DataStorage.current_level == 5)
                {
                    DataStorage.RiceMode(1);
                    next_mode_unlock = true;
                }
                else
                    DataStorage.WheatLevel(DataStorage.current_level + 1);
            }
            else if (DataStorage.current_mode == 1 && DataStorage.current_level == DataStorage.RiceLevel())
            {
                // Winning the last rice level switches to dialogue 7 and starts the rotating
                // promotional icons.
                if (DataStorage.current_level == 5)
                {
                    value = 7;
                    random_icons.enabled = true;
                    random_icons.StartUpdateIcon();
                }
                else
                    DataStorage.RiceLevel(DataStorage.current_level + 1);
            }

            time_system.GameOverTime();
            time_system.MedalCashShow();
        }

        // A completion replaces the follow camera with the orbiting RotateCamera and resets its
        // rotation. The dialogue is held back six seconds so the orbit plays first.
        if (value == 5 || value == 7)
        {
            GameObject main_camera = Camera.main.gameObject;
            main_camera.GetComponent<VehicleCameraController>().enabled = false;
            main_camera.GetComponent<RotateCamera>().enabled = true;

            main_camera.transform.rotation = Quaternion.Euler(new Vector3(0, 0, 0));
            StartCoroutine(waitForGameOver(value));

        }
        else
            dialogues.transform.GetChild(value).gameObject.SetActive(true);

        // On failure, level 1 shows one of four popup variants at random, since the upper bound 4
        // is excluded, together with their parent. Level 2 asks for a rating until one has been
        // given.
        if (value == 3 || value == 4)
        {
            if (DataStorage.current_level == 1)
            {
                int random_value = Random.Range(0, 4);
                dialogues.transform.GetChild(8).GetChild(random_value).gameObject.SetActive(true);
                dialogues.transform.GetChild(8).gameObject.SetActive(true);
            }
            if (DataStorage.current_level == 2 && DataStorage.Rating() != 1)
            {
                dialogues.transform.GetChild(6).gameObject.SetActive(true);
            }
            sound_manager.LevelFail();
        }
            
    }

    /// <summary>
    /// WaitForSeconds counts scaled time, so while timeScale is 0 the dialogue stays back until
    /// time runs again. After that it shows the same popup and rating prompts as a failure, with
    /// the completion sound.
    /// </summary>
    private IEnumerator waitForGameOver(int value)
    {
        yield return new WaitForSeconds(6);
        dialogues.transform.GetChild(value).gameObject.SetActive(true);

        if (DataStorage.current_level == 2 && DataStorage.Rating() != 1)
        {
            dialogues.transform.GetChild(6).gameObject.SetActive(true);
        }
        if (DataStorage.current_level == 1)
        {
            int random_value = Random.Range(0, 4);
            dialogues.transform.GetChild(8).GetChild(random_value).gameObject.SetActive(true);
            dialogues.transform.GetChild(8).gameObject.SetActive(true);
        }
        sound_manager.LevelComplete();
    }

    public void DeactivePanel(int value)
    {
        dialogues.transform.GetChild(value).gameObject.SetActive(false);
    }

    #region Rewarded Panel Controls

    /// <summary>
    /// Grants the time reward. It closes the offer, resets the timer to 60, restarts it and brings
    /// sound back after two seconds.
    /// </summary>
    public void VideoComplete()
    {
        DeactivePanel(1);
        time_system.ResetTime(60);
        PlayerStop(false);
        vehicle_control.StopAudioSource(false);
        time_system.TimeStopResume(true);
        StartCoroutine(waitForSound());
    }

    /// <summary>
    /// Music and sound stay off for two seconds before being restored from the stored volumes.
    /// </summary>
    private IEnumerator waitForSound()
    {
        yield return new WaitForSeconds(2);
        sound_manager.MusicHandling(true);
        sound_manager.SoundHandling(true);
    }

    /// <summary>
    /// When no video is shown, closes the offer and opens failure panel 4 through ActivePanel,
    /// which also plays the failure sound and the popups.
    /// </summary>
    public void FailureToShow()
    {
        DeactivePanel(1);
        ActivePanel(4);
    }

    /// <summary>
    /// The argument is not read, so this always opens panel 1.
    /// </summary>
    public void RewardedPanel(int value)
    {
        ActivePanel(1);
    }

    /// <summary>
    /// Tagging the request as TimeReward makes RewardedVideoReward.Reward call this class's
    /// VideoComplete.
    /// </summary>
    public void WatchVideo()
    {
        RewardedVideoReward.instance.m_rewardedVideoType = RewardedVideoType.TimeReward;
        UHMobileNative.instance.showRewardedVideo();
    }

    /// <summary>
    /// Passing true turns sound, music, the timer, the vehicle audio and the player body back on,
    /// and false switches each of them off.
    /// </summary>
    private void GameResumeHandling(bool value)
    {
        sound_manager.SoundHandling(value);
        sound_manager.MusicHandling(value);
        time_system.TimeStopResume(value);
        vehicle_control.StopAudioSource(!value);
        PlayerStop(!value);
    }

    /// <summary>
    /// Looks up the player by tag on each call and sets its RigidbodyPause flag, where false lets
    /// it move.
    /// </summary>
    public void PlayerStop(bool value)
    {
        GameObject player = GameObject.FindGameObjectWithTag("Player");
        player.GetComponent<RigidbodyPause>().pause = value;
    }

    

    #endregion
}
