using System;
using System.IO;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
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

    /// <summary>The splash scene as the start builds it, started: the persistent managers.</summary>
    protected static SimpleHideSplash Managers()
    {
        SimpleHideSplash splash = Scenes.Splash();
        Engine.Step();
        return splash;
    }

    /// <summary>Loads the scene, as the game would, and runs its first frame.</summary>
    protected static void Enter(string scene)
    {
        SceneManager.LoadScene(scene);
        Engine.Step();
    }

    protected static AudioSource SoundSource => SoundManager.instance.GetComponent<AudioSource>();
    protected static AudioSource MusicSource => MusicManager.instance.GetComponent<AudioSource>();
}
