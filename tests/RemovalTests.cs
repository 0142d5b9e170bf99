/*
 * Drives the tooth-removal and bracers steps end to end. Each test builds a scene with EngineTest
 * helpers, sets the script's public fields, calls Begin, then simulates drags and releases while
 * stepping engine time. It asserts on sprites, colliders, active flags and PlayerPrefs. The
 * fake-tooth tests share the slots field filled by FakeTooth, so FakeTooth must run before any
 * slot is read. Sprite returns null when a renderer has no sprite, and the sticker test uses that
 * to check a cleared tooth.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class RemovalTests : EngineTest
{
    /// <summary>
    /// Every tool here starts at the origin, and several tests assert that a tool's returned copy
    /// lands back on this point.
    /// </summary>
    static readonly Vector3 Start = Vector3.zero;

    /// <summary>
    /// The null-conditional yields null instead of throwing when the renderer has no sprite;
    /// TreatmentToolTests has a variant without it.
    /// </summary>
    static string Sprite(GameObject go) => go.GetComponent<SpriteRenderer>().sprite?.name;

    [Fact]
    public void PliersPullEachPieceOutAcrossTheBorder()
    {
        GameObject scene = Level("RemovalScene");
        GameObject pliers = Tool("Pliers", scene, Start);
        GameObject head = Obj("PliersHead", pliers);
        head.AddComponent<BoxCollider2D>().isTrigger = true;
        PliersTool script = head.AddComponent<PliersTool>();
        script.activateMe = NextTool(scene);
        script.pliers = new[] { Spr("closed"), Spr("open") };
        script.blackTooth = Obj("BlackTooth", scene);
        script.patients = Patients(scene);
        script.patientSpr = PatientSprites();
        // The border is scaled to 3 by 3 around x = 4, so it surrounds the piece that also sits at
        // x = 4; the piece is later carried back toward the origin.
        Target<BoxCollider2D>("Border", scene, new Vector3(4, 0)).transform.localScale = new Vector3(3, 3, 1);
        GameObject piece = Target<BoxCollider2D>("BlackStuff", script.blackTooth, new Vector3(4, 0));
        Obj("Hint", piece);
        GameObject hole = Obj("Hole", scene);
        hole.AddComponent<SpriteRenderer>().enabled = false;
        // The Hole renderer starts disabled and is expected to switch on once the piece is
        // grabbed, as asserted after the first drag.
        piece.AddComponent<ActivateSprite>().toActivate = hole;
        Begin(scene);

        // After 0.3 s over the piece, it is reparented to the head at a fixed local offset, the
        // pliers show the closed sprite and the first patient shows upset1.
        Drag(Start, new Vector3(4, -0.5f), 0.3f);
        Assert.Same(head.transform, piece.transform.parent);
        Assert.Equal(new Vector3(-0.265f, 0.374f), piece.transform.localPosition);
        Assert.Equal("closed", Sprite(pliers));
        Assert.Equal("upset1", Sprite(script.patients[0]));
        Assert.True(hole.GetComponent<SpriteRenderer>().enabled);
        // Dragging back toward the origin for 0.3 s destroys the piece, reopens the pliers, calms
        // the patient, greys the pliers and enables the next tool with its blink.
        Engine.MouseDrag(new Vector3(0, -0.5f));
        Engine.Run(0.3f);
        // A destroyed Unity object compares equal to null with ==, although the C# reference
        // itself is not null, so Assert.Null would not pass here.
        Assert.True(piece == null);
        Assert.Equal("open", Sprite(pliers));
        Assert.Equal("calm1", Sprite(script.patients[0]));
        Assert.True(Greyed(pliers));
        Assert.True(Enabled<BoxCollider2D>(script.activateMe) && Enabled<BlinkAnimation>(script.activateMe));
    }

    /// <summary>
    /// Slot targets built by the latest FakeTooth call; slot i sits at x = 3 + 3 * i.
    /// </summary>
    GameObject[] slots;

    /// <summary>
    /// Builds a draggable fake tooth tagged Tooth1 under tools, plus count hidden slots tagged
    /// MissingTooth. For count 2 the slots sit at x = 3 and x = 6. Each slot has a Hint child and a
    /// disabled renderer, which is switched on once a tooth lands there.
    /// </summary>
    FakeToothScript FakeTooth(GameObject scene, GameObject tools, int count)
    {
        GameObject tooth = Tool("FakeTooth1", tools, Start);
        tooth.tag = "Tooth1";
        FakeToothScript script = tooth.AddComponent<FakeToothScript>();
        GameObject missing = Obj("MissingTeeth", scene);
        slots = new GameObject[count];
        for (int i = 0; i < count; i++)
        {
            GameObject slot = slots[i] = Target<BoxCollider2D>("Slot" + i, missing, new Vector3(3 + 3 * i, 0), "MissingTooth");
            slot.GetComponent<SpriteRenderer>().enabled = false;
            Obj("Hint", slot);
        }
        return script;
    }

    [Fact]
    public void FakeTeethFillEverySlotThenTheNextToolsOpen()
    {
        GameObject scene = Level("BracersScene");
        GameObject tools = Obj("Tools", scene);
        FakeToothScript script = FakeTooth(scene, tools, 2);
        GameObject hidden = Obj("Bracers", scene, false);
        script.toActivate = new[] { NextTool(scene), hidden };
        Begin(scene);

        // First tooth into slot 0: its renderer turns on, ToothInPosition reads 1 and a fresh
        // blinking copy of the tooth appears at the origin as the first child of tools.
        Drag(Start, new Vector3(3, -0.5f), 0.3f);
        Release();
        Assert.True(slots[0].GetComponent<SpriteRenderer>().enabled);
        Assert.Equal(1, PlayerPrefs.GetInt("ToothInPosition"));
        GameObject copy = tools.transform.GetChild(0).gameObject;
        Assert.Equal(Start, copy.transform.position);
        Assert.True(Enabled<BlinkAnimation>(copy));
        // The second drag takes that copy from the origin into slot 1 at x = 6. With every slot
        // filled, both toActivate objects come on, the leftover tool is greyed with collider and
        // blink off, and the ToothInPosition key is deleted.
        Drag(Start, new Vector3(6, -0.5f), 0.3f);
        Release();
        Assert.True(Enabled<BoxCollider2D>(script.toActivate[0]) && Enabled<BlinkAnimation>(script.toActivate[0]));
        Assert.True(hidden.activeSelf);
        GameObject left = tools.transform.GetChild(0).gameObject;
        Assert.True(Greyed(left));
        Assert.False(Enabled<BoxCollider2D>(left) || Enabled<BlinkAnimation>(left));
        Assert.False(PlayerPrefs.HasKey("ToothInPosition"));
    }

    [Fact]
    public void LastFakeToothEndsTheRemovalLevel()
    {
        GameObject scene = Level("RemovalScene");
        GameObject tools = Obj("Tools", scene);
        // With a single slot, the first tooth placed is already the last one.
        FakeToothScript script = FakeTooth(scene, tools, 1);
        Button next = NextButton(scene);
        script.toActivate = new[] { next.gameObject };
        script.sucker = Obj("Sucker", scene);
        script.patients = Patients(scene);
        script.smilingSpr = Smiles();
        GameObject gap = Obj("Gap", scene);
        // The gum target sits at x = 1.5, between the start and the slot at x = 3.
        FakeToothRemoval removal = Target<BoxCollider2D>("Gum", scene, new Vector3(1.5f, 0)).AddComponent<FakeToothRemoval>();
        removal.deactivateMe = gap;
        Begin(scene);

        // Finishing the level hides the gap, turns off the gum collider, makes Next interactable,
        // hides the sucker and gives the first patient the smile1 sprite.
        Drag(Start, new Vector3(3, -0.5f), 0.3f);
        Release();
        Assert.False(gap.activeSelf);
        Assert.False(Enabled<BoxCollider2D>(removal.gameObject));
        Assert.True(next.interactable);
        Assert.False(script.sucker.activeSelf);
        Assert.Equal("smile1", Sprite(script.patients[0]));
    }

    [Fact]
    public void RetainerThenTwoSprays()
    {
        GameObject scene = Level("BracersScene");
        GameObject tools = Obj("Tools", scene);
        GameObject retainer = Tool("Retainer", tools, Start);
        GameObject target = Target<BoxCollider2D>("Retainer", scene, new Vector3(3, 0));
        // The target starts invisible; placing the retainer shows it, disables its collider, hides
        // the old retainer and enables the next tool.
        target.GetComponent<SpriteRenderer>().enabled = false;
        Obj("Hint", target);
        RetainerScript script = target.AddComponent<RetainerScript>();
        script.retainer = retainer;
        script.toDisable = Obj("OldRetainer", scene);
        script.toActivate = NextTool(scene);
        SprayRetainer spray = Target<BoxCollider2D>("PlacedRetainer", scene, new Vector3(3, 3)).AddComponent<SprayRetainer>();
        // Probe on the effect prefab records each spawned copy, so the test can read a spray
        // effect's particle settings through Probe.Woken.
        spray.sprayEffectPref = Engine.Prefab("SprayEffect");
        spray.sprayEffectPref.AddComponent<ParticleSystem>();
        spray.sprayEffectPref.AddComponent<Probe>();
        spray.SuckerObj = Obj("SuckerObj", scene);
        spray.patients = Patients(scene);
        spray.smilingSpr = Smiles();
        spray.bracersObj = new[] { Obj("Bracers", scene) };
        Button next = NextButton(scene);
        spray.toActivate = next.gameObject;
        // Two spray tools at y = -3 and y = -6; each gets the Spray tag only just before its own
        // drag.
        GameObject[] sprays = { Tool("Spray1", scene, new Vector3(0, -3)), Tool("Spray2", scene, new Vector3(0, -6)) };
        Begin(scene);

        Drag(Start, new Vector3(3, -0.5f), 0.3f);
        Release();
        Assert.True(target.GetComponent<SpriteRenderer>().enabled);
        Assert.False(Enabled<BoxCollider2D>(target));
        GameObject left = tools.transform.GetChild(0).gameObject;
        Assert.True(Greyed(left) && left.transform.position == Start && !Enabled<BoxCollider2D>(left));
        Assert.False(script.toDisable.activeSelf);
        Assert.True(Enabled<BoxCollider2D>(script.toActivate) && Enabled<BlinkAnimation>(script.toActivate));

        // Each spray is dragged to half a unit below the placed retainer at (3, 3). After both
        // sprays the sucker hides, the retainer greys and the bracers show; 1.2 s later the
        // bracers hide, the patient smiles and Next unlocks.
        foreach (GameObject s in sprays)
        {
            s.tag = "Spray";
            Drag(s.transform.position, new Vector3(3, 2.5f), 0.3f);
            Release();
        }
        // Probe.Woken is static, so index 0 is the earliest copy it holds.
        Assert.Equal(Color.cyan, Probe.Woken[0].GetComponent<ParticleSystem>().main.startColor);
        Assert.False(spray.SuckerObj.activeSelf);
        Assert.True(Greyed(spray.gameObject));
        Assert.True(spray.bracersObj[0].activeSelf);
        Engine.Run(1.2f);
        Assert.False(spray.bracersObj[0].activeSelf);
        Assert.Equal("smile1", Sprite(spray.patients[0]));
        Assert.True(next.interactable);
    }

    [Fact]
    public void StickersGoOnTheTeethAndShowLater()
    {
        // Chosen_Patient 2 and a stored sticker choice are set before the scene starts, and Begin
        // is expected to delete the sticker key.
        PlayerPrefs.SetInt("Chosen_Patient", 2);
        PlayerPrefs.SetInt("StickerSelectedTooth12", 5);
        GameObject scene = Level("BracersScene");
        GameObject stickers = Obj("Stickers", scene, false);
        GameObject tooth = Target<BoxCollider2D>("Tooth1", stickers, new Vector3(3, 0));
        tooth.AddComponent<TouchScaleDestroy>();
        SummonZircons summon = Obj("Summon", scene).AddComponent<SummonZircons>();
        summon.Stickers = stickers;
        summon.StickersSlider = Obj("Slider", scene);
        summon.StickersSlider.AddComponent<Animator>();
        summon.SuckerObj = Obj("SuckerObj", scene);
        // After Summon and 0.1 s, these two renderers are expected at sorting orders 5 and 6, in
        // array order.
        summon.SliderHide = new[] { Target<BoxCollider2D>("Zircon0", scene, new Vector3(0, 9)), Target<BoxCollider2D>("Zircon1", scene, new Vector3(3, 9)) };
        Button next = Btn("Next", summon.Summon, scene);
        next.interactable = false;
        summon.toActivate = next.gameObject;
        GameObject sticker = Tool("3", scene, Start);
        sticker.tag = "Sticker";
        sticker.GetComponent<SpriteRenderer>().sprite = Spr("star");
        Begin(scene);
        Assert.False(PlayerPrefs.HasKey("StickerSelectedTooth12"));

        // Summon unlocks Next, shows the stickers, hides the sucker and sets the slider's RollIt
        // flag; 0.1 s later the SummonZircons component has been destroyed.
        summon.Summon();
        Assert.True(next.interactable && stickers.activeSelf && !summon.SuckerObj.activeSelf);
        Assert.True(summon.StickersSlider.GetComponent<Animator>().GetBool("RollIt"));
        Engine.Run(0.1f);
        Assert.True(summon == null);
        // Managed fields of a destroyed component stay readable, so SliderHide can still be
        // reached through summon.
        Assert.Equal(5, summon.SliderHide[0].GetComponent<SpriteRenderer>().sortingOrder);
        Assert.Equal(6, summon.SliderHide[1].GetComponent<SpriteRenderer>().sortingOrder);

        // Dropping sticker 3 on Tooth1 stores 3 under the key, copies the star sprite onto the
        // tooth and retags it Stain. A new sticker named 3 is left at the origin as the scene's
        // last child.
        Drag(Start, new Vector3(3, -0.5f), 0.3f);
        Release();
        Assert.Equal(3, PlayerPrefs.GetInt("StickerSelectedTooth12"));
        Assert.Equal("star", Sprite(tooth));
        Assert.Equal("Stain", tooth.tag);
        GameObject copy = scene.transform.GetChild(scene.transform.childCount - 1).gameObject;
        Assert.Equal("3", copy.name);
        Assert.Equal(Start, copy.transform.position);

        // Tapping the stickered tooth destroys it. A replacement named Tooth1 with no sprite
        // becomes the first child of stickers, and the stored choice is removed.
        Engine.MouseDown(tooth.transform.position);
        Release();
        Assert.True(tooth == null);
        GameObject cleared = stickers.transform.GetChild(0).gameObject;
        Assert.Equal("Tooth1", cleared.name);
        Assert.Null(Sprite(cleared));
        Assert.False(PlayerPrefs.HasKey("StickerSelectedTooth12"));

        // In the whitening scene a stored choice of 3 selects ZirconSprites[3], z3, for the holder
        // named Tooth1 on the first step.
        PlayerPrefs.SetInt("StickerSelectedTooth12", 3);
        Enter("WhiteningScene");
        Decoration decoration = Obj("Decoration").AddComponent<Decoration>();
        decoration.ZirconSprites = new[] { Spr("z0"), Spr("z1"), Spr("z2"), Spr("z3") };
        decoration.ZirconsHolders = new[] { Target<BoxCollider2D>("Tooth1", null, Start) };
        Engine.Step();
        Assert.Equal("z3", Sprite(decoration.ZirconsHolders[0]));
    }
}
