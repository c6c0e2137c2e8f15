/*
 * Shows level progress as an image fill from 0 to 1 and hides the bar above level 3. LevelComplete
 * passes the win to GameManager.ActivePanel(5) on the same GameObject.
 */
using UnityEngine;
using UnityEngine.UI;

public class ProgressBar : MonoBehaviour
{
    public Image progress_bar;
    public GameObject progress_bar_parent;
    private float progress;
    private GameManager manager;

    // Use this for initialization
    void Start()
    {
        manager = GetComponent<GameManager>();

        if (DataStorage.current_level > 3)
        {
            progress_bar_parent.SetActive(false);
        }
            
    }

    public void UpdateProgress(float value)
    {
        progress_bar.fillAmount = value;
    }

    public void LevelComplete()
    {
        manager.ActivePanel(5);
    }



}
