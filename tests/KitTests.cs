/*
 * Drives whole game runs from command scripts and checks the ad, purchase, notification, analytics
 * and debug-menu behaviour through the text log, the saved prefs and the dumped scene trees. Each
 * Game takes a semicolon-separated script and an optional prefs text of key=value lines. output
 * holds the log with every command echoed after "> ", prefs holds the saved values, and Shown(n)
 * holds the dump taken by the nth show command. Passing true as the third argument opens the debug
 * menu, and its gui commands then reach the kit directly.
 */
using System;
using System.Text.RegularExpressions;
using Xunit;

// Jobs 20 to 25: the ads, purchase, notification and analytics kit, through the start.
public class KitTests
{
    [Fact]
    public void BannerLoadsShowsAndHidesUnlessAdsAreRemoved()
    {
        // Attempt 0 finds no banner and reloads before the first show. The debug Hide and Show
        // then toggle the banner, and Select on the level screen hides it again.
        string output = new Game("wait 1.5; gui Hide; gui Show; click Play; click Wheat; click Select", "", true).output;
        Assert.Contains(" UHD Load called for Banner Ad (Attempt: 0)\nNo Banner Loaded. Reloading\n UHD Banner Ad Loaded\n[MoPub] banner banner-main shown\n> gui Hide\n", output);
        Assert.Contains("> gui Hide\n[MoPub] banner banner-main hidden\n> gui Show\nBanner is loaded, Showing.\n UHD Show called for Banner Ad\n[MoPub] banner banner-main shown\n", output);
        Assert.Contains("> click Select\n[sound] button\n[MoPub] banner banner-main hidden\n", output);

        // With UH_ADS_REMOVED=1 no banner is ever shown, and the refusal message must appear
        // exactly three times. A change that adds or drops a banner request in this script breaks
        // that count.
        string removed = new Game("gui Load; wait 0.1; gui Show; wait 2", "UH_ADS_REMOVED=1\n", true).output;
        Assert.DoesNotContain("[MoPub] banner banner-main shown", removed);
        Assert.Equal(3, Regex.Matches(removed, "Ads Have been removed.").Count);
    }

    [Fact]
    public void InterstitialsShowByIndexOrThePlaceholder()
    {
        // The three snapshots come at 0.5 s, at 1.1 s and after the image click. Only the middle
        // one holds the dummy AdPanel with its image and close button, and clicking the image
        // opens a store page for one of two games and removes the panel.
        Game game = new Game("gui Interstitial; gui Show; click Play; click Wheat; wait 0.5; show; wait 0.6; show; click AdImage; show", "", true);
        Assert.Contains("[MoPub] interstitial interstitial-menu shown", game.output);
        // Between showing and dismissing an interstitial, the next load already starts at attempt
        // 1.
        Assert.Contains(" UHD Interstitial Ad Shown\n UHD Load called for Interstitial Ad (Attempt: 1)\n UHD Interstitial Ad Dismissed", game.output);
        Assert.DoesNotContain("AdPanel", game.Shown(0));
        Assert.Matches(@"AdPanel\n      AdImage \[dummy_ad_\d\]\n      CloseAd \[close\]", game.Shown(1));
        Assert.Matches(@"\[browser\] https://store.example/apps/details\?id=com.example.game(8|9)", game.output);
        Assert.DoesNotContain("AdPanel", game.Shown(2));
        Assert.Contains("FirstCycle=1", game.prefs);

        // Without the debug menu, the placeholder still appears after about a second. Closing it
        // with CloseAd removes it and opens no browser.
        Game closed = new Game("click Play; click Wheat; wait 1.1; click CloseAd; show");
        Assert.DoesNotContain("AdPanel", closed.Shown());
        Assert.DoesNotContain("[browser]", closed.output);
    }

    [Fact]
    public void RewardedVideoLoadsShowsReloadsAndRewardsTheScene()
    {
        // The first Rice click plays the video that loaded at start, and its reward unlocks rice
        // mode. The 0.1 s wait lets the next video load. The second Rice click, now unlocked, asks
        // for no video and logs the line checked last.
        Game game = new Game("click Play; click Rice; wait 0.1; click Rice");
        Assert.Contains(" UHD Load called for RV Ad (Attempt: 0)\ninstantiate \n", game.output);
        // In this log the show call and the shown notice come before the loaded message.
        Assert.Contains("> click Rice\n UHD Show called for RV Ad\n[MoPub] rewarded video rewarded-main shown\nRV is loaded, Showing.\n", game.output);
        Assert.Contains(" UHD RV Ad Shown\n UHD RV Ad Recieved Reward\n", game.output);
        Assert.Contains("> wait 0.1\n UHD RV Ad Loaded\n", game.output);
        Assert.Contains("RiceMode=1", game.prefs);
        Assert.Contains("> click Rice\n1   0\n", game.output);
    }

    [Fact]
    public void NotificationIsSentOnceADayWithTextsInTurn()
    {
        // A fresh start registers one notification with the first text, due the next day. A second
        // run with the saved prefs finds today's date registered and sends nothing.
        Game first = new Game("");
        Assert.Matches(@"\[notification\] Farming: Your fields are waiting for the tractor\. \(due " + DateTime.Now.AddDays(1).ToString("yyyy-MM-dd"), first.output);
        Assert.Contains(" UHD Local notification already registered for the current date.", new Game("", first.prefs).output);

        // otherDay is a day of month from 1 to 28 that never equals today: the 28th gives 1, the
        // 5th gives 6 and the 30th gives 3. A stored date other than today lets a notification go
        // out, and index 1 picks the second text and moves the index on to 2.
        int otherDay = DateTime.Now.Day % 28 + 1;
        Game next = new Game("", "UH_NOTIFICATION_REGISTERED_DATE=" + otherDay + "\nUH_NOTIFICATION_INDEX=1\n");
        Assert.Contains("[notification] Farming: The crops are ready to harvest.", next.output);
        Assert.Contains("UH_NOTIFICATION_INDEX=2", next.prefs);
    }

    [Fact]
    public void AnalyticsStartsASessionAndLogsAnEvent()
    {
        // The session start must be the very first log line. An event logged from the debug menu
        // reports the same key.
        string output = new Game("gui Analytics; gui Log Event", "", true).output;
        Assert.StartsWith("[Flurry] session started with key ANDROID-API-KEY\n", output);
        Assert.Contains("> gui Log Event\n[Flurry] event Log Event logged in session ANDROID-API-KEY\n", output);
    }

    [Fact]
    public void DebugMenuTabsEachDoTheirCall()
    {
        // The four show commands dump the Ads tab, then InApp with one button per product, then
        // Game Utilities, then Rewarded Video. Send Notification finds that the start of this same
        // run already registered today's notification.
        Game game = new Game("show; gui InApp; show; gui Purchase remove_ads(com.example.farming.removeads); gui Notifications; gui Send Notification; gui Game Utilities; show; gui Rate Us; gui More Apps; gui Ads; gui Rewarded Video; show", "", true);
        Assert.Contains("debug menu: [Ads] [InApp] [Analytics] [Notifications] [Game Utilities] [Banner] [Interstitial] [Rewarded Video] [Load] [Show] [Hide]", game.Shown(0));
        Assert.Contains("[Purchase remove_ads(com.example.farming.removeads)] [Purchase coins(com.example.farming.coins)]", game.Shown(1));
        Assert.Contains("Trying to purchase: remove_ads\n[IAP] purchase of remove_ads failed: the store answered unpaid", game.output);
        Assert.Contains("> gui Send Notification\n UHD Local notification already registered for the current date.", game.output);
        Assert.Contains("[Rate Us] [More Apps]", game.Shown(2));
        Assert.Contains("> gui Rate Us\n[browser] https://play.google.com/store/apps/details?id=com.example.farming&hl=en", game.output);
        Assert.Contains("> gui More Apps\n[browser] https://store.example/apps/developer?id=Example+Games", game.output);
        Assert.Contains("[Show Rewarded Video] Dummy Coins: 0", game.Shown(3));
        // Without the third argument the debug menu never appears.
        Assert.DoesNotContain("debug menu", new Game("show").Shown());
    }
}
