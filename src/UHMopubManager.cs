/*
 * Wraps the MoPub SDK for one banner unit and two lists of ad units, interstitial and rewarded
 * video, all configured in the inspector. Start first loads the network plugins for every
 * configured id and starts loading the units flagged autoLoad. It then subscribes to
 * MoPubManager's static callbacks, which pass each result back to the matching UHAdUnit by id
 * through loadedSuccessfully or failedToLoad. The public load and show methods check the saved
 * adsRemoved flag first, except the rewarded video ones. Showing an unloaded unit starts a load,
 * or for an interstitial with a dummy ad shows the placeholder through UHGlobalCanvasManager.
 */
using System;
using UnityEngine;
using Sdkbox;
using UnityEngine.Events;

/// <summary>
/// Serializable so Unity can edit and save the placeholder ad's image, close button and
/// click-through URL in the inspector.
/// </summary>
[System.Serializable]
public struct DummyAdUnit {
	public Sprite adImage;
	public Sprite closeButtonImage;
	public string clickThroughURL;
}

public enum RewardedVideoType
{
	none,
	TimeReward,
	ModeReward,
	LevelReward

}

public class UHMopubManager : MonoBehaviour
{

	[Header ("Banner Ad Unit")]
	public UHAdUnit bannerAdUnit;

	[Header ("Interstitial Ad Units")]
	public UHAdUnits interstitialAdUnits;

	[Header ("Rewarded Video Ad Units")]
	public UHAdUnits rewardedVideoAdUnits;

	/// <summary>
	/// Raised once for each reward callback from any rewarded video unit; the unit id is not passed
	/// on to listeners.
	/// </summary>
	public UnityEvent OnRewardedVideoComplete;

	/// <summary>
	/// Set by the first instance to wake; any later instance destroys its own GameObject in Awake.
	/// </summary>
	public static UHMopubManager instance;

	static Action<string> RewardedVideoLoadSuccess;
	static Action<string> RewardedVideoFailSuccess;
	static Action<string> RewardedVideoClosedSuccess;

	/// <summary>
	/// True as soon as any rewarded unit reports isLoaded; an empty list gives false.
	/// </summary>
	public bool rewardedVideoLoaded{

		get{

			foreach(UHAdUnit adUnit in rewardedVideoAdUnits.adUnits){
				if(adUnit.isLoaded){
					return true;
				}
			}
			return false;

		}
	}

	private void Awake ()
	{
		if (instance == null) {
			instance = this;
		} else {
			Debug.Log (" UHD another instance of UHMopubManager found, deleting object with name: " + gameObject.name);
			Destroy (gameObject);
		}
	}

	void Start ()
	{
		//load plugins for ad units on startup
		MoPub.loadBannerPluginsForAdUnits (new string[]{ bannerAdUnit.id });
		MoPub.loadInterstitialPluginsForAdUnits (interstitialAdUnits.idArray ());
		MoPub.loadRewardedVideoPluginsForAdUnits (rewardedVideoAdUnits.idArray ());
		MoPub.initializeRewardedVideo ();

		//autoload any ad units
		foreach(UHAdUnit adUnit in interstitialAdUnits.adUnits){
			if(adUnit.autoLoad){
				adUnit.load ();
			}
		}

		foreach (UHAdUnit adUnit in rewardedVideoAdUnits.adUnits) {
			if(adUnit.autoLoad){
				adUnit.load ();
			}
		}

		//BANNER
		MoPubManager.onAdLoadedEvent += (obj) => {
			// Banner callbacks ignore the id they are given, since there is only one banner unit
			// to update.
			bannerAdUnit.loadedSuccessfully ();
			Debug.Log (" UHD Banner Ad Loaded");
		};

		MoPubManager.onAdFailedEvent += (obj) => {
			bannerAdUnit.failedToLoad ();
			Debug.Log (" UHD Banner Ad Failed " + unitIdFromErrorMsg (obj));
		};

		MoPubManager.onAdClickedEvent += (obj) => {
			Debug.Log (" UHD Banner Ad Clicked");
		};

		MoPubManager.onAdExpandedEvent += (obj) => {
			Debug.Log (" UHD Banner Ad Expanded");
		};
		MoPubManager.onAdCollapsedEvent += (obj) => {
			Debug.Log (" UHD Banner Ad Collapsed");
		};

		//INTERSTITIAL

		MoPubManager.onInterstitialLoadedEvent += (obj) => {
			interstitialAdUnits.adUnitWithId (obj).loadedSuccessfully ();
			Debug.Log (" UHD Interstitial Ad Loaded");
		};

		MoPubManager.onInterstitialFailedEvent += (obj) => {

			// Failure callbacks carry an error message rather than a bare id, so the id is parsed
			// out of it before the lookup; an id that matches no interstitial unit is only logged.
			UHAdUnit adUnit = interstitialAdUnits.adUnitWithId (unitIdFromErrorMsg (obj));
			if (adUnit != null) {
				adUnit.failedToLoad ();
			}
			Debug.Log (" UHD Interstitial Ad Failed " + obj);

		};

		MoPubManager.onInterstitialDismissedEvent += (obj) => {
			// Dismissed, expired, shown and clicked are all reported to the unit through
			// failedToLoad, the same path as a failed load.
			interstitialAdUnits.adUnitWithId (obj).failedToLoad ();
			Debug.Log (" UHD Interstitial Ad Dismissed");
		};

		MoPubManager.onInterstitialExpiredEvent += (obj) => {
			interstitialAdUnits.adUnitWithId (obj).failedToLoad ();
			Debug.Log (" UHD Interstitial Ad Expired");
		};
		MoPubManager.onInterstitialShownEvent += (obj) => {
			interstitialAdUnits.adUnitWithId (obj).failedToLoad ();
			Debug.Log (" UHD Interstitial Ad Shown");
		};
		MoPubManager.onInterstitialClickedEvent += (obj) => {
			interstitialAdUnits.adUnitWithId (obj).failedToLoad ();
			Debug.Log (" UHD Interstitial Ad Clicked");
		};

		//Rewarded video

		MoPubManager.onRewardedVideoLoadedEvent += (obj) => {

			rewardedVideoAdUnits.adUnitWithId (obj).loadedSuccessfully ();
			Debug.Log (" UHD RV Ad Loaded");

		};
		MoPubManager.onRewardedVideoFailedEvent += (errorMsg) => {

			string id = unitIdFromErrorMsg (errorMsg);
			Debug.Log (" UHD Failed Unit Ad ID: " + id + "  | msg: " + errorMsg);
			// An id that matches no rewarded unit is only logged.
			if (rewardedVideoAdUnits.adUnitWithId (id) == null) {
				Debug.Log ("UHD Ad Unit is NULL, cannot reloat");
			} else {
				rewardedVideoAdUnits.adUnitWithId (id).failedToLoad ();
			}

			Debug.Log (" UHD RV Ad Failed");
		};

		MoPubManager.onRewardedVideoExpiredEvent += (obj) => {

			rewardedVideoAdUnits.adUnitWithId (obj).failedToLoad ();
			Debug.Log (" UHD RV Ad Expired");

		};
		MoPubManager.onRewardedVideoShownEvent += (obj) => {

			rewardedVideoAdUnits.adUnitWithId (obj).failedToLoad ();
			Debug.Log (" UHD RV Ad Shown");

		};
		MoPubManager.onRewardedVideoFailedToPlayEvent += (obj) => {

			rewardedVideoAdUnits.adUnitWithId (obj).failedToLoad ();
			Debug.Log (" UHD RV Ad Failed To Play");

		};
		MoPubManager.onRewardedVideoReceivedRewardEvent += (obj) => {

			OnRewardedVideoComplete.Invoke ();

			Debug.Log (" UHD RV Ad Recieved Reward");

		};
		MoPubManager.onRewardedVideoClosedEvent += (obj) => {
			rewardedVideoAdUnits.adUnitWithId (obj).failedToLoad ();
			Debug.Log (" UHD RV Ad Closed");

		};
		MoPubManager.onRewardedVideoLeavingApplicationEvent += (obj) => {

			rewardedVideoAdUnits.adUnitWithId (obj).failedToLoad ();
			Debug.Log (" UHD RV Ad Leaving Application");

		};


	}

	public bool adsRemoved {
		get {
			// The key is absent until first set, and GetInt then returns 0, so ads show by
			// default; only a stored 1 counts as removed.
			return PlayerPrefs.GetInt ("UH_ADS_REMOVED") == 1;//disable ads if ads removed is also true
		}
		set {
			if (value) {
				PlayerPrefs.SetInt ("UH_ADS_REMOVED", 1);
			} else {
				PlayerPrefs.SetInt ("UH_ADS_REMOVED", 0);
			}
		}
	}

	string unitIdFromErrorMsg (string errMsg)
	{


		// Takes the last space-separated word before the first colon, so "Failed to load ad unit
		// abc123: no fill" gives "abc123"; a message with no colon gives its last word.
		string[] seperatedErr = errMsg.Split (':');

		//first seperation AdUnitID
		string[] secondSeperation = seperatedErr [0].Split (' ');
		return secondSeperation [secondSeperation.Length - 1];
	}

	public void loadBannerAd ()
	{

		if (adsRemoved) {
			Debug.Log ("Ads Have been removed.");
			return;
		}

		bannerAdUnit.load ();
	}

	public bool showBannerAd ()
	{

		if (adsRemoved) {
			Debug.Log ("Ads Have been removed.");
			return false;
		}

		// Returns true only when the banner was shown; when it is not loaded, a load starts only
		// if forceLoad is set, and the caller gets false either way.
		if (bannerAdUnit.isLoaded) {
			Debug.Log ("Banner is loaded, Showing.");
			bannerAdUnit.show ();
			return true;
		} else {
			if (bannerAdUnit.forceLoad) {
				bannerAdUnit.load ();
			}
			Debug.Log ("No Banner Loaded. Reloading");
		}

		return false;

	}

	public void hideBannerAd ()
	{
		bannerAdUnit.hideBanner ();
	}

	//INTERSTITIAL
	public void loadInterstitialAtIndex (int index)
	{

		if (adsRemoved) {
			Debug.Log ("Ads Have been removed.");
			return;
		}

		interstitialAdUnits.adUnits [index].load ();
	}

	public void showInterstitialAtIndex (int index)
	{

		if (adsRemoved) {
			Debug.Log ("Ads Have been removed.");
			return;
		}

		// The index must lie within adUnits. An unloaded unit with a dummy ad shows the canvas
		// placeholder, and no real load starts on that path; a unit without one starts a load.
		if (interstitialAdUnits.adUnits [index].isLoaded) {
			interstitialAdUnits.adUnits [index].show ();
		} else {
			if (interstitialAdUnits.adUnits [index].hasDummyAd) {
				if (UHGlobalCanvasManager.instance != null && !adsRemoved) {
					UHGlobalCanvasManager.instance.showDummyAd ();
				}
				else {
					Debug.Log ("UHGlobalCanvasManager instance not found.");
				}
					
			} else {
				loadInterstitialAtIndex (index);
			}
		}

	}

	//REWARDED VIDEO

	public void loadRewardedVideo(){

		// Rewarded videos are not gated by adsRemoved, either here or when shown.
		foreach (UHAdUnit adUnit in rewardedVideoAdUnits.adUnits) { 
			if (!adUnit.isLoaded) { 
				adUnit.load ();
			}
		}

	}
		

	public void showRewardedVideo ()
	{
		showAvailableRewardedVideo ();
	}

	void loadRVAtIndex (int index)
	{
		rewardedVideoAdUnits.adUnits [index].load ();
	}

	void showRVAtIndex (int index)
	{
		rewardedVideoAdUnits.adUnits [index].show ();
	}

	bool showAvailableRewardedVideo(){

		// The first loaded unit in list order is shown; when none is loaded, only the first unit
		// is reloaded, and only if its forceLoad is set.
		foreach (UHAdUnit adUnit in rewardedVideoAdUnits.adUnits) { 
			if (adUnit.isLoaded) { 
				adUnit.show ();
				Debug.Log ("RV is loaded, Showing.");
				return true;
			}
		}

		if (rewardedVideoAdUnits.adUnits.Count > 0) {
			UHAdUnit firstAdUnit = rewardedVideoAdUnits.adUnits [0];

			if (firstAdUnit.forceLoad) {
				firstAdUnit.load ();
			}
		} 

		Debug.Log ("No RV Loaded. Reloading");
		return false;

	}

}
