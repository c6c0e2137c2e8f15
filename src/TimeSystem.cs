/*
 * Runs the level countdown, takes away gameplay medals as time runs low, and at the end records
 * elapsed time, best time and medal count in DataStorage. Update ticks only while is_counting.
 * When time runs out it calls RewardedPanel(0) on the GameManager on the same object. ResetTime
 * adds its time to total_time, so GameOverTime can report elapsed time as total_time minus the
 * time left.
 */
using UnityEngine;

using UnityEngine.UI;

public class TimeSystem : MonoBehaviour
{
    public Text timer;
    public Text game_over_time;
    public GameObject[] game_play_medals;
    public GameObject[] level_complete_medals;
    public float[] required_time;

    float time;
    string timeFormat;

    GameManager manager;

    bool is_counting;

    float total_time;

    bool medal2_check;
    bool medal3_check;

    int medals = 3;

    void Start()
    {
        manager = GetComponent<GameManager>();

        time = required_time[DataStorage.current_level];
        total_time = time;
        is_counting = true; 
    }

    void Update()
    {
        if (is_counting)
        {
            time -= Time.deltaTime;

            // Example: 125.7 s gives minutes 2.095, cast to 2, and seconds 5.7, cast to 5, shown
            // as "02:05". Casting truncates toward zero.
            float minutes = time / 60f;
            int minute = (int)minutes;

            float seconds = time % 60f;
            int second = (int)seconds;

            timeFormat = string.Format("{0:00}:{1:00}", minute, second);
            timer.text = timeFormat;

            if (time <= 0f)
            {
                manager.RewardedPanel(0);
                is_counting = false;
            }

            // With a 120 s limit, the third medal goes below 60 s and the second below 30 s.
            // Because this is an else-if, both cannot be lost in the same frame; the second check
            // waits for a later frame.
            if (!medal3_check && time < total_time / 2)
            {
                medal3_check = true;
                medals = 2;
                game_play_medals[2].SetActive(false);
            }
            else if (!medal2_check && time < total_time / 4)
            {
                medal2_check = true;
                medals = 1;
                game_play_medals[1].SetActive(false);
            }
        }
    }

    public void TimeStopResume(bool value)
    {
        is_counting = value;
    }

    public void ResetTime(float t)
    {
        time = t;
        is_counting = true;

        // Example: a 120 s level that expires and then gets ResetTime(30) has total_time 150.
        // Finishing with 20 s left reports 130 s.
        total_time += t;
    }

    public void GameOverTime()
    {
        total_time = total_time - time;

        float minutes = total_time / 60f;
        int minute = (int)minutes;

        float seconds = total_time % 60f;
        int second = (int)seconds;

        timeFormat = string.Format("{0:00}:{1:00}", minute, second);
        game_over_time.text = timeFormat;

        float best_time = DataStorage.BestTime(DataStorage.current_level);

        // A stored best time of 0 is treated as no best time yet, so the first finish always
        // saves.
        if (total_time < best_time || best_time == 0f)
        {
            DataStorage.BestTime(DataStorage.current_level, total_time);
        }
    }

    public void MedalCashShow()
    {
        for (int i = 0; i < level_complete_medals.Length; i++)
        {
            // The first medals entries are shown and the rest hidden: with medals 2, entries 0 and
            // 1 appear.
            if (i < medals)
            {
                level_complete_medals[i].SetActive(true);
            }
            else
                level_complete_medals[i].SetActive(false);
        }


  
        int saved_medals = DataStorage.Medals(DataStorage.current_level);
        Debug.Log(saved_medals + "  Medals " + medals);

        // The stored medal count for the level is only ever raised, never lowered.
        if (saved_medals < medals)
        {
            DataStorage.Medals(DataStorage.current_level, medals);
        }
    }
}
