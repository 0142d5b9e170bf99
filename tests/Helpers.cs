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
        Assert.False(Log.Contains("Exception:"), Log);
    }

    protected static GameObject Obj(string name, GameObject parent = null, bool active = true)
    {
        var go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent.transform);
        go.transform.localPosition = Vector3.zero;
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
    protected static GameObject Scene()
    {
        GameObject scene = Obj("Scene", null, false);
        GameObject camera = Obj("Main Camera", scene);
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        return scene;
    }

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
        return ui;
    }

    /// <summary>
    /// The three patients: sprite, voice and children, the third (index 2) shown while crying.
    /// </summary>
    protected static GameObject[] Patients(GameObject scene)
    {
        var patients = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            GameObject p = patients[i] = Obj("Patient" + (i + 1), scene);
            p.AddComponent<SpriteRenderer>().sprite = Spr("open" + (i + 1));
            p.AddComponent<AudioSource>();
            p.AddComponent<PlayAnimationSound>().Sounds = Clips(6);
            Obj("Blink", p, false);
            Obj("Smile", p, false);
            Obj("Cry", p, false);
        }
        return patients;
    }

    /// <summary>Calm and upset sprites, two a patient.</summary>
    protected static Sprite[] PatientSprites() =>
        new[] { Spr("calm1"), Spr("upset1"), Spr("calm2"), Spr("upset2"), Spr("calm3"), Spr("upset3") };

    /// <summary>A draggable tool at a point, as the tool bar holds it.</summary>
    protected static GameObject Tool(string name, GameObject parent, Vector3 at)
    {
        GameObject tool = Obj(name, parent);
        tool.transform.position = at;
        tool.AddComponent<SpriteRenderer>();
        tool.AddComponent<BoxCollider2D>().isTrigger = true;
        tool.AddComponent<MoveTool>();
        tool.AddComponent<BlinkAnimation>().enabled = false;
        return tool;
    }

    /// <summary>A tool's working end: a trigger circle on a child.</summary>
    protected static GameObject Head(string name, GameObject tool)
    {
        GameObject head = Obj(name, tool);
        head.AddComponent<CircleCollider2D>().isTrigger = true;
        return head;
    }

    /// <summary>The next tool, waiting with its collider and blink off.</summary>
    protected static GameObject NextTool(GameObject parent)
    {
        GameObject tool = Obj("NextTool", parent);
        tool.transform.position = new Vector3(-5, -5);
        tool.AddComponent<SpriteRenderer>();
        tool.AddComponent<BoxCollider2D>().enabled = false;
        tool.AddComponent<BlinkAnimation>().enabled = false;
        return tool;
    }

    /// <summary>An object with a sprite and a trigger collider at a point.</summary>
    protected static GameObject Target<T>(string name, GameObject parent, Vector3 at, string tag = "Untagged") where T : Collider2D
    {
        GameObject target = Obj(name, parent);
        target.tag = tag;
        target.transform.position = at;
        target.AddComponent<SpriteRenderer>();
        target.AddComponent<T>().isTrigger = true;
        return target;
    }

    /// <summary>A level scene entered with the managers, its frame built, its root not yet active.</summary>
    protected static GameObject Level(string sceneName)
    {
        Managers();
        Enter(sceneName);
        GameObject scene = Scene();
        Frame(scene);
        return scene;
    }

    protected static void Begin(GameObject scene)
    {
        scene.SetActive(true);
        Engine.Step();
    }

    /// <summary>Presses at from, moves the finger to finger and holds it there.</summary>
    protected static void Drag(Vector3 from, Vector3 finger, float seconds)
    {
        Engine.MouseDown(from);
        Engine.MouseDrag(finger);
        Engine.Run(seconds);
    }

    protected static void Release()
    {
        Engine.MouseUp();
        Engine.Step();
    }

    protected static Button NextButton(GameObject scene)
    {
        Button next = Btn("Next", () => { }, scene);
        next.interactable = false;
        return next;
    }

    protected static Sprite[] Smiles() => new[] { Spr("smile1"), Spr("smile2"), Spr("smile3") };

    protected static float Alpha(GameObject go) => go.GetComponent<SpriteRenderer>().color.a;

    protected static bool Greyed(GameObject go) => Alpha(go) == 0.5f;

    protected static bool Enabled<T>(GameObject go) where T : Behaviour => go.GetComponent<T>().enabled;

    protected static AudioSource SoundSource => SoundManager.instance.GetComponent<AudioSource>();
    protected static AudioSource MusicSource => MusicManager.instance.GetComponent<AudioSource>();
}
