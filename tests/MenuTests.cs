/*
 * Checks the menu scenes: the start menu's panels, ad calls, exit prompt and scene changes; the
 * rate and share buttons; the reminder set at launch; patient choice; and the level chooser with
 * its locks, pop-ups and back routing. Each test loads a scene with the persistent managers awake,
 * builds the menu component with the objects it needs and steps the engine. It then reads saved
 * preferences, the active scene name and the printed lines, using Last to pick the latest line
 * with a given prefix.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MenuTests : EngineTest
{
    string ActiveScene => SceneManager.GetActiveScene().name;

    /// <summary>
    /// The menu is built after the scene load, so its first frame runs in the start scene with the
    /// managers already running.
    /// </summary>
    UiStart StartMenu()
    {
        Managers();
        Enter("StartScene");
        UiStart ui = Scenes.Start();
        Engine.Step();
        return ui;
    }

    [Fact]
    public void StartMenuPanelsAndExit()
    {
        // With interstitial fill on, the escape press below shows an interstitial along with the
        // exit prompt.
        Heyzap.HeyzapAds.Fill = true;
        UiStart ui = StartMenu();
        Assert.StartsWith("admob: show banner", Last("admob:"));
        Button menu = Btn("Menu", ui.MenuPress, ui.gameObject);
        Button info = Btn("InfoButton", ui.InfoButtonPress, ui.MyMenu);
        Button back = Btn("Back", ui.OnBackButtonPress, ui.Info);

        // Opening the menu hides the banner and closing it shows the banner again. The sound
        // button's hit threshold is read only after one more frame.
        Engine.Click(menu);
        Assert.True(ui.MyMenu.activeSelf);
        Assert.StartsWith("admob: hide banner", Last("admob:"));
        Engine.Step();
        Assert.Equal(0.7f, ui.SoundButton.GetComponent<Image>().alphaHitTestMinimumThreshold);
        Engine.Click(info);
        Assert.True(ui.Info.activeSelf);
        Engine.Click(back);
        Assert.False(ui.Info.activeSelf);
        Engine.Click(menu);
        Assert.False(ui.MyMenu.activeSelf);
        Assert.StartsWith("admob: show banner", Last("admob:"));

        // With no panel open, escape shows the exit prompt; No closes it and Yes asks the device
        // to quit.
        Engine.Press(KeyCode.Escape);
        Engine.Step();
        Assert.Equal("heyzap: show interstitial", Last("heyzap:"));
        Assert.True(ui.Exit.activeSelf);
        ui.OnNoPress();
        Assert.False(ui.Exit.activeSelf);
        ui.OnYesPress();
        Assert.Equal("device: quit", Last("device:"));
        ui.PolicyPress();
        Assert.StartsWith("device: open https://", Last("device:"));
    }

    [Fact]
    public void EscapeClosesThePanelOverTheMenuBeforeTheMenu()
    {
        UiStart ui = StartMenu();
        ui.MenuPress();
        ui.LicensesButtonPress();
        // Escape closes only the topmost panel: licenses first, then the menu. Neither press opens
        // the exit prompt, because a panel was open each time.
        Engine.Press(KeyCode.Escape);
        Engine.Step();
        Assert.False(ui.Licenses.activeSelf);
        Assert.True(ui.MyMenu.activeSelf);
        Engine.Press(KeyCode.Escape);
        Engine.Step();
        Assert.False(ui.MyMenu.activeSelf);
        Assert.False(ui.Exit.activeSelf);
    }

    [Fact]
    public void StartMenuLeavesForTheOtherScenes()
    {
        UiStart ui = StartMenu();
        ui.ChooseLevelButtonPress();
        Engine.Step();
        // ChooseLvlFromStart is 1 when the chooser is reached from the start menu and 2 when
        // ChoosePatient leads there; the chooser's back button routes by it.
        Assert.Equal(1, PlayerPrefs.GetInt("ChooseLvlFromStart"));
        Assert.Equal("ChooseLevelScene", ActiveScene);

        // A fresh menu is built after each reload, and each press loads its scene on the next
        // frame.
        Enter("StartScene");
        Scenes.Start().PlayButtonPress();
        Engine.Step();
        Assert.Equal("ChoosePatientScene", ActiveScene);

        Enter("StartScene");
        Scenes.Start().GalleryButtonPress();
        Engine.Step();
        Assert.Equal("GalleryScene", ActiveScene);
    }

    [Fact]
    public void ChooseLevelBackReopensTheMenuOnce()
    {
        Managers();
        // The flag is set after the managers start and before the scene loads. The new menu then
        // opens with its panel shown and clears the flag to 0, so it reopens only once.
        PlayerPrefs.SetInt("ChooseLevelBack", 1);
        Enter("StartScene");
        UiStart ui = Scenes.Start();
        Engine.Step();
        Assert.True(ui.MyMenu.activeSelf);
        Assert.Equal(0, PlayerPrefs.GetInt("ChooseLevelBack"));
    }

    [Theory]
    [InlineData(RateMe.SelectStore.Google_Play, "https://play.google.com/store/apps/details?id=com.sampletoothstudio.toothclinic",
        "https://play.google.com/store/apps/developer?id=Sample+Tooth+Studio")]
    [InlineData(RateMe.SelectStore.Amazon_Store, "http://www.amazon.com/gp/mas/dl/android?p=com.sampletoothstudio.toothclinic",
        "http://www.amazon.com/gp/mas/dl/android?p=com.sampletoothstudio.toothclinic&showAll=1")]
    public void RateMoreAppsAndShare(RateMe.SelectStore store, string storePage, string developerPage)
    {
        // Each store choice gives its own app page and developer page. Share sends an Android text
        // intent whose extra text is the app page, and starting the activity is the last java line
        // printed.
        RateMe rate = Add<RateMe>("RateMe");
        rate.Store = store;
        Engine.Step();
        rate.OnButton_Rate();
        Assert.Equal("device: open " + storePage, Last("device:"));
        rate.OnButton_MoreApps();
        Assert.Equal("device: open " + developerPage, Last("device:"));
        rate.OnButton_Share();
        Assert.Contains("java: android.content.Intent.setAction(ACTION_SEND)", Log);
        Assert.Contains("java: android.content.Intent.setType(text/plain)", Log);
        Assert.Contains("java: android.content.Intent.putExtra(EXTRA_TEXT, " + storePage + ")", Log);
        Assert.Equal("java: currentActivity.startActivity(android.content.Intent)", Last("java:"));
    }

    [Fact]
    public void ReminderIsSetAtStart()
    {
        // Starting the managers alone schedules the repeating reminder through the Android plugin.
        Managers();
        Assert.Contains("java: com.myawesomenotifications.AlarmReceiver.setNotificationWithThreeDayRepetition"
            + "(Tooth Clinic, Your patients are waiting., currentActivity)", Log);
    }

    [Fact]
    public void ChoosePatient()
    {
        // With banner fill on, the chooser shows a banner. Choosing patient 2 stores 2 in
        // Chosen_Patient and ChooseLvlFromStart, hides the banner, shows the interstitial and
        // loads the level chooser on the next frame.
        GoogleMobileAds.Api.MobileAds.Fill = true;
        Managers();
        Enter("ChoosePatientScene");
        ChoosePatient choose = Add<ChoosePatient>("ChoosePatient");
        Engine.Step();
        Assert.StartsWith("admob: show banner", Last("admob: show banner"));
        Button patient2 = Btn("Patient2", choose.Patient2);
        Engine.Click(patient2);
        Assert.Equal(2, PlayerPrefs.GetInt("Chosen_Patient"));
        Assert.Equal(2, PlayerPrefs.GetInt("ChooseLvlFromStart"));
        Assert.Contains("admob: hide banner", Last("admob: hide"));
        Assert.Equal("admob: show interstitial admob-interstitial-2", Last("admob: show interstitial"));
        Engine.Step();
        Assert.Equal("ChooseLevelScene", ActiveScene);

        Enter("ChoosePatientScene");
        Add<ChoosePatient>("ChoosePatient");
        // Escape in the patient chooser needs two frames before the start scene is active.
        Engine.Press(KeyCode.Escape);
        Engine.Step();
        Engine.Step();
        Assert.Equal("StartScene", ActiveScene);
    }

    /// <summary>
    /// Builds the level chooser for patient 2 with unlocked stored as Level_Unlocked2. The six
    /// level buttons start non-interactable, so the chooser itself must enable the unlocked ones.
    /// The pop-up prefab carries a Probe, so a test can find the copy it spawns in Probe.Woken.
    /// </summary>
    UiChooseLevelScene ChooseLevel(int unlocked)
    {
        Managers();
        PlayerPrefs.SetInt("Chosen_Patient", 2);
        PlayerPrefs.SetInt("Level_Unlocked2", unlocked);
        Enter("ChooseLevelScene");
        GameObject scene = Scene();
        UiChooseLevelScene ui = Add<UiChooseLevelScene>("Canvas", scene);
        UnityEngine.Events.UnityAction[] presses =
        {
            ui.Level1ButtonPress, ui.Level2ButtonPress, ui.Level3ButtonPress,
            ui.Level4ButtonPress, ui.Level5ButtonPress, ui.Level6ButtonPress
        };
        ui.levels = new GameObject[6];
        for (int i = 0; i < 6; i++)
        {
            Button level = Btn("Level" + (i + 1), presses[i], ui.gameObject);
            level.interactable = false;
            ui.levels[i] = level.gameObject;
        }
        ui.BackBtn = Btn("Back", ui.BackButtonPress, ui.gameObject).gameObject;
        ui.PopUp = Obj("PopUp", ui.gameObject, false);
        Add<Image>("PopUpImage", ui.PopUp);
        // There is one pop-up sprite per level, indexed by level number minus one: level 3 shows
        // popup2.
        ui.PopUpSpr = new[] { Spr("popup0"), Spr("popup1"), Spr("popup2"), Spr("popup3"), Spr("popup4"), Spr("popup5") };
        GameObject popUpPref = Engine.Prefab("PopUpAnim");
        popUpPref.AddComponent<DestroyPopUp>();
        popUpPref.AddComponent<Probe>();
        ui.popUpPref = new[] { popUpPref };
        scene.SetActive(true);
        Engine.Step();
        return ui;
    }

    Button Level(UiChooseLevelScene ui, int n) => ui.levels[n - 1].GetComponent<Button>();

    [Fact]
    public void ChooseLevelUnlocksAndLoadsAtOnce()
    {
        // With 3 unlocked, levels 1 to 3 are enabled and level 4 is not. Level 1 loads the
        // diagnostics scene on the next frame, and the old scene's pop-up is destroyed with it.
        UiChooseLevelScene ui = ChooseLevel(3);
        Assert.True(Level(ui, 3).interactable);
        Assert.False(Level(ui, 4).interactable);
        GameObject popUp = ui.PopUp;
        Assert.True(Engine.Click(Level(ui, 1)));
        Engine.Step();
        Assert.True(popUp == null);
        Assert.Equal("DiagnosticsScene", ActiveScene);
    }

    [Fact]
    public void ChooseLevelShowsThePopUpThenLoads()
    {
        UiChooseLevelScene ui = ChooseLevel(3);
        // Level 3 shows the scene's own pop-up with its sprite, and while it shows, back and the
        // other levels can't be clicked. The cleaning scene loads between 4.9 and 5.1 seconds.
        Engine.Click(Level(ui, 3));
        Engine.Step();
        Assert.True(ui.PopUp.activeSelf);
        Assert.Equal("popup2", ui.PopUp.transform.GetChild(0).GetComponent<Image>().sprite.name);
        Assert.False(Engine.Click(ui.BackBtn.GetComponent<Button>()));
        Assert.False(Engine.Click(Level(ui, 1)));
        Engine.Run(4.9f);
        Assert.Equal("ChooseLevelScene", ActiveScene);
        Engine.Run(0.2f);
        Assert.Equal("CleaningScene", ActiveScene);
    }

    [Fact]
    public void ChooseLevelActivatesThePreloadedSceneUnderThePrefabPopUp()
    {
        UiChooseLevelScene ui = ChooseLevel(3);
        // Level 2 spawns exactly one prefab pop-up. The treatment scene is active by 5.1 seconds
        // while the copy survives the load, and the copy is gone within 6 more seconds.
        Engine.Click(Level(ui, 2));
        Engine.Step();
        GameObject popUp = Assert.Single(Probe.Woken);
        Engine.Run(5.1f);
        Assert.Equal("TreatmentScene", ActiveScene);
        Assert.True(popUp != null);
        Engine.Run(6f);
        Assert.True(popUp == null);
    }

    [Theory]
    [InlineData(2, "ChoosePatientScene", 0)]
    [InlineData(1, "StartScene", 1)]
    public void ChooseLevelBack(int fromStart, string scene, int chooseLevelBack)
    {
        // Back routes by ChooseLvlFromStart. With 2 it returns to the patient chooser and leaves
        // ChooseLevelBack at 0; with 1 it returns to the start scene and sets ChooseLevelBack to 1
        // so the start menu reopens its panel.
        UiChooseLevelScene ui = ChooseLevel(1);
        PlayerPrefs.SetInt("ChooseLvlFromStart", fromStart);
        Engine.Click(ui.BackBtn.GetComponent<Button>());
        Engine.Step();
        Assert.Equal(scene, ActiveScene);
        Assert.Equal(chooseLevelBack, PlayerPrefs.GetInt("ChooseLevelBack"));
    }
}
