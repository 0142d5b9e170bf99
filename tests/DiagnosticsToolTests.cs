/*
 * Exercises the diagnostics-stage tools with the same pattern: scenes and targets are built by
 * hand, the pointer is driven by Drag, Engine.MouseDrag and Release, and Engine.Run advances time.
 * The first tests cover shared dragging behaviour: following lag, the sprite swap, the return to
 * the start, per-tool rotation and reach, and silence when held still. The rest cover each
 * diagnostic step: X-ray, mirror, candy picker, sucker, final spray and bad breath. Most drags aim
 * 0.5 below a target, matching the mirror's held offset worked out in
 * DraggingAToolAndSlidingItBack. A finished tool is greyed, loses its collider and enables the
 * next tool, and it often resets or hides the UiStuff fill bar.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class DiagnosticsToolTests : EngineTest
{
    /// <summary>
    /// Origin where each tool rests and where it returns after release.
    /// </summary>
    static readonly Vector3 Start = Vector3.zero;

    [Fact]
    public void DraggingAToolAndSlidingItBack()
    {
        GameObject scene = Level("DiagnosticsScene");
        GameObject mirror = Tool("Mirror", scene, Start);
        // Blinking is turned on first so that the test can see dragging switch it off.
        mirror.GetComponent<BlinkAnimation>().enabled = true;
        SpriteChanger changer = mirror.AddComponent<SpriteChanger>();
        changer.defaultSpr = Spr("up");
        changer.changeSpr = Spr("down");
        Begin(scene);

        // The pointer moves to (4, 0) and the mirror heads for (4, 0.5), closing 80% of the gap
        // per step. After one step it is at 0.8 × 4 = 3.2 and 0.8 × 0.5 = 0.4; after the next, at
        // 3.2 + 0.8 × 0.8 = 3.84 and 0.4 + 0.8 × 0.1 = 0.48.
        Engine.MouseDown(Start);
        Engine.MouseDrag(new Vector3(4, 0));
        Engine.Step();
        Assert.False(Enabled<BlinkAnimation>(mirror));
        Assert.Equal("down", mirror.GetComponent<SpriteRenderer>().sprite.name);
        Assert.Equal(new Vector3(3.2f, 0.4f), mirror.transform.position);
        Engine.Step();
        Assert.Equal(new Vector3(3.84f, 0.48f), mirror.transform.position);
        // Release restores the default sprite at once, and within 3 s the mirror slides back to
        // within 0.01 of Start.
        Release();
        Assert.Equal("up", mirror.GetComponent<SpriteRenderer>().sprite.name);
        Engine.Run(3f);
        Assert.True(Vector3.Distance(Start, mirror.transform.position) < 0.01f);
    }

    [Fact]
    public void ToothbrushTurnsAndSprayReachesFurtherWhileHeld()
    {
        GameObject scene = Level("CleaningScene");
        GameObject brush = Tool("ToothBrush", scene, Start);
        GameObject spray = Tool("Spray", scene, new Vector3(0, -5));
        Begin(scene);

        // The brush follows the pointer without the mirror's 0.5 lift. It turns 90 degrees about z
        // while held and returns to identity on release.
        Drag(Start, new Vector3(2, 0), 0.5f);
        Assert.Equal(Quaternion.Euler(0, 0, 90), brush.transform.rotation);
        Assert.Equal(new Vector3(2, 0), brush.transform.position);
        Release();
        Assert.Equal(Quaternion.identity, brush.transform.rotation);

        BoxCollider2D box = spray.GetComponent<BoxCollider2D>();
        // While the spray is held, its box grows to (1.04, 0.8) and shifts up by 2, so a spray
        // held below a target can reach it. Release restores a size of (1, 1) and a zero offset.
        Drag(spray.transform.position, new Vector3(2, -5), 0.1f);
        Assert.Equal(new Vector2(1.04f, 0.8f), box.size);
        Assert.Equal(new Vector2(0, 2), box.offset);
        Release();
        Assert.Equal(new Vector2(1, 1), box.size);
        Assert.Equal(new Vector2(0, 0), box.offset);
    }

    [Fact]
    public void HeldStillTheToolFallsSilent()
    {
        PlayerPrefs.SetInt("Sound", 1);
        GameObject scene = Level("CleaningScene");
        GameObject tool = Obj("Drill", scene);
        tool.AddComponent<BoxCollider2D>();
        // MoveTool1 gets an Effect child, and looping clip 5 is started directly so the test can
        // see it stop.
        MoveTool1 move = tool.AddComponent<MoveTool1>();
        move.Effect = Obj("Effect", tool);
        Begin(scene);
        SoundManager.instance.PlayLoopingSound(5);

        Drag(Start, new Vector3(2, 0), 0.5f);
        Assert.True(move.Effect.activeSelf);
        Assert.True(SoundSource.isPlaying);
        // A second of holding still after the drag hides the effect and stops the looping sound.
        Engine.Run(1f);
        Assert.False(move.Effect.activeSelf);
        Assert.False(SoundSource.isPlaying);
    }

    [Fact]
    public void XRayEachToothThenTapTheImages()
    {
        GameObject scene = Level("DiagnosticsScene");
        GameObject tools = Obj("Tools", scene);
        XRayTool xray = Tool("XRayTool", tools, Start).AddComponent<XRayTool>();
        GameObject next = NextTool(scene);
        GameObject teeth = Obj("XRayTeeth", scene);
        var images = new GameObject[2];
        for (int i = 0; i < 2; i++)
        {
            // Two tooth images tagged XRay sit at x = 3 and 6. Each has a hidden renderer, a Hint
            // child, a disabled blink and an XRayTouch that enables next.
            images[i] = Target<BoxCollider2D>("Tooth" + i, teeth, new Vector3(3 + 3 * i, 0), "XRay");
            images[i].GetComponent<SpriteRenderer>().enabled = false;
            Obj("Hint", images[i]);
            images[i].AddComponent<BlinkAnimation>().enabled = false;
            images[i].AddComponent<XRayTouch>().toActivate = next;
        }
        xray.XRay = images;
        // SceneStartUp is added and the XRay pref set to 1 before Begin. The pref is still 1 after
        // the first tooth and is deleted after the last one.
        Add<SceneStartUp>("StartUp", scene);
        PlayerPrefs.SetInt("XRay", 1);
        Begin(scene);

        Drag(Start, new Vector3(3, -0.5f), 0.3f);
        Release();
        Assert.True(images[0].GetComponent<SpriteRenderer>().enabled);
        Assert.False(images[0].transform.GetChild(0).gameObject.activeSelf);
        Assert.Equal(1, PlayerPrefs.GetInt("XRay"));
        // Tools still has exactly one child, whose MoveTool home position is Start.
        Assert.Equal(1, tools.transform.childCount);
        Assert.Equal(Start, tools.transform.GetChild(0).GetComponent<MoveTool>().objPos);
        Drag(Start, new Vector3(6, -0.5f), 0.3f);
        Release();
        GameObject left = tools.transform.GetChild(0).gameObject;
        // After the last tooth the X-ray tool is back at Start, greyed and without its collider,
        // and every image blinks.
        Assert.Equal(Start, left.transform.position);
        Assert.True(Greyed(left));
        Assert.False(Enabled<BoxCollider2D>(left));
        Assert.False(PlayerPrefs.HasKey("XRay"));
        Assert.All(images, i => Assert.True(Enabled<BlinkAnimation>(i)));

        // Each tapped image is destroyed, and next is enabled only after the final tap.
        foreach (GameObject image in images)
        {
            Assert.False(Enabled<BoxCollider2D>(next));
            Engine.MouseDown(image.transform.position);
            Release();
            Assert.True(image == null);
        }
        Assert.True(Enabled<BoxCollider2D>(next));
        Assert.True(Enabled<BlinkAnimation>(next));
    }

    [Fact]
    public void MirrorFindsEveryCrack()
    {
        GameObject scene = Level("DiagnosticsScene");
        GameObject mirror = Tool("Mirror", scene, Start);
        GameObject head = Head("MirrorCol", mirror);
        MirrorScript script = head.AddComponent<MirrorScript>();
        script.activateMe = NextTool(scene);
        GameObject cracks = Obj("Cracks", scene);
        GameObject first = Target<BoxCollider2D>("Crack1", cracks, new Vector3(3, 0), "ToothCrack");
        GameObject second = Target<BoxCollider2D>("Crack2", cracks, new Vector3(6, 0), "ToothCrack");
        Begin(scene);
        // The bar is set to 0.5 so that the end state shows the mirror resetting it to 0.
        UiStuff.instance.fillBarFull.fillAmount = 0.5f;

        Drag(Start, new Vector3(3, -0.5f), 0.3f);
        Assert.False(first.activeSelf);
        // The head's collider stays on between cracks and goes off only with the last one.
        Assert.True(Enabled<CircleCollider2D>(head));
        Engine.MouseDrag(new Vector3(6, -0.5f));
        Engine.Run(0.3f);
        Assert.False(second.activeSelf);
        Assert.True(Greyed(mirror));
        Assert.False(Enabled<BoxCollider2D>(mirror));
        Assert.False(Enabled<CircleCollider2D>(head));
        Assert.Equal(0f, UiStuff.instance.fillBarFull.fillAmount);
        Assert.True(Enabled<BoxCollider2D>(script.activateMe));
        Assert.True(Enabled<BlinkAnimation>(script.activateMe));
    }

    [Fact]
    public void CandyPickerFadesEachCandy()
    {
        PlayerPrefs.SetInt("Sound", 1);
        GameObject scene = Level("DiagnosticsScene");
        GameObject picker = Tool("Picker", scene, Start);
        GameObject head = Head("PickerCol", picker);
        PickerScript script = head.AddComponent<PickerScript>();
        script.activateMe = NextTool(scene);
        script.patients = Patients(scene);
        script.patientSpr = PatientSprites();
        GameObject candies = Obj("Candies", scene);
        GameObject first = Target<CircleCollider2D>("Candy1", candies, new Vector3(3, 0), "Candy");
        GameObject second = Target<CircleCollider2D>("Candy2", candies, new Vector3(6, 0), "Candy");
        Begin(scene);
        SpriteRenderer patient = script.patients[0].GetComponent<SpriteRenderer>();

        // After one second on a candy: alpha 0.65 to 0.7, a bar of 0.07 to 0.08, an upset patient
        // and clip 3 looping.
        Drag(Start, new Vector3(3, -0.5f), 1f);
        Assert.InRange(Alpha(first), 0.65f, 0.7f);
        Assert.InRange(UiStuff.instance.fillBarFull.fillAmount, 0.07f, 0.08f);
        Assert.Equal("upset1", patient.sprite.name);
        Assert.Same(SoundManager.instance.Clips[3], SoundSource.clip);
        Assert.True(SoundSource.isPlaying && SoundSource.loop);
        // Moving off to (0, -0.5) calms the patient and stops the sound within 0.2 s. Returning
        // resumes the fade, and the first candy is gone 2 s later.
        Engine.MouseDrag(new Vector3(0, -0.5f));
        Engine.Run(0.2f);
        Assert.Equal("calm1", patient.sprite.name);
        Assert.False(SoundSource.isPlaying);

        Engine.MouseDrag(new Vector3(3, -0.5f));
        Engine.Run(2f);
        Assert.False(first.activeSelf);
        Engine.MouseDrag(new Vector3(6, -0.5f));
        Engine.Run(2.8f);
        Assert.False(second.activeSelf);
        Assert.True(Greyed(picker));
        Assert.False(UiStuff.instance.fillBarFull.gameObject.activeSelf);
        Assert.True(Enabled<BoxCollider2D>(script.activateMe));
    }

    [Theory]
    [InlineData(1)]
    [InlineData(0)]
    public void SuckerStartsTheWater(int sound)
    {
        PlayerPrefs.SetInt("Sound", sound);
        GameObject scene = Level("DiagnosticsScene");
        GameObject sucker = Tool("Sucker", scene, Start);
        SuckerCollide script = sucker.AddComponent<SuckerCollide>();
        GameObject target = Target<BoxCollider2D>("SuckerObjCollider", scene, new Vector3(3, 0));
        script.suckerObj = Obj("SuckerObj", scene, false);
        AudioSource audio = script.suckerObj.AddComponent<AudioSource>();
        audio.enabled = false;
        audio.loop = audio.playOnAwake = true;
        script.suckerObj.AddComponent<SuctionToolAudio>();
        script.waterInMouth = Obj("Water", scene);
        script.waterInMouth.AddComponent<Animator>();
        script.toActivate = NextTool(scene);
        Begin(scene);
        UiStuff.instance.suckerObjAS = audio;

        Drag(Start, new Vector3(3, -0.5f), 0.3f);
        Assert.True(Greyed(sucker));
        Assert.False(Enabled<BoxCollider2D>(sucker));
        Assert.True(script.suckerObj.activeSelf);
        Assert.Equal(sound == 1, audio.enabled);
        Assert.Equal(sound == 1, audio.isPlaying);
        // Pressing Quit and then No must leave the sucker's AudioSource as it was, playing only
        // when sound is on.
        UiStuff.instance.OnQuitBtnPress();
        UiStuff.instance.OnNoBtnPress();
        Assert.Equal(sound == 1, audio.isPlaying);
        Assert.True(script.waterInMouth.GetComponent<Animator>().GetBool("Water"));
        // The SuckerObjCollider target is destroyed on contact.
        Assert.True(target == null);
        Assert.True(Enabled<BoxCollider2D>(script.toActivate));
    }

    [Fact]
    public void FinalSprayEndsTheLevel()
    {
        GameObject scene = Level("DiagnosticsScene");
        GameObject spray = Tool("FinalSpray", scene, Start);
        SprayScript script = spray.AddComponent<SprayScript>();
        Button next = NextButton(scene);
        script.nextBtn = next.gameObject;
        script.sparkls = Obj("Sparkles", scene, false);
        script.sprayPref = Engine.Prefab("SprayEffect");
        script.sprayPref.AddComponent<DestroyMe>();
        script.sprayPref.AddComponent<Probe>();
        script.suckerObj = Obj("SuckerObj", scene);
        script.patients = Patients(scene);
        script.smilingPatient = Smiles();
        script.repairedTeeth = Obj("RepairedTeeth", scene, false);
        Obj("Hint", Target<BoxCollider2D>("SprayCollider", scene, new Vector3(3, 0)));
        Begin(scene);
        Image bar = UiStuff.instance.fillBarFull;
        // Starting at 0.5, the bar reaches 0.85 to 0.95 by 1.2 s and is hidden 0.4 s later.
        bar.fillAmount = 0.5f;

        // A 0.2 s drag spawns one spray copy, and 1 s more spawns a second.
        Drag(Start, new Vector3(3, -0.5f), 0.2f);
        Assert.Single(Probe.Woken);
        Engine.Run(1f);
        Assert.Equal(2, Probe.Woken.Count);
        Assert.InRange(bar.fillAmount, 0.85f, 0.95f);
        Assert.True(bar.gameObject.activeSelf);
        Engine.Run(0.4f);
        Assert.False(bar.gameObject.activeSelf);
        Assert.True(Greyed(spray));
        Assert.False(script.suckerObj.activeSelf);
        Assert.True(script.sparkls.activeSelf);
        // The next button becomes interactable between 1.4 and 2.4 s after the drag, together with
        // the repaired teeth and the smiling patient.
        Assert.False(next.interactable);
        Engine.Run(0.5f);
        Assert.True(Probe.Woken[0] == null);
        Engine.Run(0.5f);
        Assert.True(next.interactable);
        Assert.True(script.repairedTeeth.activeSelf);
        Assert.Equal("smile1", script.patients[0].GetComponent<SpriteRenderer>().sprite.name);
        // No spray copies appear after the level has ended.
        int sprays = Probe.Woken.Count;
        Engine.Run(2f);
        Assert.Equal(sprays, Probe.Woken.Count);
    }

    [Fact]
    public void BadBreathFadesWithItsGerms()
    {
        GameObject scene = Level("DiagnosticsScene");
        GameObject holder = Tool("SprayHolder", scene, Start);
        // The nozzle is a child of the holder tagged Spray, with an inactive Mist child.
        GameObject nozzle = Target<BoxCollider2D>("SprayCol", holder, Start, "Spray");
        GameObject mist = Obj("Mist", nozzle, false);
        GameObject breath = Target<BoxCollider2D>("BadBreath", scene, new Vector3(3, 0));
        BadBreath script = breath.AddComponent<BadBreath>();
        script.Animation = Obj("Animation", scene);
        script.Germ1 = Target<BoxCollider2D>("Germ1", scene, new Vector3(0, 5));
        script.Germ2 = Target<BoxCollider2D>("Germ2", scene, new Vector3(0, 7));
        script.NextTool = NextTool(scene);
        Begin(scene);

        Drag(Start, new Vector3(3, -0.5f), 1f);
        Assert.True(mist.activeSelf);
        Assert.InRange(Alpha(breath), 0.7f, 0.8f);
        // Both germs track the breath's alpha while it fades.
        Assert.Equal(Alpha(breath), Alpha(script.Germ1));
        Assert.Equal(Alpha(breath), Alpha(script.Germ2));
        Engine.Run(2f);
        Assert.False(breath.activeSelf);
        // Once the breath is gone the germs stop at about 0.2 alpha instead of vanishing, and the
        // holder and the Animation object are deactivated.
        Assert.InRange(Alpha(script.Germ1), 0.19f, 0.21f);
        Assert.True(Enabled<BoxCollider2D>(script.NextTool));
        Assert.False(holder.activeSelf);
        Assert.False(script.Animation.activeSelf);
    }
}
