/*
 * Exercises each treatment tool by dragging it over its targets and asserting timed effects: alpha
 * fades, fill-bar levels, patient sprites, sounds and the greying hand-over to the next tool. Each
 * test builds its own scene, sets the script's public fields, calls Begin, then moves the pointer
 * with Drag, MouseDrag and Run. Asserted values therefore depend on how many seconds each step
 * holds the pointer over a target. Several tests preset fillBarFull.fillAmount to 0.5 after Begin
 * and then check the level the tool leaves.
 */
using UnityEngine;
using Xunit;

public class TreatmentToolTests : EngineTest
{
    static readonly Vector3 Start = Vector3.zero;

    /// <summary>
    /// Unlike the RemovalTests helper, this throws on a renderer without a sprite, so every
    /// renderer read here must already have one.
    /// </summary>
    static string Sprite(GameObject go) => go.GetComponent<SpriteRenderer>().sprite.name;

    [Fact]
    public void DrillFillsEachBlackTooth()
    {
        // With Sound at 1 the drill clip can start, checked below as SoundManager clip 5.
        PlayerPrefs.SetInt("Sound", 1);
        GameObject scene = Level("TreatmentScene");
        GameObject drill = Tool("Drill", scene, Start);
        GameObject head = Head("DrillCollider", drill);
        GameObject spark = Obj("Spark", head, false);
        DrillCollider script = head.AddComponent<DrillCollider>();
        script.toActivate = NextTool(scene);
        GameObject tiles = Obj("TileHolder", scene);
        tiles.AddComponent<SpriteRenderer>();
        tiles.AddComponent<BlinkAnimation>().enabled = false;
        script.dentalTile = Obj("DentalTile", tiles);
        script.patients = Patients(scene);
        script.patientSpr = PatientSprites();
        script.myPs = Obj("Particles", scene).AddComponent<ParticleSystem>();
        GameObject teeth = Obj("BlackTeeth", scene);
        var black = new GameObject[2];
        // Two black teeth at x = 3 and x = 6, each starting at alpha 0.2 with a polygon collider.
        for (int i = 0; i < 2; i++)
        {
            black[i] = Target<PolygonCollider2D>("BlackTooth", teeth, new Vector3(3 + 3 * i, 0));
            black[i].GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0.2f);
            Obj("Hint", black[i]);
        }
        Begin(scene);
        GameObject patient = script.patients[0];

        // One second over tooth 0 lifts its alpha from 0.2 into 0.5–0.55 and the fill bar to
        // 0.03–0.04. The patient shows upset1 with its third child active, the patient's first
        // sound is loaded, and the spark and particles run.
        Drag(Start, new Vector3(3, -0.5f), 1f);
        Assert.InRange(Alpha(black[0]), 0.5f, 0.55f);
        Assert.InRange(UiStuff.instance.fillBarFull.fillAmount, 0.03f, 0.04f);
        Assert.Equal("upset1", Sprite(patient));
        Assert.True(patient.transform.GetChild(2).gameObject.activeSelf);
        Assert.Same(patient.GetComponent<PlayAnimationSound>().Sounds[0], patient.GetComponent<AudioSource>().clip);
        Assert.Same(SoundManager.instance.Clips[5], SoundSource.clip);
        Assert.True(spark.activeSelf && script.myPs.isPlaying);
        // Moving off the tooth for 0.2 s calms the patient and hides that third child.
        Engine.MouseDrag(new Vector3(0, -0.5f));
        Engine.Run(0.2f);
        Assert.Equal("calm1", Sprite(patient));
        Assert.False(patient.transform.GetChild(2).gameObject.activeSelf);

        // Another 1.3 s brings tooth 0 to full alpha and disables its collider. Then 2.5 s on
        // tooth 1 finishes the set: the fill bar hides, the drill greys and loses its collider,
        // and the next tool and tile holder start blinking.
        Engine.MouseDrag(new Vector3(3, -0.5f));
        Engine.Run(1.3f);
        Assert.Equal(1f, Alpha(black[0]));
        Assert.False(Enabled<PolygonCollider2D>(black[0]));
        Engine.MouseDrag(new Vector3(6, -0.5f));
        Engine.Run(2.5f);
        Assert.False(UiStuff.instance.fillBarFull.gameObject.activeSelf);
        Assert.True(Greyed(drill));
        Assert.False(Enabled<BoxCollider2D>(drill));
        Assert.True(Enabled<BoxCollider2D>(script.toActivate));
        Assert.True(Enabled<BlinkAnimation>(script.toActivate));
        Assert.True(Enabled<BlinkAnimation>(tiles));
    }

    /// <summary>
    /// The drill's tag picks the cavity alpha, 1 for Drill1 and 0.7 for Drill2, with the tint (1,
    /// 0.9, 0) in both cases.
    /// </summary>
    [Theory]
    [InlineData("Drill1", 1f)]
    [InlineData("Drill2", 0.7f)]
    public void MirrorShowsTheCavityUnderTheDrill(string drillTag, float alpha)
    {
        GameObject scene = Level("TreatmentScene");
        GameObject drill = Tool("Drill", scene, Start);
        drill.tag = drillTag;
        drill.GetComponent<SpriteRenderer>().sprite = Spr("drill");
        MirrorTreatmentCol mirror = Target<BoxCollider2D>("MirrorCol", scene, new Vector3(3, 0)).AddComponent<MirrorTreatmentCol>();
        mirror.YellowCircle = Obj("YellowCircle", scene, false);
        mirror.Cavity = Obj("Cavity", scene, false);
        mirror.Cavity.AddComponent<SpriteRenderer>();
        Begin(scene);

        // Over the mirror the circle and cavity show, and the cavity takes the drill's own sprite;
        // moving away for 0.2 s hides both.
        Drag(Start, new Vector3(3, -0.5f), 0.2f);
        Assert.True(mirror.YellowCircle.activeSelf && mirror.Cavity.activeSelf);
        Assert.Equal("drill", Sprite(mirror.Cavity));
        Assert.Equal(new Color(1f, 0.9f, 0f, alpha), mirror.Cavity.GetComponent<SpriteRenderer>().color);
        Engine.MouseDrag(new Vector3(0, -0.5f));
        Engine.Run(0.2f);
        Assert.False(mirror.YellowCircle.activeSelf || mirror.Cavity.activeSelf);
    }

    [Fact]
    public void BigDrillTakesEveryTooth()
    {
        GameObject scene = Level("RemovalScene");
        GameObject drill = Tool("BigDrill", scene, Start);
        Head("BigDrillCollider", drill);
        GameObject[] patients = Patients(scene);
        GameObject next = NextTool(scene);
        var teeth = new GameObject[2];
        for (int i = 0; i < 2; i++)
        {
            teeth[i] = Target<BoxCollider2D>("Tooth" + i, scene, new Vector3(3 + 3 * i, 0));
            Obj("Hint", teeth[i]);
            ToothDrillEnter tooth = teeth[i].AddComponent<ToothDrillEnter>();
            tooth.activateMask = Obj("Mask" + i, scene);
            tooth.activateMask.AddComponent<SpriteMask>().enabled = false;
            tooth.patients = patients;
            tooth.patientSpr = PatientSprites();
            tooth.toActivate = next;
            // Every tooth is told the total is 2, and TeethCount in PlayerPrefs counts the teeth
            // drilled so far.
            tooth.totalTeeth = 2;
        }
        Begin(scene);
        // Preset to 0.5 so the final assert shows the bar was reset to 0.
        UiStuff.instance.fillBarFull.fillAmount = 0.5f;
        SpriteMask firstMask = teeth[0].GetComponent<ToothDrillEnter>().activateMask.GetComponent<SpriteMask>();

        // After 0.05 s on tooth 0 the count is 1 and the patient is upset, but the mask is still
        // off. By 0.2 s the mask is on, the tooth is destroyed and the patient calm, while the
        // next tool stays off until the second tooth.
        Drag(Start, new Vector3(3, -0.5f), 0.05f);
        Assert.Equal(1, PlayerPrefs.GetInt("TeethCount"));
        Assert.Equal("upset1", Sprite(patients[0]));
        Assert.False(firstMask.enabled);
        Engine.Run(0.15f);
        Assert.True(firstMask.enabled);
        Assert.True(teeth[0] == null);
        Assert.Equal("calm1", Sprite(patients[0]));
        Assert.False(Enabled<BoxCollider2D>(next));

        // 0.3 s on the second tooth completes the total of 2: the drill greys and loses its
        // collider, the next tool is enabled and the bar drops to 0.
        Engine.MouseDrag(new Vector3(6, -0.5f));
        Engine.Run(0.3f);
        Assert.True(Greyed(drill));
        Assert.False(Enabled<BoxCollider2D>(drill));
        Assert.True(Enabled<BoxCollider2D>(next));
        Assert.Equal(0f, UiStuff.instance.fillBarFull.fillAmount);
    }

    [Fact]
    public void DentalPickCarriesOneTileATrip()
    {
        GameObject scene = Level("TreatmentScene");
        GameObject holder = Tool("DentalPickHolder", scene, Start);
        GameObject pick = Obj("DentalPick", holder);
        pick.AddComponent<BoxCollider2D>().isTrigger = true;
        // The carried tile starts hidden; picking up the tile at (0, 3) shows it and tags the pick
        // PickWithTile.
        GameObject carried = Obj("CarriedTile", pick, false);
        carried.AddComponent<SpriteRenderer>();
        carried.AddComponent<BoxCollider2D>();
        DentalPickScript script = pick.AddComponent<DentalPickScript>();
        script.toActivate = NextTool(scene);
        script.dentalTile = Target<BoxCollider2D>("DentalTile", scene, new Vector3(0, 3), "Tile");
        script.dentalTile.AddComponent<BlinkAnimation>();
        Obj("Hint", script.dentalTile);
        var broken = new GameObject[2];
        for (int i = 0; i < 2; i++)
        {
            broken[i] = Target<BoxCollider2D>("Broken" + i, scene, new Vector3(3 + 3 * i, 0), "BrokenTooth");
            broken[i].AddComponent<SpriteMask>().enabled = false;
            Obj("Hint", broken[i]);
        }
        script.activateFixedTeeth = broken;
        Begin(scene);

        // Each trip picks up the tile, carries it to a broken tooth, holds 0.2 s and releases. The
        // tooth's mask turns on, its own collider is removed, and its second child, tagged
        // ToothWithTile, has a trigger collider; the pick is untagged again.
        foreach (GameObject tooth in broken)
        {
            Drag(Start, new Vector3(0, 2.5f), 0.2f);
            Assert.True(carried.activeSelf);
            Assert.Equal("PickWithTile", pick.tag);
            Engine.MouseDrag(tooth.transform.position - new Vector3(0, 0.5f));
            Engine.Run(0.2f);
            Release();
            Assert.False(carried.activeSelf);
            Assert.Equal("Untagged", pick.tag);
            Assert.True(tooth.GetComponent<SpriteMask>().enabled);
            Assert.Null(tooth.GetComponent<BoxCollider2D>());
            Transform placed = tooth.transform.GetChild(1);
            Assert.Equal("ToothWithTile", placed.gameObject.tag);
            Assert.True(placed.GetComponent<BoxCollider2D>().isTrigger);
            Engine.Run(2f);
        }
        // After both teeth, holder and pick lose their colliders, the source tile greys and stops
        // blinking, and the next tool is enabled.
        Assert.True(Greyed(holder));
        Assert.False(Enabled<BoxCollider2D>(holder) || Enabled<BoxCollider2D>(pick));
        Assert.True(Enabled<BoxCollider2D>(script.toActivate));
        Assert.True(Greyed(script.dentalTile));
        Assert.False(Enabled<BlinkAnimation>(script.dentalTile));
    }

    [Fact]
    public void FileWearsDownEachTiledTooth()
    {
        // Chosen_Patient 3 selects patients[2] and the upset3 and calm3 sprites. Sound 1 allows
        // the looping file clip, SoundManager clip 8.
        PlayerPrefs.SetInt("Chosen_Patient", 3);
        PlayerPrefs.SetInt("Sound", 1);
        GameObject scene = Level("TreatmentScene");
        GameObject file = Tool("File", scene, Start);
        FileScript script = file.AddComponent<FileScript>();
        // teethToFile is 2, matching the two ToothWithTile targets below; each sits at its Broken
        // parent's position, x = 3 or x = 6.
        script.teethToFile = 2;
        script.patients = Patients(scene);
        script.patientSpr = PatientSprites();
        script.toActivate = NextTool(scene);
        var tiles = new GameObject[2];
        for (int i = 0; i < 2; i++)
        {
            GameObject tooth = Obj("Broken" + i, scene);
            tooth.transform.position = new Vector3(3 + 3 * i, 0);
            Obj("Hint", tooth);
            tiles[i] = Target<BoxCollider2D>("Tile", tooth, tooth.transform.position, "ToothWithTile");
        }
        Begin(scene);
        GameObject patient = script.patients[2];
        UiStuff.instance.fillBarFull.fillAmount = 0.5f;

        // One second of filing takes tile 0 to alpha 0.65–0.72 and raises the bar from the preset
        // 0.5 to about 0.55. After 1.6 s more the tile hides and the patient calms, while the next
        // tool is still off.
        Drag(Start, new Vector3(3, -0.5f), 1f);
        Assert.InRange(Alpha(tiles[0]), 0.65f, 0.72f);
        Assert.True(SoundSource.isPlaying && SoundSource.loop);
        Assert.Same(SoundManager.instance.Clips[8], SoundSource.clip);
        Assert.Equal("upset3", Sprite(patient));
        Assert.True(patient.transform.GetChild(2).gameObject.activeSelf);
        Assert.InRange(UiStuff.instance.fillBarFull.fillAmount, 0.54f, 0.56f);
        Engine.Run(1.6f);
        Assert.False(tiles[0].activeSelf);
        Assert.Equal("calm3", Sprite(patient));
        Assert.False(Enabled<BoxCollider2D>(script.toActivate));

        // 2.8 s on tile 1 reaches the count of 2: the bar is back to 0, the file is greyed and
        // disabled, and the next tool is enabled.
        Engine.MouseDrag(new Vector3(6, -0.5f));
        Engine.Run(2.8f);
        Assert.False(tiles[1].activeSelf);
        Assert.Equal(0f, UiStuff.instance.fillBarFull.fillAmount);
        Assert.True(Greyed(file));
        Assert.False(Enabled<BoxCollider2D>(file));
        Assert.True(Enabled<BoxCollider2D>(script.toActivate));
    }

    /// <summary>
    /// The same drag runs in both scenes; afterwards TreatmentScene shows the preset 0.5 fill at 0,
    /// while RemovalScene still shows 0.5.
    /// </summary>
    [Theory]
    [InlineData("TreatmentScene", 0f)]
    [InlineData("RemovalScene", 0.5f)]
    public void InjectionPlaysItsAnimation(string level, float fill)
    {
        GameObject scene = Level(level);
        GameObject tools = Obj("Tools", scene);
        GameObject syringe = Tool("Injection", tools, Start);
        InjectionScript script = syringe.AddComponent<InjectionScript>();
        script.toActivate = NextTool(scene);
        script.patients = Patients(scene);
        script.patientSpr = PatientSprites();
        GameObject target = Target<BoxCollider2D>("InjectionAnim", scene, new Vector3(3, 0));
        Obj("Hint", target);
        SpriteAnimator animator = target.AddComponent<SpriteAnimator>();
        animator.frames = new[] { Spr("f0"), Spr("f1"), Spr("f2") };
        animator.enabled = false;
        Begin(scene);
        UiStuff.instance.fillBarFull.fillAmount = 0.5f;

        // Within 0.05 s the target shows frame f0, the patient is upset and the syringe itself is
        // hidden. A greyed copy without a collider sits at the origin as the second child of
        // tools.
        Drag(Start, new Vector3(3, -0.5f), 0.05f);
        Assert.Equal("f0", Sprite(target));
        Assert.Equal("upset1", Sprite(script.patients[0]));
        Assert.False(syringe.activeSelf);
        Assert.Equal(fill, UiStuff.instance.fillBarFull.fillAmount);
        Assert.True(Enabled<BoxCollider2D>(script.toActivate));
        Assert.True(Enabled<BlinkAnimation>(script.toActivate));
        GameObject copy = tools.transform.GetChild(1).gameObject;
        Assert.True(copy.activeSelf && Greyed(copy));
        Assert.Equal(Start, copy.transform.position);
        Assert.False(Enabled<BoxCollider2D>(copy));
        // Frames advance one per 0.1 s up to f2 and then hold there; the patient has calmed by 1.2
        // s.
        Engine.Run(0.1f);
        Assert.Equal("f1", Sprite(target));
        Engine.Run(0.1f);
        Assert.Equal("f2", Sprite(target));
        Engine.Run(1f);
        Assert.Equal("calm1", Sprite(script.patients[0]));
        Assert.Equal("f2", Sprite(target));
    }

    [Fact]
    public void PickerTreatmentTakesThreeSecondsATooth()
    {
        GameObject scene = Level("TreatmentScene");
        GameObject picker = Tool("Picker", scene, Start);
        PickerTreatScript script = Head("PickerCol", picker).AddComponent<PickerTreatScript>();
        script.toActivate = NextTool(scene);
        GameObject teeth = Obj("PickerTeeth", scene);
        GameObject first = Target<BoxCollider2D>("PickerTooth", teeth, new Vector3(3, 0));
        GameObject second = Target<BoxCollider2D>("PickerTooth", teeth, new Vector3(6, 0));
        Begin(scene);

        // 2.9 s over the first tooth leaves it in place and 3.1 s removes it; the second tooth
        // then needs a fresh stretch of just over 3 s.
        Drag(Start, new Vector3(3, -0.5f), 2.9f);
        Assert.True(first != null);
        Engine.Run(0.2f);
        Assert.True(first == null);
        Engine.MouseDrag(new Vector3(6, -0.5f));
        Engine.Run(3.2f);
        Assert.True(second == null);
        Assert.True(Greyed(picker));
        Assert.False(Enabled<BoxCollider2D>(picker));
        Assert.True(Enabled<BoxCollider2D>(script.toActivate));
    }
}
