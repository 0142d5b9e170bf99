/*
 * Covers the whitening laser, the zoom-limited laser line, photo saving and sharing, the patient
 * blink and the gallery. The laser test runs the four colour buttons in order. Each opens its
 * pop-up and locks the other UI until the matching stain is cleared, then shrinks its group to
 * zero scale; after the last colour the gun greys and Next unlocks. Photo tests read the saved PNG
 * from Folder, check the logged Android calls and delete the files afterwards.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class WhiteningTests : EngineTest
{
    const string Folder = "/mnt/sdcard/DCIM/Tooth Clinic/";
    /// <summary>
    /// Stain names in colour-button order; each pop-up group holds its own stain plus the next
    /// colour's, which stays at full alpha under the green laser.
    /// </summary>
    static readonly string[] Stains = { "GreenStain", "PinkStain", "RedStain", "BlueStain" };

    [Fact]
    public void LaserCleansEachColourInTurn()
    {
        GameObject scene = Level("WhiteningScene");
        ButtonsUI ui = Obj("Colours", scene).AddComponent<ButtonsUI>();
        for (int i = 1; i <= 4; i++)
        {
            // Copied per iteration so each lambda captures its own colour, 1 to 4, instead of the
            // shared loop variable.
            int colour = i;
            Btn("Colour" + i, () => ui.ChangeColor(colour), ui.gameObject);
        }
        GameObject holder = Tool("LaserGun", scene, new Vector3(0, -3));
        BacteriaTrigger tip = Obj("Tip", holder).AddComponent<BacteriaTrigger>();
        tip.gameObject.AddComponent<CircleCollider2D>().isTrigger = true;
        ui.bacteriaTrigger = tip;
        tip.buttonUI = ui;
        // The laser and effect objects are shared by the buttons UI and the trigger, so settings
        // made by one are seen by the other.
        ui.laser = tip.laser = Obj("Laser", holder, false);
        tip.laser.AddComponent<SpriteRenderer>();
        tip.laser.AddComponent<Animator>();
        ui.laserEffect = tip.laserEffect = Obj("LaserEffect", scene).AddComponent<ParticleSystem>();
        var popUps = new GameObject[4];
        for (int i = 0; i < 4; i++) popUps[i] = Obj("PopUp" + i, scene, false);
        ui.greenStainPopUp = popUps[0];
        ui.pinkStainPopUp = popUps[1];
        ui.redStainPopUp = popUps[2];
        ui.blueStainPopUp = popUps[3];
        ui.greenLaser = Spr("green");
        ui.scope = Obj("Scope", scene, false);
        ui.QuitBack = tip.QuitBack = new[] { Add<Image>("Quit", scene) };
        ui.toolsDuringLaser = tip.toolsDuringLaser = new[] { Obj("Brush", scene) };
        ui.toolsDuringLaser[0].AddComponent<BlinkAnimation>();
        tip.sucker = Obj("Sucker", scene);
        Button next = NextButton(scene);
        tip.nextBtn = next.gameObject;
        tip.patients = Patients(scene);
        tip.patientSpr = new[] { Spr("white1"), Spr("white2"), Spr("white3") };
        var groups = new GameObject[4];
        for (int i = 0; i < 4; i++)
        {
            groups[i] = Obj("Group" + i, popUps[i]);
            Target<CircleCollider2D>(Stains[i], groups[i], new Vector3(3 + 3 * i, 0), "Stain");
            // (i + 1) % 4 wraps, so group 3 holds BlueStain plus GreenStain.
            Target<CircleCollider2D>(Stains[(i + 1) % 4], groups[i], new Vector3(3 + 3 * i, 3), "Stain");
        }
        GameObject germ = Target<CircleCollider2D>("Germ", scene, new Vector3(0, 6), "Bacteria");
        Begin(scene);

        // For each colour, clicking its button disables that button and shows its pop-up and the
        // scope. It also locks Quit, the brush and the buttons, while the gun's collider and blink
        // turn on.
        for (int c = 1; c <= 4; c++)
        {
            Engine.Click(ui.transform.GetChild(c - 1).GetComponent<Button>());
            Assert.False(ui.transform.GetChild(c - 1).GetComponent<Button>().interactable);
            Assert.True(popUps[c - 1].activeSelf && ui.scope.activeSelf);
            Assert.False(ui.isInteractable || ui.QuitBack[0].raycastTarget || ui.toolsDuringLaser[0].activeSelf);
            Assert.True(Enabled<BoxCollider2D>(holder) && Enabled<BlinkAnimation>(holder));
            Transform stain = groups[c - 1].transform.GetChild(0), other = groups[c - 1].transform.GetChild(1);
            Engine.Run(2f);
            // Only for green: the laser sprite and effect colour turn green and the pop-up scales
            // to 0.58. The germ fades to 0.8–0.9 under 0.3 s of laser, and 0.5 s on the next
            // colour's stain leaves it at full alpha.
            if (c == 1)
            {
                Assert.Equal("green", tip.laser.GetComponent<SpriteRenderer>().sprite.name);
                Assert.Equal(Color.green, ui.laserEffect.main.startColor);
                Assert.Equal(new Vector3(0.58f, 0.58f, 0.58f), popUps[0].transform.localScale);
                Drag(holder.transform.position, germ.transform.position + new Vector3(0, -0.5f), 0.3f);
                Assert.InRange(Alpha(germ), 0.8f, 0.9f);
                Engine.MouseDrag(other.position + new Vector3(0, -0.5f));
                Engine.Run(0.5f);
                Assert.Equal(1f, Alpha(other.gameObject));
                Release();
                Engine.Run(2f);
            }
            // 0.8 s on the matching stain hides it and unlocks the UI, removing the brush's
            // BlinkAnimation; 2 s later the group's scale is zero.
            Drag(holder.transform.position, stain.position + new Vector3(0, -0.5f), 0.8f);
            Release();
            Assert.False(stain.gameObject.activeSelf);
            Assert.True(ui.isInteractable && ui.QuitBack[0].raycastTarget && ui.toolsDuringLaser[0].activeSelf);
            Assert.Null(ui.toolsDuringLaser[0].GetComponent<BlinkAnimation>());
            Engine.Run(2f);
            Assert.Equal(Vector3.zero, groups[c - 1].transform.localScale);
        }
        // After blue, the first patient shows white1, the gun is greyed, Next is interactable, and
        // the buttons and sucker are hidden.
        Assert.Equal("white1", tip.patients[0].GetComponent<SpriteRenderer>().sprite.name);
        Assert.True(Greyed(holder));
        Assert.True(next.interactable);
        Assert.False(ui.gameObject.activeSelf || tip.sucker.activeSelf);
    }

    [Fact]
    public void LaserShowsOnlyInsideTheZoom()
    {
        GameObject scene = Level("WhiteningScene");
        GameObject holder = Tool("LaserGun", scene, Vector3.zero);
        LineRendererScript line = Obj("Line", holder).AddComponent<LineRendererScript>();
        line.gameObject.AddComponent<BoxCollider2D>().isTrigger = true;
        line.laser = Obj("Laser", scene, false);
        // The laser shows only while the line is inside the EndOfZoom trigger at x = 3.
        Target<BoxCollider2D>("Zoom", scene, new Vector3(3, 0), "EndOfZoom");
        Begin(scene);
        Drag(Vector3.zero, new Vector3(3, -0.5f), 0.2f);
        Assert.True(line.laser.activeSelf);
        Engine.MouseDrag(new Vector3(0, -0.5f));
        Engine.Run(0.2f);
        Assert.False(line.laser.activeSelf);
    }

    /// <summary>
    /// Builds a preview scene holding a Save component. Sound 1 lets the sound asserted later play.
    /// </summary>
    Save Photo()
    {
        PlayerPrefs.SetInt("Sound", 1);
        GameObject scene = Level("PreviewScene");
        Save save = Obj("Save", scene).AddComponent<Save>();
        save.CrossBtn = Btn("Cross", () => { }, scene);
        save.FlashLight = Obj("Flash", scene, false);
        save.ObjectsToDisable = new[] { Obj("Buttons", scene) };
        Begin(scene);
        return save;
    }

    static string NewPhoto() => Directory.GetFiles(Folder, "Tooth Clinic *.png")[0];

    [Fact]
    public void PhotoIsSavedAndScanned()
    {
        Save save = Photo();
        // SaveImg hides the buttons and cross at once. After one step the PNG exists at screen
        // size, and a media scan has been requested for its path.
        save.SaveImg();
        Assert.False(save.ObjectsToDisable[0].activeSelf || save.CrossBtn.gameObject.activeSelf);
        Engine.Step();
        string path = NewPhoto();
        try
        {
            var texture = new Texture2D(1, 1, TextureFormat.RGB24, false);
            Assert.True(texture.LoadImage(File.ReadAllBytes(path)));
            Assert.Equal((Screen.width, Screen.height), (texture.width, texture.height));
            Assert.Equal("java: android.media.MediaScannerConnection.scanFile(getApplicationContext, [" + path + "], null, null)", Last("java:"));
            // At 0.15 s the flash is on but no sound plays; by 0.3 s the sound plays; by 0.6 s the
            // buttons return and the flash is off.
            Engine.Run(0.15f);
            Assert.True(save.FlashLight.activeSelf);
            Assert.False(SoundSource.isPlaying);
            Engine.Run(0.15f);
            Assert.True(SoundSource.isPlaying);
            Engine.Run(0.3f);
            Assert.True(save.ObjectsToDisable[0].activeSelf);
            Assert.False(save.FlashLight.activeSelf);
        }
        finally
        {
            File.Delete(path);
        }
    }

    [Fact]
    public void SharedPhotoGoesToAChooser()
    {
        Save save = Photo();
        // Cleared so sharing runs without a cross button; the photo is written and then passed to
        // the share intent in the logged calls, ending with the chooser start.
        save.CrossBtn = null;
        save.ShareImage();
        Engine.Run(0.65f);
        string path = NewPhoto();
        File.Delete(path);
        Assert.Contains("java: android.content.Intent.setType(image/*)", Log);
        Assert.Contains("java: android.content.Intent.putExtra(EXTRA_SUBJECT, Tooth Clinic)", Log);
        Assert.Contains("java: android.content.Intent.putExtra(EXTRA_TITLE, " + Path.GetFileName(path) + ")", Log);
        Assert.Contains("java: java.io.File.<init>(" + path + ")", Log);
        Assert.Contains("java: android.content.Intent.putExtra(EXTRA_STREAM, fromFile)", Log);
        Assert.Contains("java: android.content.Intent.createChooser(android.content.Intent, Tooth Clinic)", Log);
        Assert.Equal("java: currentActivity.startActivity(createChooser)", Last("java:"));
    }

    [Fact]
    public void BlinkAnimBlinksEveryThreeSeconds()
    {
        // The patient's first child turns on just after 3 s and off again by 3.55 s.
        Managers();
        GameObject patient = Patients(null)[0];
        patient.AddComponent<BlinkAnim>();
        Engine.Run(3.05f);
        Assert.True(patient.transform.GetChild(0).gameObject.activeSelf);
        Engine.Run(0.5f);
        Assert.False(patient.transform.GetChild(0).gameObject.activeSelf);
    }

    [Fact]
    public void GalleryListsThePhotosNewestFirst()
    {
        GoogleMobileAds.Api.MobileAds.Fill = true;
        Directory.CreateDirectory(Folder);
        var files = new string[3];
        for (int i = 0; i < 3; i++)
        {
            files[i] = Folder + "gallery test " + i + ".png";
            File.WriteAllBytes(files[i], new Texture2D(4, 4, TextureFormat.RGB24, false).EncodeToPNG());
            // Write times are 10, 9 and 8 minutes ago, so files[2] is the newest and should become
            // the gallery's first child.
            File.SetLastWriteTime(files[i], DateTime.Now.AddMinutes(i - 10));
        }
        try
        {
            Managers();
            Enter("GalleryScene");
            GameObject scene = Scene();
            GalleryManager gallery = Obj("Gallery", scene).AddComponent<GalleryManager>();
            gallery.content = Obj("Content", scene).transform;
            gallery.imagePrefab = Engine.Prefab("Thumbnail");
            gallery.imagePrefab.AddComponent<Image>();
            gallery.imagePrefab.AddComponent<Button>();
            gallery.previewPanel = Obj("Preview", scene, false);
            gallery.selectedImage = Obj("Selected", gallery.previewPanel);
            gallery.selectedImage.AddComponent<Image>();
            UiGalery ui = Obj("UI", scene).AddComponent<UiGalery>();
            ui.PreviewPanel = gallery.previewPanel;
            ui.BackButton = Obj("Back", gallery.previewPanel);
            Begin(scene);
            // One step after Begin the gallery has a thumbnail for each of the three files.
            Engine.Step();

            Assert.Equal(3, gallery.content.childCount);
            Button newest = gallery.content.GetChild(0).GetComponent<Button>();
            Assert.NotNull(newest.image.sprite);
            Engine.Click(newest);
            Assert.True(gallery.previewPanel.activeSelf);
            Assert.Same(newest.image.sprite, gallery.selectedImage.GetComponent<Image>().sprite);
            // Sharing from the preview targets files[2], the newest photo opened above.
            gallery.ShareImg();
            Assert.Contains("java: java.io.File.<init>(" + files[2] + ")", Log);
            Assert.Equal("java: currentActivity.startActivity(createChooser)", Last("java:"));
            // The first Escape closes the preview. The second hides the banner, shows interstitial
            // 3 and, one step later, returns to StartScene.
            Engine.Press(KeyCode.Escape);
            Engine.Step();
            Assert.False(gallery.previewPanel.activeSelf);
            Engine.Press(KeyCode.Escape);
            Engine.Step();
            Assert.StartsWith("admob: hide banner", Last("admob: hide"));
            Assert.Equal("admob: show interstitial admob-interstitial-3", Last("admob: show interstitial"));
            Engine.Step();
            Assert.Equal("StartScene", SceneManager.GetActiveScene().name);
        }
        finally
        {
            // Runs even when an assert fails, so the written files never stay in Folder.
            foreach (string file in files) File.Delete(file);
        }
    }
}
