/*
 * Shows one ad of the configured type shortly after a scene starts, through the UHMobileNative
 * singleton. Start reads the FirstCycle PlayerPrefs key. If skipFirst is off and the key is 0, it
 * is set to 1 right away. showAd is scheduled after showDelay only when the key is 1, so with
 * skipFirst on and the key still 0, nothing is shown in that scene.
 */
using UnityEngine;

[AddComponentMenu("UHMobileNative/Ads/Scene Ad Handler")]
public class UHAdsSimplifier : MonoBehaviour
{
	//ATTENTION: scene numbering starts at zero (i.e 'First_Scene' being index 0, 'Second_Scene' has index 1)
	public int index; // this is the targeted scene
	
	public UHAdType type;// define what type of ad to show here
	
	public float showDelay;// just a little delay is useful on scene switch to give some time for scene resources to load before the ad is shown on top of the scene
	
	[Header("verboseLogging")]
	[SerializeField] private bool verboseLogging;
	
	private static bool firstShow = true;
	
	//bool to skip the first time a scene is played
	//makes sure your main menu isn't bombarded with ads before they have been precached
	public bool skipFirst = true;
	
	public void showAd() 
	{
		if(verboseLogging)
			Debug.Log(" UHD Trying to Load Ad for scene index " + index); 
		
		// Only interstitials receive the scene index. Any type value other than these three shows
		// nothing.
		switch(type)
		{
			case UHAdType.Banner: UHMobileNative.instance.showBanner (); break; 
			case UHAdType.Interstitial: UHMobileNative.instance.showInterstitial (index);break; 
			case UHAdType.RewardedVideo: UHMobileNative.instance.showRewardedVideo ();break; 
		}
	}
	
	void Start ()
	{
		//when the first cycle should not be skipped, mark it as played so the ad is shown right away
		if(!skipFirst && PlayerPrefs.GetInt("FirstCycle") == 0)
		{
			PlayerPrefs.SetInt("FirstCycle",1);
		}
		
		
		if(PlayerPrefs.GetInt("FirstCycle") == 1)
		{
			Invoke("showAd",showDelay);	
		} 

	}
}
