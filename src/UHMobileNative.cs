/*
 * Gives the game one entry point that forwards ad, purchase, analytics, notification and utility
 * calls to components found on the same object. Awake keeps the first instance as the static
 * singleton and destroys later copies. Start then looks up each component once, logs a warning and
 * leaves the field null for any that is missing, and marks the object to survive scene loads. When
 * debug is set, OnGUI draws a test menu whose bottom bar offers a tab only for each component
 * found, and each tab calls the same public wrappers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Sdkbox;
using Analytics;

/// <summary>
/// 
/// UHMobileNative class.
/// This is the loadBalancing class to trigger any behaviour for the UHD Mobile plugin.
/// Simply call any functions in this class to trigger behaviours related to:
/// ~ Ads
/// ~ InApp
/// ~ Analytics
/// ~ LocalNotifications 
///
/// For any help, please do refer to the Assets/Dravevia/UHMobileNative/Readme.PDF file.
/// </summary>
public class UHMobileNative : MonoBehaviour
{

    //General Data.
    private UHMopubManager      mopubManager;
    private IAP                inAppManager;
    private UHAnalyticsManager analyticsManager;
    private UHLocalNotifications notificationManager;
    private UHGameUtils           gameUtilsManager;


    //Singleton
    public static UHMobileNative instance;


    //Debug
    [Header("[Debug]")]
    [Range(24,82)]
    public int fontSize = 24;
    public bool debug;
    GUIStyle buttonStyle = new GUIStyle();
    /// <summary>
    /// Chooses the debug sub menu: 0 ads, 1 in-app, 2 analytics, 3 notifications, 4 utilities. Any
    /// other value is reset to 0 in OnGUI.
    /// </summary>
    int menuIndex = 0;
    /// <summary>
    /// Active tab inside the ads menu: 0 banner, 1 interstitial, 2 rewarded video.
    /// </summary>
    int selectedTab = 0;
    Vector2 adMenuScrollPosition = Vector2.zero;
    int dummyCoins = 0;

    void Awake()
    {
        //Check singleton
        if (instance == null)
            instance = this;
        else
        {
            // Destroy removes the duplicate's whole GameObject, and instance keeps pointing at the
            // first one.
            Debug.Log(" UHD Found a duplicate instance of UHMobileNative script. Deleting [" + gameObject.name + "] to resolve conflice.");

            //Delete recently instatiated
            Destroy(gameObject);
        }
    }
    // Use this for initialization
    void Start() 
    {
        //Get dependency requirements.
        mopubManager = gameObject.GetComponentInChildren<UHMopubManager>();
        // GetComponentInChildren searches this GameObject and then its active children. A missing
        // component only logs a warning, so callers must avoid the matching wrappers below, since
        // none of them checks for null.
        if ( mopubManager == null)
            Debug.LogWarning("UHMopubMangager not found. UHMobileNative will not be able to handle any ad related calls.");

        inAppManager = gameObject.GetComponentInChildren<IAP>();
        if (inAppManager == null)
            Debug.LogWarning("Sdkbox.IAP not found. UHMobileNative will not be able to handle any in-app related calls.");

        analyticsManager = gameObject.GetComponentInChildren<UHAnalyticsManager>();
        if (analyticsManager == null)
            Debug.LogWarning("UHAnalyticsManager not found. UHMobileNative will not be able to handle any analytics related calls.");

        notificationManager = gameObject.GetComponentInChildren<UHLocalNotifications>();
        if (notificationManager == null)
            Debug.LogWarning("LocalNotification not found. UHMobileNative will not be able to handle any notification related calls.");

        gameUtilsManager = gameObject.GetComponentInChildren<UHGameUtils>();
        if (gameUtilsManager == null)
            Debug.LogWarning("UHGameUtils not found. UHMobileNative will not be able to handle any game-utility related calls.");

        //Prevent destruction.
        DontDestroyOnLoad(gameObject);
    }

    #region AD_UTILITIES

    public void loadBanner()
    {
        mopubManager.loadBannerAd();
    }

    public void showBanner()
    {
        mopubManager.showBannerAd();
    }

    public void hideBanner()
    {
        mopubManager.hideBannerAd();
    }

    /// <summary>
    /// index is a position in the manager's interstitial list; the debug menu passes positions in
    /// interstitialAdUnits.adUnits.
    /// </summary>
    public void loadInterstitial(int index)
    {
        mopubManager.loadInterstitialAtIndex(index);
    }

    public void showInterstitial(int index)
    {
        mopubManager.showInterstitialAtIndex(index);
    }

    /// <summary>
    /// Read from mopubManager on every access rather than cached here.
    /// </summary>
    public bool isRewardedVideoLoaded
    {
        get
        {
            return mopubManager.rewardedVideoLoaded;
        }
    }

    public void loadRewardedVideo()
    {
        mopubManager.loadRewardedVideo();
    }

    public void showRewardedVideo()
    {
        mopubManager.showRewardedVideo();
    }
    #endregion

    #region InApp_Functions

    public void purchaseInApp(string name)
    {
        // Purchases by product name; the debug in-app menu passes ProductDescription.name, not its
        // id.
        inAppManager.purchase(name);
    }

    /// <summary>
    /// Forwards both reading and writing to mopubManager.adsRemoved, so this class keeps no copy of
    /// the flag.
    /// </summary>
    public bool removedAds
    {
        get
        {
            return mopubManager.adsRemoved;
        }
        set
        {
            mopubManager.adsRemoved = value;
        }
    }

    public void restorePurchases()
    {
        inAppManager.restore();
    }

    #endregion

    #region Analytics
    public void logAnalyticsEvent()
    {
        analyticsManager.logEvent();
    }
    #endregion

    #region Notifications

    public void sendLocalNotification()
    {
        notificationManager.sendNotification();
    }

    #endregion

    #region Utils

    public void openRateUsPage()
    {
        gameUtilsManager.rateUsLink();
    }

    public void openMoreAppsPage()
    {
        gameUtilsManager.moreAppsLink();
    }
    #endregion

    #region Debug_Code

    void OnGUI()
    {
        //Use this to help test integration.
        if (!debug) return;

        // The font size and alignment are set on whatever buttonStyle holds, and the next line
        // then replaces it with the skin's Button style. On the first call they land on a style
        // that is thrown away. From the second call on they change the skin's shared Button style,
        // which the main menu buttons then use.
        buttonStyle.fontSize = fontSize;
        buttonStyle.alignment = TextAnchor.MiddleCenter;
        buttonStyle = GUI.skin.GetStyle("Button");

        //Always draw Main menu.
        drawMainMenu();

        //Draw sub menus.
        switch (menuIndex)
        {
            // Only the ads menu checks its component here. Cases 1 to 4 are reached only through
            // main menu buttons that drawMainMenu draws just for components that were found.
            case 0:
                //Ad system
                if (mopubManager != null)
                    drawAdsMenu();
                break;

            case 1:
                //Inn App System
                drawInappMenu();
                break;

            case 2:
                //Analytics
                drawAnalyticsMenu();
                break;

            case 3:
                //Notification
                drawNotificationMenu();
                break;

            case 4:
                //Utilities
                drawUtilsMenu();
                break;

            default:
                // menuIndex is only set to 0 to 4 in this class, so an out-of-range value falls
                // back to the ads menu.
                menuIndex = 0;
                break;
        }
    }

    void drawAdsMenu()
    {
        // The integer division runs before the float conversion. On a 1080-pixel-wide screen each
        // tab is 350 wide, placed at x 5, 360 and 715.
        float buttonWidth = Screen.width / 3 - 10;
        float buttonHeight = 100f;
        float currentHeight = 200f;

        //Tabs
        if (GUI.Button(new Rect((buttonWidth * 0f) + 5, currentHeight, buttonWidth, buttonHeight), "Banner"))
        {
            selectedTab = 0;
        }

        if (GUI.Button(new Rect((buttonWidth * 1f) + 10, currentHeight, buttonWidth, buttonHeight), "Interstitial"))
        {
            selectedTab = 1;
        }

        if (GUI.Button(new Rect((buttonWidth * 2f) + 15, currentHeight, buttonWidth, buttonHeight), "Rewarded Video"))
        {
            selectedTab = 2;
        }

        //Content Size
        int sizeInterstitalUnits = 0;
        // Only the interstitial tab sizes its scroll content, so the content height stays 0 for
        // the other tabs.
        if (selectedTab == 1)
        {
            // Each interstitial row gets 120 pixels of scroll content (buttonHeight + 20), though
            // rows below advance by 110; 3 units give 360. The view starts at y 340 and ends 100
            // pixels above the bottom edge, where the main menu bar sits.
            sizeInterstitalUnits = mopubManager.interstitialAdUnits.adUnits.Count;
        }


        //Draw Scroll field
        adMenuScrollPosition = GUI.BeginScrollView(new Rect(0, 220 + buttonHeight + 20, Screen.width, Screen.height - (220 + buttonHeight + 120)),
                                 adMenuScrollPosition,
                                 new Rect(0, 0, Screen.width - 20, (buttonHeight + 20) * sizeInterstitalUnits));

        //Contents
        currentHeight = 0;

        if (selectedTab == 0)
        {
            //Banner Content
            if (GUI.Button(new Rect(5, currentHeight, (Screen.width / 3 - 10), buttonHeight), "Load"))
            {
                loadBanner();
            }

            if (GUI.Button(new Rect(Screen.width / 3, currentHeight, (Screen.width / 3 - 10), buttonHeight), "Show"))
            {
                showBanner();
            }

            if (GUI.Button(new Rect((Screen.width / 3 ) * 2, currentHeight, (Screen.width / 3 - 10), buttonHeight), "Hide")) 
            {
                hideBanner();
            }

        }
        else if (selectedTab == 1)
        {
            //Interstitial Content
            for (int i = 0; i < mopubManager.interstitialAdUnits.adUnits.Count;i++)
            {
                // The label shows the unit's android name, and i goes to loadInterstitial as the
                // list position.
                if (GUI.Button(new Rect(5, currentHeight, (Screen.width/4) * 3 - 10, buttonHeight), "Load [" + mopubManager.interstitialAdUnits.adUnits[i].id + "]"))
                {
                    loadInterstitial(i);
                }

                if (GUI.Button(new Rect((Screen.width/4) * 3 , currentHeight, (Screen.width / 4 - 10), buttonHeight), "Show"))
                {
                    showInterstitial(i);
                }
               
                //Update height position
                currentHeight += buttonHeight + 10;
            }
        }
        else if (selectedTab == 2)
        {
            //RV Content

            //Show function
            if (GUI.Button(new Rect(5, currentHeight, (Screen.width - 20), buttonHeight), "Show Rewarded Video"))
            {
                showRewardedVideo();
            }

            //Dummy return values
            GUI.color = Color.red;
            // GUI.color and the label font size are changed without being restored, so GUI drawn
            // after them in this pass is red and labels keep the 52 size.
            GUI.skin.label.fontSize = 52;
            GUI.Label(new Rect(5, currentHeight + buttonHeight + 10, (Screen.width - 20), buttonHeight), " Dummy Coins: " + dummyCoins);
        }

        //End scrolling menu
        GUI.EndScrollView();

    }

    void drawInappMenu()
    {
        // Lists androidProducts only. Rows are 100 tall with a 20-pixel gap, so they start at y
        // 200, 320, 440 and so on.
        List<ProductDescription>     iapList       = inAppManager.androidProducts;

        int buttonHeight = 100;
        int buttonWidth = Screen.width - 20;
        int X           = 10;
        int Y           = 200;

        foreach (ProductDescription p in iapList)
        {
            if (GUI.Button(new Rect(X, Y, buttonWidth, buttonHeight), "Purchase " + p.name + "(" + p.id + ")"))
            {
                Debug.Log("Trying to purchase: " + p.name);
                purchaseInApp(p.name);
            }

            //Update Y
            Y += buttonHeight + 20;
        }
    }

    void drawNotificationMenu()
    {
        if (GUI.Button(new Rect(10, 200, Screen.width - 20, 100), "Send Notification"))
        {
            sendLocalNotification();
        }
    }

    void drawAnalyticsMenu()
    {
        if (GUI.Button(new Rect(10, 200, Screen.width - 20, 100), "Log Event"))
        {
            logAnalyticsEvent();
        }
    }

    void drawUtilsMenu()
    {
        float X = 10;
        // Both buttons span the screen width minus a 10-pixel margin on each side.
        float width = Screen.width - X * 2;
        float height = 100;

        if (GUI.Button(new Rect(X, 200, width, height), "Rate Us"))
        {
            openRateUsPage();
        }

        if (GUI.Button(new Rect(X, 200 + height + 20, width, height), "More Apps"))
        {
            openMoreAppsPage();
        }
    }

    void drawMainMenu()
    {
        // Counts the components Start found, so the bottom bar splits the screen width among those
        // tabs only.
        int maxSpace = 5;
        maxSpace -= mopubManager == null ? 1 : 0;
        maxSpace -= inAppManager == null ? 1 : 0;
        maxSpace -= analyticsManager == null ? 1 : 0;
        maxSpace -= notificationManager == null ? 1 : 0;
        maxSpace -= gameUtilsManager == null ? 1 : 0;

        // Mathf.Max keeps the divisor at least 1 when nothing was found. The division is integer,
        // so 1080 pixels over 4 tabs gives 270 each and 1000 over 3 gives 333.
        float buttonWidth = Screen.width / Mathf.Max(maxSpace, 1);
        float buttonHeight = 100;
        // Starting one width to the left means each drawn tab adds buttonWidth first. The first
        // found component's tab sits at x 0 and the rest follow with no gaps, for example 0, 270,
        // 540 and 810 for four tabs, along the bottom edge.
        float X = -buttonWidth;
        float Y = Screen.height - buttonHeight;

        if (mopubManager != null)
        {
            X += buttonWidth;
            if (GUI.Button(new Rect(X, Y, buttonWidth, buttonHeight), " Ads ", buttonStyle))
            {
                menuIndex = 0;
            }
        }

        if (inAppManager != null)
        {
            X += buttonWidth;
            if (GUI.Button(new Rect(X, Y, buttonWidth, buttonHeight), " InApp ", buttonStyle))
            {
                menuIndex = 1;
            }
        }

        if (analyticsManager != null)
        {
            X += buttonWidth;
            if (GUI.Button(new Rect(X, Y, buttonWidth, buttonHeight), " Analytics ", buttonStyle))
            {
                menuIndex = 2;
            }
        }

        if (notificationManager != null)
        {
            X += buttonWidth;
            if (GUI.Button(new Rect(X, Y, buttonWidth, buttonHeight), " Notifications ", buttonStyle))
            {
                menuIndex = 3;
            }
        }

        if (gameUtilsManager != null)
        {
            X += buttonWidth;
            if (GUI.Button(new Rect(X, Y, buttonWidth, buttonHeight), " Game Utilities ", buttonStyle))
            {
                menuIndex = 4;
            }
        }
    }
    #endregion
}
