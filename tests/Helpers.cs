using System;
using System.IO;
using System.Linq;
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
        Probe.Woken.Clear();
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

    /// <summary>
    /// The last line a stand-in printed that starts with prefix, or null.
    /// </summary>
    protected string Last(string prefix) =>
        Log.Split('\n').Select(l => l.TrimEnd('\r')).LastOrDefault(l => l.StartsWith(prefix));

    /// <summary>
    /// An inactive root for a scene's objects; activating it wakes them all, as a scene load
    /// does once every field is set.
    /// </summary>
    protected static GameObject Scene() => Obj("Scene", null, false);

    /// <summary>
    /// The level frame every treatment scene holds: UiStuff on its canvas, with the fill bar, the
    /// menus, the lamp and the tools.
    /// </summary>
    protected static UiStuff Frame(GameObject scene)
    {
        GameObject canvas = Obj("Canvas", scene);
        canvas.AddComponent<Canvas>();
        UiStuff ui = canvas.AddComponent<UiStuff>();
        ui.quitMenu = Obj("QuitMenu", canvas, false);
        ui.backMenu = Obj("BackMenu", canvas, false);
        ui.popUpAnim = Obj("PopUpAnim", canvas, false);
        ui.slideBar = Obj("SlideBar", canvas, false);
        ui.fillBarFull = Add<Image>("FillBarFull", ui.slideBar);
        ui.fillBarFull.fillAmount = 0;
        ui.tools = Obj("Tools", scene, false);
        ui.deactivate = new GameObject[0];
        return ui;
    }

    protected static AudioSource SoundSource => SoundManager.instance.GetComponent<AudioSource>();
    protected static AudioSource MusicSource => MusicManager.instance.GetComponent<AudioSource>();
}
