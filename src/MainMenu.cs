/*
 * Runs the main menu. On start it creates the persistent DataStorage object when none exists,
 * copies the stored volumes into the sliders and audio sources, and highlights the saved steering
 * choice. Buttons call ControlsHandling with a name, and the slider callbacks save each new volume
 * and apply it. audio_source[0] plays music and audio_source[1] plays effects.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainMenu : MonoBehaviour
{
    public GameObject data_storage;
    public RandomIconsHandling random_icons;
    public GameObject[] dialogues;
    public GameObject[] setting_btns;
    public Sprite[] setting_btn_unpressed;
    public Sprite[] setting_btn_pressed;

    public AudioSource[] audio_source;
    public AudioClip button_clip;

    public GameObject remove_ad_btn;
    public Slider music_slider;
    public Slider sound_slider;

    private int index;
    // Use this for initialization
    void Start()
    {
        // Only the first visit creates DataStorage, and later returns to the menu find the
        // existing instance.
        if (DataStorage.instance == null)
        {
            Debug.Log("instantiate ");
            Instantiate(data_storage);
        }

        music_slider.value = DataStorage.MusicVolume();
        sound_slider.value = DataStorage.SoundVolume();

        audio_source[0].volume = DataStorage.MusicVolume();
        audio_source[1].volume = DataStorage.SoundVolume();

        ControlsSwitching(DataStorage.SteeringSelection());
    }

    // Update is called once per frame
    void Update()
    {
        // Checked every frame, so the button disappears as soon as ads are removed.
        if (UHMobileNative.instance.removedAds)
        {
            remove_ad_btn.SetActive(false);
        }
    }

    public void ControlsHandling(string name)
    {
        audio_source[1].PlayOneShot(button_clip);
        if (name == "Play")
        {
            Application.LoadLevel(Application.loadedLevel + 1);
        }
        else if (name == "MoreApp")
        {
            UHMobileNative.instance.openMoreAppsPage();
        }
        else if (name == "Rate")
        {
            UHMobileNative.instance.openRateUsPage();
        }
        else if (name == "Setting")
        {
            dialogues[0].SetActive(true);
        }
        else if (name == "Exit")
        {
            // Opening the exit dialogue also starts cycling the promotional icons.
            dialogues[1].SetActive(true);
            random_icons.StartUpdateIcon();
        }
        else if (name == "0" || name == "1" || name == "2")
        {
            // Saves the choice, 0 to 2, and redraws the settings buttons.
            DataStorage.SteeringSelection(int.Parse(name));
            ControlsSwitching(int.Parse(name));
        }
        else if (name == "Quit")
        {
            Application.Quit();
            random_icons.StopUpdateIcon();
        }

        else if (name == "Game1")
        {
            Application.OpenURL("https://store.example/apps/details?id=com.example.game5");
        }
        else if (name == "Game2")
        {
            Application.OpenURL("https://store.example/apps/details?id=com.example.game6");
        }
        else if (name == "Game3")
        {
            Application.OpenURL("https://store.example/apps/details?id=com.example.game7");
        }

        else if (name == "Cancel")
        {
            DeactivePanel();
        }
    }

    /// <summary>
    /// Saves the slider value and then reads it back, so the source plays the stored value.
    /// </summary>
    public void MusicVolume()
    {
        DataStorage.MusicVolume(music_slider.value);
        audio_source[0].volume = DataStorage.MusicVolume();

    }
    public void Soundvolume()
    {
        DataStorage.SoundVolume(sound_slider.value);
        audio_source[1].volume = DataStorage.SoundVolume();
    }

    private void DeactivePanel()
    {
        for (int i = 0; i < dialogues.Length; i++)
        {
            dialogues[i].SetActive(false);
        }
    }

    /// <summary>
    /// Only the button whose index equals value gets the pressed sprite.
    /// </summary>
    private void ControlsSwitching(int value)
    {
        for (int i = 0; i < 3; i++)
        {
            if (i == value)
            {
                setting_btns[i].GetComponent<Image>().sprite = setting_btn_pressed[i];
            }
            else
                setting_btns[i].GetComponent<Image>().sprite = setting_btn_unpressed[i];
        }
    }
}
