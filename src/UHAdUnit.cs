/*
 * Wraps one MoPub ad placement (banner, interstitial or rewarded video) and tracks whether it is
 * ready and how many load requests it has made. load() sends the request that matches type and
 * raises currentLoadAttempt. The result comes back through failedToLoad() or loadedSuccessfully(),
 * and while forceLoad is set a failure can call load() again at once. isLoaded asks MoPub directly
 * for rewarded video and otherwise reads the local flag, which show() clears for interstitials.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Sdkbox;
using Analytics;

[System.Serializable]
public class UHAdUnit
{
    //Type of ad unit
    public UHAdUnitType type;

    // Actual unit name. Available to change per Inspector. Different For each platform.
    [SerializeField]
    string androidID;

    [SerializeField]
    string iosID;

    //Ad requesting vars.
    bool loaded;
    /// <summary>
    /// Counts requests since the last success or give-up. load() logs it before incrementing, so
    /// the first request logs attempt 0.
    /// </summary>
    int  currentLoadAttempt;

    //Behaviour
    public bool autoLoad  = true;
    public bool forceLoad = true;
    public bool hasDummyAd = true;

    //Support 
    public bool isLoaded
    {
        get
        {
            // Rewarded video readiness comes from the SDK, so loaded is ignored for that type.
            // Banners and interstitials depend on failedToLoad(), loadedSuccessfully() and show()
            // to keep the flag current.
            if (type == UHAdUnitType.rewardedVideo)
            {
                return MoPub.hasRewardedVideo(id);
            }
            else
            {
                return loaded;
            }
        }
    }

    /// <summary>
    /// Getter and setter both work on androidID, and that is the unit name every MoPub call in this
    /// class receives.
    /// </summary>
    public string id
    {
        set
        {
            androidID = value;
        }
        get
        {
            return androidID;
        }
    }

    public void hideBanner()
    {
        switch(type)
        { 
            case UHAdUnitType.banner:
                {
                    MoPub.showBanner(id, false);
                }
                break;

            default:
                break;
        }
    }

    //Supported function, to show the loaded ad.
    public void show()
    {
        switch (type)
        { 
            case UHAdUnitType.banner:
                {
                    Debug.Log(" UHD Show called for Banner Ad");
                    MoPub.showBanner(id, true);
                }
                break;
            
            case UHAdUnitType.interstitial:
                {
                    Debug.Log(" UHD Show called for Interstitial Ad");

                    MoPub.showInterstitialAd(id);
                    // Showing an interstitial uses it up, so isLoaded stays false until a fresh
                    // load() is followed by loadedSuccessfully().
                    loaded = false;
                }
                break;

            case UHAdUnitType.rewardedVideo:
                {
                    //No need to call load after.
                    Debug.Log(" UHD Show called for RV Ad");

                    MoPub.showRewardedVideo(id);
                }
                break;

            default:
                break;
        }
    }

    public void load()
    {
        switch(type)
        {
            case UHAdUnitType.banner:
                {
                    Debug.Log(" UHD Load called for Banner Ad (Attempt: " + currentLoadAttempt + ")");
                    // Creating the banner is its load step; showBanner then toggles its visibility
                    // at the top centre.
                    MoPub.createBanner(id, MoPubAdPosition.TopCenter);
                }
                break;
            
            case UHAdUnitType.interstitial:
                {
                    Debug.Log(" UHD Load called for Interstitial Ad (Attempt: " + currentLoadAttempt + ")");
                    MoPub.requestInterstitialAd(id, string.Empty);
                }
                break;

            case UHAdUnitType.rewardedVideo:
                {
                    Debug.Log(" UHD Load called for RV Ad (Attempt: " + currentLoadAttempt + ")");
                    MoPub.requestRewardedVideo(id, getMediationSettings(), "Action,Adventure,Simulation,Cars,Drive,Super,Fun", 99999, 99999, null);
                }
                break;

            default:
                break;
        }

        //Increase count
        currentLoadAttempt++;
    }

    /// <summary>
    /// Trace with forceLoad set: the first load() leaves the count at 1. Each failure while the
    /// count is 1 to 5 sends another request, so up to six requests go out. The sixth failure sees
    /// 6, resets the count to 0 and stops.
    /// </summary>
    public void failedToLoad()
    {
        loaded = false;

        //Re-attempt loading up to 5 times.
        if (forceLoad && currentLoadAttempt <= 5)
        {
            load();
        }
        else
        {
            //Ignore until trigger from outer scope.
            currentLoadAttempt = 0;
        }
    }
    public void loadedSuccessfully()
    {
        loaded = true;
        // Resetting the count lets a later failure start a new retry cycle from the beginning.
        currentLoadAttempt = 0;
    }

    /// <summary>
    /// Builds a new list on every rewarded-video request, holding fixed options for the AdColony,
    /// Chartboost and Vungle networks.
    /// </summary>
    List<MoPubMediationSetting> getMediationSettings()
    {
        // Adcolony rewarded ad callback options.
        var adColonySettings = new MoPubMediationSetting("AdColony");
        adColonySettings.Add("withConfirmationDialog", false);
        adColonySettings.Add("withResultsDialog", true);

        // Chartboost custom user id.
        var chartboostSettings = new MoPubMediationSetting("Chartboost");
        chartboostSettings.Add("customId", "the-user-id");

        // Vungle settings.
        var vungleSettings = new MoPubMediationSetting("Vungle");
        vungleSettings.Add("userId", "the-user-id");
        vungleSettings.Add("cancelDialogBody", "Cancel Body");
        vungleSettings.Add("cancelDialogCloseButton", "Shut it Down");
        vungleSettings.Add("cancelDialogKeepWatchingButton", "Watch On");
        vungleSettings.Add("cancelDialogTitle", "Cancel Title");

        var settings = new List<MoPubMediationSetting>();
        settings.Add(adColonySettings);
        settings.Add(chartboostSettings);
        settings.Add(vungleSettings);

        return settings;
    }
}
