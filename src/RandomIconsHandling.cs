/*
 * Shows a random set of promotional icons, one per position with no repeats, and replays each
 * position's animation. While running, it reshuffles every five seconds. link_index records which
 * icon each position holds, so GameLinks opens the link for the icon that was tapped.
 */
using UnityEngine;
using UnityEngine.UI;

public class RandomIconsHandling : MonoBehaviour
{
    public int maximum_icons;
    public Image[] icon_positions;
    Animation[] anim;
    public Sprite[] icons;
    public string[] links;
    int[] link_index;
    bool update_icon;
    int count;
    float time;
    bool check;

    // Use this for initialization
    void Awake()
    {
        anim = new Animation[icon_positions.Length];
        link_index = new int[icon_positions.Length];
        for (int i = 0; i < anim.Length; i++)
        {
            anim[i] = icon_positions[i].GetComponent<Animation>();
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (update_icon)
        {
            // Time.deltaTime is scaled, so a timeScale of 0 halts the cycle.
            time += Time.deltaTime;
            if (time >= 5.0f)
                UpdateIcons();
        }
    }

    public void StartUpdateIcon()
    {
        update_icon = true;
        UpdateIcons();
    }

    public void StopUpdateIcon()
    {
        update_icon = false;
    }

    /// <summary>
    /// Clears every slot, then fills the slots in order, so each pick only has to avoid the slots
    /// before it.
    /// </summary>
    public void UpdateIcons()
    {
        time = 0;
        for (int k = 0; k < icon_positions.Length; k++)
        {
            link_index[k] = -1;
            icon_positions[k].sprite = null;
            anim[k].Stop();
        }

        link_index[0] = -1;


        for (int i = 0; i < icon_positions.Length; i++)
        {
            link_index[i] = DuplicationCheck(i);
            icon_positions[i].sprite = icons[link_index[i]];
            anim[i].Play();
        }

    }

    /// <summary>
    /// Draws an icon index from 0 to maximum_icons - 1 that no earlier slot holds. A match sets j
    /// to -1 and the loop's decrement leaves -2, so j ends at -1 only when the scan found no match.
    /// It needs maximum_icons to be at least the number of positions, or the loop cannot end.
    /// </summary>
    public int DuplicationCheck(int index)
    {
        bool check = true;
        int icon_index = 0;
        if (index == 0)
            icon_index = Random.Range(0, maximum_icons);

        while (check && index > 0)
        {
            icon_index = Random.Range(0, maximum_icons);
            int j = index - 1;
            for (; j >= 0; j--)
            {
                if (icon_index == link_index[j])
                {
                    j = -1;
                }
            }

            if (j == -1)
            {
                check = false;
            }

        }

        return icon_index;
    }


    /// <summary>
    /// Game1 to Game3 map to positions 0 to 2.
    /// </summary>
    public void GameLinks(string name)
    {
        if (name == "Game1")
        {
            Application.OpenURL(links[link_index[0]]);
        }
        else if (name == "Game2")
        {
            Application.OpenURL(links[link_index[1]]);
        }
        else if (name == "Game3")
        {
            Application.OpenURL(links[link_index[2]]);
        }

    }
}
