/*
 * Holds the level's audio. audio_source[0] plays music, [1] plays effects picked by index from
 * clips, and [2] is kept at a quarter of the effect volume. Volumes come from DataStorage at start
 * and from the sliders, which save each change. Pausing mutes by volume: MusicHandling handles
 * source 0 and SoundHandling only source 2, so one-shots on source 1 are not muted.
 */
using UnityEngine;

using UnityEngine.UI;

public class SoundManager : MonoBehaviour
{
    public AudioSource[] audio_source;

    public AudioClip[] clips;
    public Slider music_slider;
    public Slider sound_slider;


    // Use this for initialization
    void Start()
    {

        music_slider.value = DataStorage.MusicVolume();
        sound_slider.value = DataStorage.SoundVolume();

        audio_source[0].volume = DataStorage.MusicVolume();
        audio_source[1].volume = DataStorage.SoundVolume();
        // For example, a stored sound volume of 0.8 gives 0.2 here.
        audio_source[2].volume = DataStorage.SoundVolume()/4;
    }

    public void ButtonPress()
    {
        audio_source[1].PlayOneShot(clips[0]);
    }

    public void Collision()
    {
        audio_source[1].PlayOneShot(clips[1]);
    }

    public void LevelComplete()
    {
        audio_source[1].PlayOneShot(clips[2]);
    }

    public void LevelFail()
    {
        audio_source[1].PlayOneShot(clips[3]);
    }

    public void AlertSound()
    {
        audio_source[1].PlayOneShot(clips[5]);
    }

    #region volume Bars
    public void MusicVolume()
    {
        DataStorage.MusicVolume(music_slider.value);
        audio_source[0].volume = DataStorage.MusicVolume();

    }
    public void Soundvolume()
    {
        DataStorage.SoundVolume(sound_slider.value);
        audio_source[1].volume = DataStorage.SoundVolume();
        audio_source[2].volume = DataStorage.SoundVolume()/4;
    }

    #endregion

    #region Sound Handling on pause
    /// <summary>
    /// Passing true restores the stored volume, not whatever the source had before.
    /// </summary>
    public void MusicHandling(bool value)
    {
        if (value == true)
        {
            audio_source[0].volume = DataStorage.MusicVolume();
        }

        else
        {
            audio_source[0].volume = 0;
        }
    }

    public void SoundHandling(bool value)
    {
        if (value == true)
        {
            audio_source[2].volume = DataStorage.SoundVolume()/4;
        }

        else
        {
            audio_source[2].volume = 0;
        }
    }
    #endregion
}
