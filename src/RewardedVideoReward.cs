/*
 * Keeps one persistent instance across scenes that remembers which screen asked for a rewarded
 * video. Reward then calls VideoComplete on that screen's component on the object named
 * EventHandling. It clears the type afterwards, so a second call does nothing until a new request.
 */
using UnityEngine;
using UnityEngine.UI;


public class RewardedVideoReward : MonoBehaviour
{
    public static RewardedVideoReward instance = null;


    [HideInInspector]
    public RewardedVideoType m_rewardedVideoType;

    /// <summary>
    ///  SINGLE TON OF CLASS SO THAT THE OBJECT IN THE SCENE IS ONLY ONE
    /// </summary>
    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            // Any second copy destroys itself, so the first instance is kept.
            Destroy(gameObject);
        }
    }

    void Start()
    {
        DontDestroyOnLoad(gameObject);
    }

    public void Reward()
    {
        if (m_rewardedVideoType == RewardedVideoType.ModeReward)
        {
            GameObject.Find("EventHandling").GetComponent<ModeSelection>().VideoComplete();
        }

        else if (m_rewardedVideoType == RewardedVideoType.LevelReward)
        {
            GameObject.Find("EventHandling").GetComponent<LevelSelection>().VideoComplete();
        }

        else if (m_rewardedVideoType == RewardedVideoType.TimeReward)
        {
            GameObject.Find("EventHandling").GetComponent<GameManager>().VideoComplete();
        }


        m_rewardedVideoType = RewardedVideoType.none;
    }
}
