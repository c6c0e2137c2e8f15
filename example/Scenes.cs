/*
 * The scenes, set up in code as the editor would have saved them: each scene's objects that its
 * scripts look up, with their inspector values (placeholder sprites, clips and texts named for
 * what they show), and the UI's events wired to the scripts' handlers.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Sdkbox;

public static partial class Scenes
{
    /// <summary>
    /// Main sets this from --debug, and Kit passes it to UHMobileNative when scene 0 is built.
    /// </summary>
    public static bool debug;

    /// <summary>
    /// Maps a build index to its builder; any other index only logs.
    /// </summary>
    public static void Setup(int scene)
    {
        if (scene == 0)
            MainMenuScene();
        else if (scene == 1)
            ModeSelectionScene();
        else if (scene == 2)
            LevelSelectionScene();
        else if (scene == 3)
            LoadingScene();
        else if (scene == 4)
            GameplayScene();
        else
            Debug.Log("scene " + scene + " is not in the build");
    }

    static void MainMenuScene()
    {
        // The kit is built first in the main menu scene, before the menu's own objects.
        Kit();

        // The storage object is passed to Engine.Prefab, and the result is what the menu holds as
        // data_storage.
        GameObject storage = Obj("DataStorage");
        storage.AddComponent<DataStorage>();

        GameObject handling = Obj("EventHandling");
        MainMenu menu = handling.AddComponent<MainMenu>();
        // Index 0 is the settings panel and index 1 the exit panel, and both start hidden. The
        // promotion icons are placed in the exit panel.
        menu.dialogues = new[] { Obj("SettingsPanel", null, false), Obj("ExitPanel", null, false) };
        menu.random_icons = Icons(handling, menu.dialogues[1]);
        menu.data_storage = Engine.Prefab(storage);
        menu.audio_source = Sounds(handling, "Music", "Sound");
        menu.button_clip = Clip("button");

        // Each lambda captures its own copy of the name, so each button sends its own label. All
        // of these are root objects.
        foreach (string name in new[] { "Play", "MoreApp", "Rate", "Setting", "Exit", "Game1", "Game2", "Game3" })
        {
            string argument = name;
            Btn(name, null, () => menu.ControlsHandling(argument));
        }
        // RemoveAds gets no click listener. Its UHIAPSimplifier carries "remove_ads", the same
        // string as the IAP product name given below.
        menu.remove_ad_btn = Btn("RemoveAds", null, null).gameObject;
        menu.remove_ad_btn.AddComponent<UHIAPSimplifier>().name = "remove_ads";

        GameObject settings = menu.dialogues[0];
        // The three control buttons send their position as text, "0" to "2", and the sprite arrays
        // below follow that order.
        menu.setting_btns = new[] { "Arrows", "SteeringWheel", "Tilt" }.Select((name, i) => Btn(name, settings, () => menu.ControlsHandling(i.ToString())).gameObject).ToArray();
        menu.setting_btn_unpressed = Sprites("arrows", "steering_wheel", "tilt");
        menu.setting_btn_pressed = Sprites("arrows_pressed", "steering_wheel_pressed", "tilt_pressed");
        menu.music_slider = Sld("MusicSlider", settings, menu.MusicVolume);
        menu.sound_slider = Sld("SoundSlider", settings, menu.Soundvolume);
        // Close sends "Cancel", the same string as the exit panel's Cancel button.
        Btn("Close", settings, () => menu.ControlsHandling("Cancel"));

        Btn("Quit", menu.dialogues[1], () => menu.ControlsHandling("Quit"));
        Btn("Cancel", menu.dialogues[1], () => menu.ControlsHandling("Cancel"));
    }

    // The ads, purchase, analytics, notification and utility kit that lives across scenes.
    static void Kit()
    {
        GameObject native = Obj("UHMobileNative");
        native.AddComponent<UHMobileNative>().debug = debug;

        // There is one banner unit, two interstitial units and one rewarded unit. Only the second
        // interstitial has a dummy ad, and it is the only one not loaded automatically.
        UHMopubManager mopub = Obj("MoPubManager", native).AddComponent<UHMopubManager>();
        mopub.bannerAdUnit = Unit(UHAdUnitType.banner, "banner-main", true, false);
        mopub.interstitialAdUnits = new UHAdUnits();
        mopub.interstitialAdUnits.adUnits.Add(Unit(UHAdUnitType.interstitial, "interstitial-menu", true, false));
        mopub.interstitialAdUnits.adUnits.Add(Unit(UHAdUnitType.interstitial, "interstitial-levels", false, true));
        mopub.rewardedVideoAdUnits = new UHAdUnits();
        mopub.rewardedVideoAdUnits.adUnits.Add(Unit(UHAdUnitType.rewardedVideo, "rewarded-main", true, false));

        IAP iap = Obj("IAP", native).AddComponent<IAP>();
        iap.androidProducts.Add(new ProductDescription { name = "remove_ads", id = "com.example.farming.removeads" });
        iap.androidProducts.Add(new ProductDescription { name = "coins", id = "com.example.farming.coins", consumable = true });

        UHAnalyticsManager analytics = Obj("Analytics", native).AddComponent<UHAnalyticsManager>();
        // These keys are private fields, so they are filled through Set.
        Set(analytics, "_androidApiKey", "ANDROID-API-KEY");
        Set(analytics, "_iosApiKey", "IOS-API-KEY");

        UHLocalNotifications notifications = Obj("Notifications", native).AddComponent<UHLocalNotifications>();
        notifications.notificaitonText = new[] { "Your fields are waiting for the tractor.", "The crops are ready to harvest.", "Come back and finish the farm work." };
        notifications.looped = true;
        notifications.days = 1;
        notifications.callAutomatically = true;
        notifications.autoBlock = true;
        notifications.gameTitle = "Farming";

        UHGameUtils utils = Obj("GameUtils", native).AddComponent<UHGameUtils>();
        utils.androidStoreURL = "https://store.example/apps/developer?id=Example+Games";

        RewardedVideoReward reward = Obj("RewardedVideoReward").AddComponent<RewardedVideoReward>();
        // A new event replaces whatever the field held, and then the reward is attached as its
        // only listener.
        mopub.OnRewardedVideoComplete = new UnityEvent();
        mopub.OnRewardedVideoComplete.AddListener(reward.Reward);

        GameObject canvas = Obj("GlobalCanvas");
        UHGlobalCanvasManager manager = canvas.AddComponent<UHGlobalCanvasManager>();
        GameObject panel = Obj("AdPanel", canvas);
        // The panel, its image button and its close button go into private fields. Both buttons
        // get no click listener here.
        Set(manager, "adPanel", panel);
        Set(manager, "adImage", Btn("AdImage", panel, null));
        Set(manager, "closeButton", Btn("CloseAd", panel, null));
        // Each of the two dummy units gets a numbered ad sprite, the shared close sprite and its
        // own click-through address.
        manager.dummyUnits = new DummyAdUnit[2];
        for (int i = 0; i < 2; i++)
        {
            manager.dummyUnits[i].adImage = Spr("dummy_ad_" + (i + 1));
            manager.dummyUnits[i].closeButtonImage = Spr("close");
            manager.dummyUnits[i].clickThroughURL = "https://store.example/apps/details?id=com.example.game" + (8 + i);
        }

        // The banner waits 1 second before showing and does not skip its first showing.
        UHAdsSimplifier banner = Obj("BannerAd").AddComponent<UHAdsSimplifier>();
        banner.type = UHAdType.Banner;
        banner.showDelay = 1f;
        banner.skipFirst = false;
    }

    static UHAdUnit Unit(UHAdUnitType type, string id, bool autoLoad, bool hasDummyAd)
    {
        UHAdUnit unit = new UHAdUnit();
        unit.type = type;
        unit.id = id;
        unit.autoLoad = autoLoad;
        unit.hasDummyAd = hasDummyAd;
        return unit;
    }

    static void ModeSelectionScene()
    {
        GameObject handling = Obj("EventHandling");
        ModeSelection mode = handling.AddComponent<ModeSelection>();
        // Music comes first and Sound second, in the order Sounds creates them.
        mode.audio_source = Sounds(handling, "Music", "Sound");
        mode.button_clip = Clip("button");
        foreach (string name in new[] { "Wheat", "Rice", "Back" })
        {
            string argument = name;
            Button button = Btn(name, null, () => mode.ControlsHandling(argument));
            // Only the Rice button gets a watch-video image as a child, kept in video_btn.
            if (name == "Rice")
                mode.video_btn = Img("RiceVideo", button.gameObject, "watch_video").gameObject;
        }
        mode.video_dialogue = Obj("VideoPanel", null, false);
        Txt("Message", mode.video_dialogue, "No video is available right now.");
        Btn("Ok", mode.video_dialogue, () => mode.ControlsHandling("Ok"));
    }

    /// <summary>
    /// Both lists have six entries indexed by level. The gameplay and level selection scenes index
    /// them by level number, so the level must stay below 6.
    /// </summary>
    static readonly string[] wheat_objectives =
    {
        "Attach the plough and plough the wheat field.",
        "Attach the planter and sow the wheat.",
        "Attach the sprayer and spray the wheat.",
        "Harvest the wheat and park the harvester.",
        "Load the wheat into the trolley and park it.",
        "Park the loaded wheat trolley."
    };

    static readonly string[] rice_objectives =
    {
        "Attach the plough and plough the rice field.",
        "Attach the planter and plant the rice.",
        "Attach the sprayer and spray the rice.",
        "Harvest the rice and park the harvester.",
        "Load the rice into the trolley and park it.",
        "Park the loaded rice trolley."
    };

    static void LevelSelectionScene()
    {
        GameObject handling = Obj("EventHandling");
        LevelSelection level = handling.AddComponent<LevelSelection>();
        level.audio_source = Sounds(handling, "Music", "Sound");
        level.button_clip = Clip("button");
        // A null sprite name leaves the image without a sprite until the mode sprite is set.
        level.mode_name = Img("ModeName", null, null);
        level.mode_sprites = Sprites("wheat_mode", "rice_mode");
        level.levels = new GameObject[6];
        level.level_unpressed = new Sprite[6];
        level.level_pressed = new Sprite[6];
        // The copy of i keeps each button's level fixed. i = 0, for example, makes Level1 calling
        // LevelSelect(0) with sprites level1 and level1_pressed, and a Lock image child.
        for (int i = 0; i < 6; i++)
        {
            int argument = i;
            level.levels[i] = Btn("Level" + (i + 1), null, () => level.LevelSelect(argument)).gameObject;
            Img("Lock", level.levels[i], "lock");
            level.level_unpressed[i] = Spr("level" + (i + 1));
            level.level_pressed[i] = Spr("level" + (i + 1) + "_pressed");
        }
        level.level_status = Sprites("video_unlock", "lock");
        level.info_lock = Img("InfoLock", null, "info_lock").gameObject;
        level.objective = Txt("Objective", null, string.Empty);
        level.wheat_objective = wheat_objectives;
        level.rice_objective = rice_objectives;
        foreach (string name in new[] { "Back", "Select" })
        {
            string argument = name;
            Btn(name, null, () => level.ControlsHandling(argument));
        }
        // Index 0 is the video panel and index 1 the locked panel, and both start hidden. Each one
        // gets its own Ok button sending "Ok".
        level.dialogues = new[] { Obj("VideoPanel", null, false), Obj("LockedPanel", null, false) };
        Txt("Message", level.dialogues[0], "No video is available right now.");
        Txt("Message", level.dialogues[1], "Finish the levels before this one first.");
        foreach (GameObject dialogue in level.dialogues)
            Btn("Ok", dialogue, () => level.ControlsHandling("Ok"));

        // The interstitial is set to index 1 and waits 1 second before showing.
        UHAdsSimplifier interstitial = Obj("InterstitialAd").AddComponent<UHAdsSimplifier>();
        interstitial.index = 1;
        interstitial.type = UHAdType.Interstitial;
        interstitial.showDelay = 1f;
    }

    static void LoadingScene()
    {
        GameObject loading = Obj("Loading");
        // The icons script and its three icon buttons both live on the Loading object.
        RandomIconsHandling icons = Icons(loading, loading);
        loading.AddComponent<LoadingScene>().random_icons = icons;
        Txt("Message", loading, "Loading...");
    }

    // Cross-promotion icons: three places that each open the link of the icon they show.
    static RandomIconsHandling Icons(GameObject owner, GameObject parent)
    {
        RandomIconsHandling icons = owner.AddComponent<RandomIconsHandling>();
        icons.maximum_icons = 5;
        icons.icons = Sprites("promo_game_1", "promo_game_2", "promo_game_3", "promo_game_4", "promo_game_5");
        icons.links = new string[5];
        for (int i = 0; i < 5; i++)
            icons.links[i] = "https://store.example/apps/details?id=com.example.promo" + (i + 1);
        icons.icon_positions = new Image[3];
        for (int i = 0; i < 3; i++)
        {
            string argument = "Game" + (i + 1);
            Button icon = Btn("Icon" + (i + 1), parent, () => icons.GameLinks(argument));
            icon.gameObject.AddComponent<Animation>();
            icons.icon_positions[i] = icon.GetComponent<Image>();
        }
        return icons;
    }

    /// <summary>
    /// The parent is set before the active flag, so an object made inactive under a parent is both
    /// hidden and in place.
    /// </summary>
    static GameObject Obj(string name, GameObject parent = null, bool active = true)
    {
        GameObject go = new GameObject(name);
        if (parent != null)
            go.transform.parent = parent.transform;
        go.SetActive(active);
        return go;
    }

    static Sprite Spr(string name)
    {
        // A null name gives a null sprite rather than a sprite with no name.
        return name == null ? null : new Sprite { name = name };
    }

    static Sprite[] Sprites(params string[] names)
    {
        return names.Select(Spr).ToArray();
    }

    static AudioClip Clip(string name)
    {
        return new AudioClip { name = name };
    }

    static Image Img(string name, GameObject parent, string sprite, bool active = true)
    {
        Image image = Obj(name, parent, active).AddComponent<Image>();
        image.sprite = Spr(sprite);
        return image;
    }

    static Button Btn(string name, GameObject parent, UnityAction click, bool active = true)
    {
        // The sprite is the lowercased button name, so "RemoveAds" shows "removeads". A null click
        // leaves the button without a listener.
        Button button = Img(name, parent, name.ToLowerInvariant(), active).gameObject.AddComponent<Button>();
        if (click != null)
            button.onClick.AddListener(click);
        return button;
    }

    static Text Txt(string name, GameObject parent, string text)
    {
        Text label = Obj(name, parent).AddComponent<Text>();
        label.text = text;
        return label;
    }

    static Slider Sld(string name, GameObject parent, UnityAction changed)
    {
        Slider slider = Obj(name, parent).AddComponent<Slider>();
        // The handler is attached at creation, so it hears every later value set on the slider,
        // including one from Program's slide command.
        slider.onValueChanged.AddListener(changed);
        return slider;
    }

    static AudioSource[] Sounds(GameObject parent, params string[] names)
    {
        // The array follows the order of the names, so callers index sources by that order.
        return names.Select(name => Obj(name, parent).AddComponent<AudioSource>()).ToArray();
    }

    // Fills a private [SerializeField] field, as the editor's serializer does.
    static void Set(object target, string field, object value)
    {
        // Only instance fields that are not public are searched. A misspelt name makes GetField
        // return null, and the call then throws NullReferenceException.
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
    }
}
