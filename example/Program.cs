/*
 * Builds the splash scene's managers with fixed ad IDs and generated clip sets, then drives the
 * Engine class: it steps frames until the splash's start button becomes active, clicks that button
 * through Engine.Click, runs one simulated second and prints the active scene's name. The
 * StartScene objects are built only by the sceneLoaded handler, so they appear when that scene
 * loads. Each Scenes helper creates an object, parents it, sets its active state and then adds
 * components.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The start: does the engine's part of starting the game. It builds the splash scene's objects as
/// Unity would load them, runs frames until the start button shows, clicks it, and runs on into
/// the start scene, which it builds when that scene loads.
/// </summary>
public static class Program
{
    public static void Main()
    {
        // Subscribed before the splash is built, so a StartScene load caused by any later frame or
        // by the click is caught; scenes with other names are ignored.
        SceneManager.sceneLoaded += (scene, mode) =>
        {
            if (scene.name == "StartScene") Scenes.Start();
        };
        SimpleHideSplash splash = Scenes.Splash();
        while (!splash.startButton.activeSelf) Engine.Step();
        // Engine.Click invokes onClick only for an active, interactable button whose Image takes
        // raycasts, and returns false otherwise; that result is not checked here.
        Engine.Click(splash.startButton.GetComponent<Button>());
        // Engine.Run rounds seconds / FrameTime, so one second at 1/60 s per frame is 60 frames.
        Engine.Run(1f);
        Console.WriteLine("active scene: " + SceneManager.GetActiveScene().name);
    }
}

/// <summary>The objects that the scenes hold, joined as the scenes join them.</summary>
public static class Scenes
{
    /// <summary>
    /// Parents the object before setting its active state, so a child made with active false starts
    /// inactive under an active parent; a null parent leaves the object at the root.
    /// </summary>
    static GameObject Obj(string name, GameObject parent = null, bool active = true)
    {
        var go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent.transform);
        go.SetActive(active);
        return go;
    }

    static AudioClip[] Clips(string prefix, int count)
    {
        var clips = new AudioClip[count];
        // Each clip is 4410 samples at 44100 Hz, so 0.1 s long, and is named prefix plus index:
        // sound0 to sound20 for the 21 sound clips.
        for (int i = 0; i < count; i++) clips[i] = AudioClip.Create(prefix + i, 4410, 1, 44100, false);
        return clips;
    }

    static Sprite Sprite(string name)
    {
        // Built from a null texture and an empty rect; only the name set below tells the four
        // button sprites apart.
        Sprite sprite = UnityEngine.Sprite.Create(null, new Rect(), new Vector2());
        sprite.name = name;
        return sprite;
    }

    /// <summary>SplashScene: the persistent managers, the reminder and the splash itself.</summary>
    public static SimpleHideSplash Splash()
    {
        var ads = Obj("AdvertisementManager").AddComponent<AdvertisementManager>();
        ads.AdMobAppID = "admob-app";
        ads.AdMobBannerID = "admob-banner";
        ads.AdMobInterstitialID_1 = "admob-interstitial-1";
        ads.AdMobInterstitialID_2 = "admob-interstitial-2";
        ads.AdMobInterstitialID_3 = "admob-interstitial-3";
        ads.FacebookInterstitialID_1 = "fb-interstitial-1";
        ads.FacebookInterstitialID_2 = "fb-interstitial-2";
        ads.FacebookInterstitialID_3 = "fb-interstitial-3";
        ads.heyzapPublisherID = "heyzap-publisher";
        ads.imageFade = Obj("Fade", ads.gameObject).AddComponent<Image>();
        ads.textLoading = Obj("Loading", ads.gameObject).AddComponent<Text>();

        GameObject sound = Obj("SoundManager");
        sound.AddComponent<AudioSource>();
        sound.AddComponent<SoundManager>().Clips = Clips("sound", 21);
        GameObject music = Obj("MusicManager");
        music.AddComponent<AudioSource>().loop = true;
        music.AddComponent<MusicManager>().Clips = Clips("theme", 1);

        var notification = Obj("LocalNotification").AddComponent<LocalNotification>();
        notification.gameName = "Tooth Clinic";
        notification.descriptionText = "Your patients are waiting.";

        var splash = Obj("Splash").AddComponent<SimpleHideSplash>();
        splash.overlay = Obj("Overlay", splash.gameObject).AddComponent<Image>();
        splash.loading = Obj("Loading", splash.gameObject, false);
        splash.startButton = Obj("StartButton", splash.gameObject, false);
        splash.startButton.AddComponent<Image>();
        splash.startButton.AddComponent<Button>().onClick.AddListener(splash.OnStartButtonClicked);
        return splash;
    }

    /// <summary>StartScene: the start menu with its panels and buttons, and RateMe.</summary>
    public static UiStart Start()
    {
        var ui = Obj("Canvas").AddComponent<UiStart>();
        ui.Exit = Obj("Exit", ui.gameObject, false);
        ui.Info = Obj("Info", ui.gameObject, false);
        ui.Licenses = Obj("Licenses", ui.gameObject, false);
        ui.HowToPlay = Obj("HowToPlay", ui.gameObject, false);
        ui.MyMenu = Obj("MyMenu", ui.gameObject, false);
        // These buttons sit under MyMenu, which starts inactive, so Engine.Click refuses them
        // until MyMenu is activated.
        ui.SoundButton = Button("SoundButton", ui.MyMenu, ui.OnSoundPress);
        ui.MusicButton = Button("MusicButton", ui.MyMenu, ui.OnMusicPress);
        ui.SoundButtonOn = Sprite("sound_on");
        ui.SoundButtonOff = Sprite("sound_off");
        ui.MusicButtonOn = Sprite("music_on");
        ui.MusicButtonOff = Sprite("music_off");
        // No listener is passed, so the helper skips AddListener and the cross-promotion button
        // starts with an empty onClick.
        ui.CrossBtn = Button("CrossPromo", ui.gameObject, null).GetComponent<Button>();
        Obj("RateMe").AddComponent<RateMe>();
        return ui;
    }

    static GameObject Button(string name, GameObject parent, UnityEngine.Events.UnityAction onClick)
    {
        GameObject go = Obj(name, parent);
        go.AddComponent<Image>();
        go.AddComponent<ButtonAlpha>();
        Button button = go.AddComponent<Button>();
        if (onClick != null) button.onClick.AddListener(onClick);
        return go;
    }
}
