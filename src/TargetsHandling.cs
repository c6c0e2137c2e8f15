/*
 * Picks which guidance indicator the player follows and points its PlayerTarget at the goal for
 * the current level and mode. Start chooses the indicator once from the level. SetTarget is then
 * called again as each stage ends, and the private count tells the first call apart from later
 * ones.
 */
using UnityEngine;

public class TargetsHandling : MonoBehaviour
{
    public GameObject[] indicators;
    public Transform[] first_target;
    public Transform rice_target;
    public Transform parking;

    PlayerTarget player_target;
    int count;

    int index;

    void Start()
    {
        // Levels 0 to 2 share indicator 0, level 3 uses indicator 1 and every higher level uses
        // indicator 2.
        if (DataStorage.current_level < 3)
        {
            index = 0;
        }
        else if (DataStorage.current_level == 3)
        {
            index = 1;
        }
        else if (DataStorage.current_level > 3)
        {
            index = 2;
        }

        indicators[index].SetActive(true);
        player_target = indicators[index].transform.GetComponent <PlayerTarget>();

        SetTarget();
    }

    //Setting target to indicators
    public void SetTarget()
    {
        // count is only raised here, so it goes from 0 to 1 once and every later call takes the
        // else branch.
        if (count == 0)
        {
            if (DataStorage.current_mode == 0 || DataStorage.current_level != 3)
            {
                // first_target is indexed by the level number, so it needs an entry for every
                // level that reaches this line.
                player_target.target = first_target[DataStorage.current_level];
            }
            else 
            {
                player_target.target = rice_target;
            }

            count++;
        }

        else
        {
            // On levels below 3, the later target is first_target[3] in mode 0 and rice_target in
            // mode 1. Level 4 switches to parking. Any other level and mode keeps the target it
            // already had.
            if (DataStorage.current_mode == 0 && DataStorage.current_level < 3)
            {
                player_target.target = first_target[3];
            }
            else if (DataStorage.current_mode == 1 && DataStorage.current_level < 3)
            {
                player_target.target = rice_target;
            }

            if (DataStorage.current_level == 4)
                player_target.target = parking;
        }
    }
}
