using System;
using System.IO;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts an empty world and reads what the stand-ins printed; a script's exception,
/// logged by the engine, fails the test.
/// </summary>
public abstract class EngineTest : IDisposable
{
    readonly StringWriter output = new StringWriter();
    readonly TextWriter console = Console.Out;

    protected EngineTest()
    {
        Engine.Reset();
        GoogleMobileAds.Api.MobileAds.Fill = false;
        AudienceNetwork.InterstitialAd.Fill = false;
        Heyzap.HeyzapAds.Fill = false;
        Console.SetOut(output);
    }

    protected string Log => output.ToString();

    public void Dispose()
    {
        Console.SetOut(console);
        Assert.DoesNotContain("Exception:", Log);
    }

    protected static GameObject Obj(string name, GameObject parent = null, bool active = true)
    {
        var go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent.transform);
        go.SetActive(active);
        return go;
    }

    protected static T Add<T>(string name, GameObject parent = null) where T : Component =>
        Obj(name, parent).AddComponent<T>();

    protected static Sprite Spr(string name)
    {
        Sprite s = Sprite.Create(null, new Rect(), new Vector2());
        s.name = name;
        return s;
    }

    protected static AudioClip Clip(string name) => AudioClip.Create(name, 4410, 1, 44100, false);

    protected static AudioClip[] Clips(int count)
    {
        var clips = new AudioClip[count];
        for (int i = 0; i < count; i++) clips[i] = Clip("clip" + i);
        return clips;
    }

    protected static Button Btn(string name, UnityAction action, GameObject parent = null)
    {
        GameObject go = Obj(name, parent);
        go.AddComponent<Image>();
        Button b = go.AddComponent<Button>();
        b.onClick.AddListener(action);
        return b;
    }

    /// <summary>The persistent managers as the splash scene holds them, started.</summary>
    protected static AdvertisementManager Managers()
    {
        var ads = Add<AdvertisementManager>("AdvertisementManager");
        ads.imageFade = Add<Image>("Fade", ads.gameObject);
        ads.textLoading = Add<Text>("Loading", ads.gameObject);
        ads.AdMobInterstitialID_1 = "admob-1";
        ads.AdMobInterstitialID_2 = "admob-2";
        ads.AdMobInterstitialID_3 = "admob-3";
        ads.FacebookInterstitialID_1 = "fb-1";
        ads.FacebookInterstitialID_2 = "fb-2";
        ads.FacebookInterstitialID_3 = "fb-3";
        ads.AdMobBannerID = "banner";
        var sound = Add<AudioSource>("SoundManager").gameObject.AddComponent<SoundManager>();
        sound.Clips = Clips(21);
        var music = Add<AudioSource>("MusicManager").gameObject.AddComponent<MusicManager>();
        music.Clips = Clips(2);
        Engine.Step();
        return ads;
    }

    protected static AudioSource SoundSource => SoundManager.instance.GetComponent<AudioSource>();
    protected static AudioSource MusicSource => MusicManager.instance.GetComponent<AudioSource>();
}
