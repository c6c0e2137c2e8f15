/*
 * Stand-in for the MoPub ad SDK and its ad server. Every request for a unit id is filled, and the
 * answer arrives through MoPubManager's static callbacks on a later frame; a request for an empty
 * unit id fails with an error message that holds the id before its first colon. A created banner
 * shows as soon as its request is filled. Shown ads are printed, as the device's screen would show them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MoPubMediationSetting : Dictionary<string, object>
{
    public MoPubMediationSetting(string adVendor)
    {
        Add("adVendor", adVendor);
    }
}

public class MoPubManager
{
    public static Action<string> onAdLoadedEvent;
    public static Action<string> onAdFailedEvent;
    public static Action<string> onAdClickedEvent;
    public static Action<string> onAdExpandedEvent;
    public static Action<string> onAdCollapsedEvent;

    public static Action<string> onInterstitialLoadedEvent;
    public static Action<string> onInterstitialFailedEvent;
    public static Action<string> onInterstitialDismissedEvent;
    public static Action<string> onInterstitialExpiredEvent;
    public static Action<string> onInterstitialShownEvent;
    public static Action<string> onInterstitialClickedEvent;

    public static Action<string> onRewardedVideoLoadedEvent;
    public static Action<string> onRewardedVideoFailedEvent;
    public static Action<string> onRewardedVideoExpiredEvent;
    public static Action<string> onRewardedVideoShownEvent;
    public static Action<string> onRewardedVideoFailedToPlayEvent;
    public static Action<string> onRewardedVideoReceivedRewardEvent;
    public static Action<string> onRewardedVideoClosedEvent;
    public static Action<string> onRewardedVideoLeavingApplicationEvent;
}

public static class MoPub
{
    static readonly HashSet<string> banners = new HashSet<string>();
    static readonly HashSet<string> interstitials = new HashSet<string>();
    static readonly HashSet<string> rewardedVideos = new HashSet<string>();

    public static void loadBannerPluginsForAdUnits(string[] adUnitIds)
    {
        Console.WriteLine("[MoPub] banner plugins for " + string.Join(", ", adUnitIds));
    }

    public static void loadInterstitialPluginsForAdUnits(string[] adUnitIds)
    {
        Console.WriteLine("[MoPub] interstitial plugins for " + string.Join(", ", adUnitIds));
    }

    public static void loadRewardedVideoPluginsForAdUnits(string[] adUnitIds)
    {
        Console.WriteLine("[MoPub] rewarded video plugins for " + string.Join(", ", adUnitIds));
    }

    /// <summary>
    /// Does nothing here, while the real SDK sets up rewarded video in this call.
    /// </summary>
    public static void initializeRewardedVideo()
    {
    }

    public static void createBanner(string adUnitId, Enum position)
    {
        Request(adUnitId, "banner", banners, () => MoPubManager.onAdLoadedEvent, () => MoPubManager.onAdFailedEvent);
        Engine.Later(() =>
        {
            if (banners.Contains(adUnitId))
                showBanner(adUnitId, true);
        });
    }

    public static void showBanner(string adUnitId, bool shouldShow)
    {
        Console.WriteLine("[MoPub] banner " + adUnitId + (banners.Contains(adUnitId) && shouldShow ? " shown" : " hidden"));
    }

    public static void requestInterstitialAd(string adUnitId, string keywords = "")
    {
        Request(adUnitId, "interstitial", interstitials, () => MoPubManager.onInterstitialLoadedEvent, () => MoPubManager.onInterstitialFailedEvent);
    }

    public static void showInterstitialAd(string adUnitId)
    {
        if (!interstitials.Remove(adUnitId))
        {
            Console.WriteLine("[MoPub] no interstitial loaded for " + adUnitId);
            return;
        }
        Console.WriteLine("[MoPub] interstitial " + adUnitId + " shown");
        Engine.Later(() =>
        {
            Raise(MoPubManager.onInterstitialShownEvent, adUnitId);
            // Dismissal comes on the same frame as showing here; on a device it waits until the
            // player closes the ad.
            Raise(MoPubManager.onInterstitialDismissedEvent, adUnitId);
        });
    }

    public static void requestRewardedVideo(string adUnitId, List<MoPubMediationSetting> mediationSettings = null,
        string keywords = null, double latitude = 99999, double longitude = 99999, string customerId = null)
    {
        Request(adUnitId, "rewarded video", rewardedVideos, () => MoPubManager.onRewardedVideoLoadedEvent, () => MoPubManager.onRewardedVideoFailedEvent);
    }

    public static bool hasRewardedVideo(string adUnitId)
    {
        return rewardedVideos.Contains(adUnitId);
    }

    public static void showRewardedVideo(string adUnitId)
    {
        if (!rewardedVideos.Remove(adUnitId))
        {
            Engine.Later(() => Raise(MoPubManager.onRewardedVideoFailedToPlayEvent, adUnitId));
            return;
        }
        Console.WriteLine("[MoPub] rewarded video " + adUnitId + " shown");
        Engine.Later(() =>
        {
            Raise(MoPubManager.onRewardedVideoShownEvent, adUnitId);
            Raise(MoPubManager.onRewardedVideoReceivedRewardEvent, adUnitId);
            Raise(MoPubManager.onRewardedVideoClosedEvent, adUnitId);
        });
    }

    static void Request(string adUnitId, string kind, HashSet<string> filled, Func<Action<string>> loaded, Func<Action<string>> failed)
    {
        Engine.Later(() =>
        {
            if (string.IsNullOrEmpty(adUnitId))
            {
                Raise(failed(), "Failed to load " + kind + " ad unit " + adUnitId + ": no ad unit id");
                return;
            }
            // Any non-empty id is filled here, whereas a real ad server may answer a request with
            // no fill.
            filled.Add(adUnitId);
            Raise(loaded(), adUnitId);
        });
    }

    static void Raise(Action<string> callback, string argument)
    {
        if (callback != null)
            callback(argument);
    }
}
