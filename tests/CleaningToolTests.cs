/*
 * Exercises the cleaning and whitening tools end to end. Each test builds the objects a tool's
 * script reads, calls Begin, and then moves the pointer with Drag, Engine.MouseDrag and Release
 * while Engine.Run advances time. The asserts check target alphas, the shared UiStuff fill bar and
 * the sound clips. They also check the hand-off: a finished tool is greyed, loses its collider,
 * and enables and blinks the next tool. Mouth and Brushing keep their objects in fields so that
 * the tests after them can reach the regions, the zones and the brush.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class CleaningToolTests : EngineTest
{
    /// <summary>
    /// Origin where the paste, the brush and the other tools sit, and where most drags start.
    /// </summary>
    static readonly Vector3 Start = Vector3.zero;
    GameObject scene, spray, paste, sucker;
    TeethTrigger[] regions;

    /// <summary>The mouth's regions, each a TeethTrigger, and the spray, paste and sucker tools.</summary>
    void Mouth(params string[] names)
    {
        // The sprayed stink sits at (-5, 5), away from the regions, so the spray affects it only
        // through a region's trigger.
        scene = Level("CleaningScene");
        spray = Tool("Spray", scene, new Vector3(0, -3));
        paste = Tool("ToothPaste", scene, Start);
        paste.tag = "ToothPaste";
        GameObject pasteCol = Obj("ToothPasteCol", paste);
        pasteCol.tag = "ToothPaste";
        pasteCol.AddComponent<BoxCollider2D>().isTrigger = true;
        sucker = Tool("Sucker", scene, new Vector3(0, 3));
        // The healing paste, brush and mirror are the tools that the regions switch on. The
        // healing paste's HealingCol child starts with its collider off, so the spray test can see
        // it become enabled.
        GameObject healing = NextTool(scene);
        Obj("HealingCol", healing).AddComponent<BoxCollider2D>().enabled = false;
        GameObject brush = NextTool(scene);
        GameObject mirror = NextTool(scene);
        GameObject stink = Target<BoxCollider2D>("Stink", scene, new Vector3(-5, 5));
        // All regions share one SprayEffect prefab; the Probe on it lets the spray test count
        // spawned copies through Probe.Woken.
        GameObject effect = Engine.Prefab("SprayEffect");
        effect.AddComponent<Probe>();
        GameObject water = Obj("Water", scene);
        water.AddComponent<Animator>();
        // The sucker object starts inactive, with a disabled, play-on-awake AudioSource.
        // SuckerRinsesTheMouth expects that source to be enabled only when the Sound pref is 1.
        GameObject suckerObj = Obj("SuckerObj", scene, false);
        suckerObj.AddComponent<AudioSource>().enabled = false;
        suckerObj.GetComponent<AudioSource>().playOnAwake = true;
        regions = new TeethTrigger[names.Length];
        for (int i = 0; i < names.Length; i++)
        {
            // Regions sit at x = 3, 6, 9 and so on, at y = 2. Only the first region's collider
            // starts enabled, so the regions must be worked in the given order.
            GameObject region = Target<PolygonCollider2D>(names[i], scene, new Vector3(3 + 3 * i, 2));
            region.GetComponent<PolygonCollider2D>().enabled = i == 0;
            TeethTrigger t = regions[i] = region.AddComponent<TeethTrigger>();
            t.spray = spray;
            t.toothPaste = pasteCol;
            t.sucker = sucker;
            t.healingPaste = healing;
            t.toothBrush = brush;
            t.mirror = mirror;
            t.stink = stink;
            t.sprayEffectPref = effect;
            t.sprayBlink = Obj("SprayBlink", scene);
            t.cutBlinkObj = new[] { Obj("CutBlink", scene, false) };
            t.firstPaste = Obj("FirstPaste" + i, scene, false);
            t.secondPaste = Obj("SecondPaste" + i, scene, false);
            t.WaterInMouth = water;
            t.suckerToActivate = suckerObj;
            t.mirrorBlink = new[] { Obj("MirrorBlink", scene, false) };
        }
        for (int i = 0; i < names.Length; i++)
        {
            // Each region points to the following one and the last one gets null; with two
            // regions, region 0 enables region 1.
            regions[i].nextCol = i + 1 < names.Length ? regions[i + 1].gameObject : null;
            // Every region shares the firstPaste objects of the first and last regions; with a
            // single region both entries are the same object.
            regions[i].topThanBotPaste = new[] { regions[0].firstPaste, regions[names.Length - 1].firstPaste };
        }
        Begin(scene);
    }

    [Fact]
    public void SprayClearsTheStink()
    {
        Mouth("TopRightTeethCol");
        TeethTrigger t = regions[0];
        // The drag goes from (0, -3) to (3, -0.5) over 1.2 s. A stink alpha near 0.6 and a bar
        // near 0.4 fit a rate of about a third per second, so the next 2 s finishes both.
        Drag(spray.transform.position, new Vector3(3, -0.5f), 1.2f);
        Assert.False(t.sprayBlink.activeSelf);
        Assert.InRange(Alpha(t.stink), 0.55f, 0.65f);
        Assert.InRange(UiStuff.instance.fillBarFull.fillAmount, 0.35f, 0.45f);
        // Two spray effect copies were spawned during that drag.
        Assert.Equal(2, Probe.Woken.Count);
        Engine.Run(2f);
        // Unity's == reports a destroyed object as null, so this confirms the stink was destroyed.
        Assert.True(t.stink == null);
        Assert.False(UiStuff.instance.fillBarFull.gameObject.activeSelf);
        Assert.True(Greyed(spray));
        Assert.False(Enabled<BoxCollider2D>(spray));
        Assert.True(Enabled<BoxCollider2D>(t.healingPaste) && Enabled<BlinkAnimation>(t.healingPaste));
        Assert.True(t.healingPaste.transform.GetChild(0).GetComponent<BoxCollider2D>().enabled);
        Assert.True(t.cutBlinkObj[0].activeSelf);
        // No more copies appear once the spray has finished, even though time keeps running.
        int sprays = Probe.Woken.Count;
        Engine.Run(2f);
        Assert.Equal(sprays, Probe.Woken.Count);
    }

    [Fact]
    public void PasteOnEachRegionThenTheBrush()
    {
        Mouth("TopLeftTeethCol", "BotLeftTeethCol");
        // A 0.05 s touch sets only firstPaste on region 0. secondPaste follows within the next 0.1
        // s, and that hands the trigger on to region 1.
        Drag(Start, new Vector3(3, 1.5f), 0.05f);
        Assert.True(regions[0].firstPaste.activeSelf);
        Assert.False(regions[0].secondPaste.activeSelf);
        Engine.Run(0.1f);
        Assert.True(regions[0].secondPaste.activeSelf);
        Assert.False(Enabled<PolygonCollider2D>(regions[0].gameObject));
        Assert.True(Enabled<PolygonCollider2D>(regions[1].gameObject));
        Assert.False(Enabled<BoxCollider2D>(regions[0].toothBrush));

        // The pointer stays down and moves on to the second region at (6, 2). Finishing the last
        // region greys the paste and enables the brush.
        Engine.MouseDrag(new Vector3(6, 1.5f));
        Engine.Run(0.3f);
        Assert.True(regions[1].secondPaste.activeSelf);
        Assert.True(Greyed(paste));
        Assert.False(Enabled<BoxCollider2D>(paste));
        // Sorting orders of 11 for the paste and 12 for the brush draw the newly enabled brush
        // above it.
        Assert.Equal(11, paste.GetComponent<SpriteRenderer>().sortingOrder);
        GameObject brush = regions[0].toothBrush;
        Assert.True(Enabled<BoxCollider2D>(brush) && Enabled<BlinkAnimation>(brush));
        Assert.Equal(12, brush.GetComponent<SpriteRenderer>().sortingOrder);
    }

    [Theory]
    [InlineData(1)]
    [InlineData(0)]
    public void SuckerRinsesTheMouth(int sound)
    {
        // The Sound pref is set before the scene is built. Rows 1 and 0 expect the sucker's
        // AudioSource enabled and disabled respectively.
        PlayerPrefs.SetInt("Sound", sound);
        Mouth("BotRightTeethCol");
        TeethTrigger t = regions[0];
        Drag(sucker.transform.position, new Vector3(3, 1.5f), 0.3f);
        Assert.True(t.WaterInMouth.GetComponent<Animator>().GetBool("Water"));
        Assert.True(t.suckerToActivate.activeSelf);
        Assert.Equal(sound == 1, Enabled<AudioSource>(t.suckerToActivate));
        Assert.True(Greyed(sucker));
        Assert.False(Enabled<BoxCollider2D>(sucker));
        Assert.True(Enabled<BoxCollider2D>(t.mirror) && Enabled<BlinkAnimation>(t.mirror));
        Assert.True(t.mirrorBlink[0].activeSelf);
    }

    ToothBrushTrigger brush;
    GameObject[] zones;

    /// <summary>
    /// Builds the brushing setup for a given scene name. WhiteningScene gets its foam as an
    /// inactive child of the brush head. Other scenes get a foam prefab with DestroyMe and Probe,
    /// so copies can be counted and seen destroyed.
    /// </summary>
    void Brushing(string level)
    {
        PlayerPrefs.SetInt("Sound", 1);
        scene = Level(level);
        GameObject tool = Tool("ToothBrush", scene, Start);
        GameObject head = Obj("BrushHead", tool);
        head.AddComponent<BoxCollider2D>().isTrigger = true;
        brush = head.AddComponent<ToothBrushTrigger>();
        brush.Buttons = Obj("Buttons", scene, false);
        brush.topToothPaste = Target<BoxCollider2D>("TopPaste", scene, new Vector3(-5, 5));
        brush.botToothPaste = Target<BoxCollider2D>("BotPaste", scene, new Vector3(-5, 8));
        if (level == "WhiteningScene")
        {
            brush.bubbleFoamPref = Obj("BubbleFoam", head, false);
        }
        else
        {
            brush.bubbleFoamPref = Engine.Prefab("BubbleFoam");
            brush.bubbleFoamPref.AddComponent<DestroyMe>();
            brush.bubbleFoamPref.AddComponent<Probe>();
        }
        brush.patients = Patients(scene);
        brush.smilingPatients = Smiles();
        brush.toDisableTools = new[] { Obj("OtherTools", scene) };
        string[] names = { "TopLeftYellowTeeth", "TopRightYellowTeeth", "BotLeftYellowTeeth", "BotRightYellowTeeth" };
        zones = new GameObject[4];
        // Four zones tagged YellowTeeth lie at y = 0 and x = 3, 6, 9, 12, in the order top-left,
        // top-right, bottom-left, bottom-right.
        for (int i = 0; i < 4; i++) zones[i] = Target<PolygonCollider2D>(names[i], scene, new Vector3(3 + 3 * i, 0), "YellowTeeth");
        Begin(scene);
    }

    /// <summary>
    /// Holds the pointer down across all four zones for 3.2 s each, then releases.
    /// BrushingClearsTheFourZones shows that a zone is cleared about 3.1 s after the brush reaches
    /// it.
    /// </summary>
    void BrushAllZones()
    {
        Engine.MouseDown(brush.transform.position);
        foreach (GameObject zone in zones)
        {
            Engine.MouseDrag(zone.transform.position);
            Engine.Run(3.2f);
        }
        Release();
    }

    [Fact]
    public void BrushingClearsTheFourZones()
    {
        Brushing("CleaningScene");
        // After 1 s on the first zone its alpha is 0.70 to 0.75, and the top paste loses half as
        // much. For example, a zone at 0.72 leaves the paste at 0.86.
        Drag(Start, zones[0].transform.position, 1f);
        float alpha = Alpha(zones[0]);
        Assert.InRange(alpha, 0.7f, 0.75f);
        Assert.Equal((1 - alpha) / 2, 1 - Alpha(brush.topToothPaste), 3);
        Assert.InRange(UiStuff.instance.fillBarFull.fillAmount, 0.06f, 0.07f);
        // The cleaning-scene brush plays clip 1, while the whitening brush in the next test plays
        // clip 16.
        Assert.Same(SoundManager.instance.Clips[1], SoundSource.clip);
        Assert.InRange(Probe.Woken.Count, 4, 5);
        Engine.Run(1.5f);
        // The first foam copy is destroyed within 2.5 s of the start of the drag.
        Assert.True(Probe.Woken[0] == null);
        // About 3.1 s in all turns off the zone's collider and renderer.
        Engine.Run(0.6f);
        Assert.False(Enabled<PolygonCollider2D>(zones[0]));
        Assert.False(zones[0].GetComponent<SpriteRenderer>().enabled);
        Release();

        // BrushAllZones passes over the already cleared first zone again before it reaches the
        // other three.
        BrushAllZones();
        Assert.False(brush.topToothPaste.activeSelf);
        Assert.True(brush.Buttons.activeSelf);
        Assert.False(UiStuff.instance.fillBarFull.gameObject.activeSelf);
        Assert.True(Greyed(brush.transform.parent.gameObject));
        // In the cleaning scene the other tools stay active at the end; the whitening test expects
        // them deactivated.
        Assert.True(brush.toDisableTools[0].activeSelf);
    }

    [Fact]
    public void WhiteningBrushShowsFoamAndEndsSmiling()
    {
        Brushing("WhiteningScene");
        Drag(Start, zones[0].transform.position, 0.5f);
        // The whitening foam is the inactive child. It shows while brushing and hides within 0.2 s
        // of release.
        Assert.True(brush.bubbleFoamPref.activeSelf);
        Assert.Same(SoundManager.instance.Clips[16], SoundSource.clip);
        Release();
        Engine.Run(0.2f);
        Assert.False(brush.bubbleFoamPref.activeSelf);

        BrushAllZones();
        // No foam copy is spawned in the whitening scene, so Probe.Woken stays empty.
        Assert.Empty(Probe.Woken);
        Assert.Equal("smile1", brush.patients[0].GetComponent<SpriteRenderer>().sprite.name);
        Assert.False(brush.toDisableTools[0].activeSelf);
        Assert.True(brush.Buttons.activeSelf);
    }

    [Fact]
    public void CutterFadesEveryGumPiece()
    {
        scene = Level("CleaningScene");
        GameObject cutter = Tool("Cutter", scene, Start);
        GameObject head = Head("CutterCol", cutter);
        CutterScript script = head.AddComponent<CutterScript>();
        script.cleaningSpeed = 0.5f;
        script.activateMe = NextTool(scene);
        script.blinkAnim = new[] { Obj("Blink", scene, false) };
        // Three gums at x = 3, 6, 9 are split across the two parents listed in teethParentCol, and
        // each gum gets a Hint child.
        GameObject left = Obj("LeftGum", scene), right = Obj("RightGum", scene);
        GameObject[] gums =
        {
            Target<BoxCollider2D>("Gum1", left, new Vector3(3, 0), "Gum"),
            Target<BoxCollider2D>("Gum2", left, new Vector3(6, 0), "Gum"),
            Target<BoxCollider2D>("Gum3", right, new Vector3(9, 0), "Gum")
        };
        foreach (GameObject gum in gums) Obj("Hint", gum);
        script.teethParentCol = new[] { left, right };
        Begin(scene);

        // The pointer goes 0.5 below the gum. Within 0.1 s the gum's hint hides and its alpha is
        // already 0.6 to 0.9, and 0.4 s later its renderer is off.
        Drag(Start, new Vector3(3, -0.5f), 0.1f);
        Assert.False(gums[0].transform.GetChild(0).gameObject.activeSelf);
        Assert.InRange(Alpha(gums[0]), 0.6f, 0.9f);
        Engine.Run(0.4f);
        Assert.False(gums[0].GetComponent<SpriteRenderer>().enabled);
        Assert.InRange(UiStuff.instance.fillBarFull.fillAmount, 0.07f, 0.08f);
        foreach (GameObject gum in new[] { gums[1], gums[2] })
        {
            Engine.MouseDrag(gum.transform.position - new Vector3(0, 0.5f));
            Engine.Run(0.5f);
        }
        // After the third gum the head's circle collider is off, and the fill bar is back at 0
        // rather than full.
        Assert.False(Enabled<CircleCollider2D>(head));
        Assert.True(Greyed(cutter));
        Assert.True(Enabled<BoxCollider2D>(script.activateMe) && Enabled<BlinkAnimation>(script.activateMe));
        Assert.True(script.blinkAnim[0].activeSelf);
        Assert.Equal(0f, UiStuff.instance.fillBarFull.fillAmount);
    }

    [Fact]
    public void HealingPasteThenTapTheCream()
    {
        scene = Level("CleaningScene");
        GameObject tool = Tool("HealingPaste", scene, Start);
        GameObject head = Obj("HealingCol", tool);
        head.AddComponent<BoxCollider2D>().isTrigger = true;
        HealingPasteScript script = head.AddComponent<HealingPasteScript>();
        // After the paste passes over a cut, the cut is tagged Cream, shows this sprite and is at
        // half scale.
        script.cream = Spr("cream");
        script.PopUp = Obj("PopUp", scene, false);
        Add<Text>("PopUpText", script.PopUp);
        GameObject next = NextTool(scene);
        GameObject cuts = Obj("Cuts", scene);
        script.cutActivate = new GameObject[2];
        for (int i = 0; i < 2; i++)
        {
            GameObject cut = script.cutActivate[i] = Target<BoxCollider2D>("Cut" + i, cuts, new Vector3(3 + 3 * i, 5), "Cut");
            // Each cut starts with a hidden Hint child and a disabled SpriteAnimator and TouchMe;
            // finishing the paste turns the hint and TouchMe on.
            Obj("Hint", cut, false);
            SpriteAnimator animator = cut.AddComponent<SpriteAnimator>();
            animator.frames = new[] { Spr("rub0"), Spr("rub1") };
            animator.enabled = false;
            TouchMe touch = cut.AddComponent<TouchMe>();
            touch.toActivate = next;
            touch.PopUp = script.PopUp;
            touch.enabled = false;
        }
        Begin(scene);

        // The pointer is held from Start through both cuts and then released, which shows the
        // popup with the tapping instruction.
        Engine.MouseDown(Start);
        foreach (GameObject cut in script.cutActivate)
        {
            Engine.MouseDrag(cut.transform.position - new Vector3(0, 0.5f));
            Engine.Run(0.3f);
            Assert.Equal("Cream", cut.tag);
            Assert.Equal("cream", cut.GetComponent<SpriteRenderer>().sprite.name);
            Assert.Equal(new Vector3(0.5f, 0.5f, 0.5f), cut.transform.localScale);
        }
        Release();
        Assert.Equal("Tap the spots to apply the cream", script.PopUp.transform.GetChild(0).GetComponent<Text>().text);
        Assert.True(script.PopUp.activeSelf);
        Assert.True(Greyed(tool));
        foreach (GameObject cut in script.cutActivate)
        {
            Assert.True(cut.transform.GetChild(0).gameObject.activeSelf && Enabled<TouchMe>(cut));
            // Tapping a cut hides the popup and starts the rub frames, and the cut deactivates
            // within 1.1 s. The next tool stays disabled until the last cut is done.
            Engine.MouseDown(cut.transform.position);
            Release();
            Assert.False(script.PopUp.activeSelf);
            Assert.Equal("rub0", cut.GetComponent<SpriteRenderer>().sprite.name);
            Assert.False(Enabled<BoxCollider2D>(next));
            Engine.Run(1.1f);
            Assert.False(cut.activeSelf);
        }
        // FirstTime is 2 once both cuts are done, and only then is the next tool enabled and
        // blinking.
        Assert.Equal(2, PlayerPrefs.GetInt("FirstTime"));
        Assert.True(Enabled<BoxCollider2D>(next) && Enabled<BlinkAnimation>(next));
    }
}
