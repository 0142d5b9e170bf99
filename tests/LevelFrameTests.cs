/*
 * Drives one treatment-level frame through its start-up, lamp pop-up, menus and scene changes.
 * Each test builds the scene objects by hand, activates the root and steps the engine clock. Build
 * wires the buttons to the UiStuff handlers and gives SceneStartUp three patient objects, so each
 * test checks what the frame does from its first frame on. Preferences saved beforehand choose the
 * patient and the unlocked level.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class LevelFrameTests : EngineTest
{
    SceneStartUp startUp;
    UiStuff ui;
    Button back, quit;

    /// <summary>
    /// Chosen_Patient is set to 2 before the scene wakes, so start-up shows the second patient and
    /// hides the first. The root stays inactive until every field is assigned, so the components
    /// wake only once the frame is complete.
    /// </summary>
    void Build(string sceneName)
    {
        PlayerPrefs.SetInt("Chosen_Patient", 2);
        Managers();
        Enter(sceneName);
        GameObject scene = Scene();
        ui = Frame(scene);
        back = Btn("Back", ui.OnBackBtnPress, ui.gameObject);
        quit = Btn("Quit", ui.OnQuitBtnPress, ui.gameObject);
        // With raycasting off, Engine.Click on back reports no click until the frame turns
        // raycasting back on after its intro.
        back.image.raycastTarget = quit.image.raycastTarget = false;
        ui.nextBtn = Btn("Next", ui.OnNextBtnPress, ui.gameObject).gameObject;
        ui.lampPopUp = Obj("LampPopUp", ui.gameObject, false);
        ui.lightSwitch = Btn("LightSwitch", ui.TouchLamp, ui.gameObject).gameObject;
        ui.myLight = Obj("Light", scene, false);
        GameObject hint = Obj("Hint", ui.gameObject, false);
        hint.AddComponent<Image>();
        // The hint is the only entry in deactivate, and the test expects it shown along with the
        // lamp pop-up.
        ui.deactivate = new[] { hint };
        GameObject tool = Obj("Mirror", ui.tools);
        tool.AddComponent<SpriteRenderer>();
        tool.AddComponent<BlinkAnimation>().enabled = false;
        tool.AddComponent<BoxCollider2D>().enabled = false;
        ui.toActivate = tool;

        GameObject startUpObj = Obj("SceneStartUp", scene);
        startUp = startUpObj.AddComponent<SceneStartUp>();
        startUp.Patient1 = Obj("Patient1", scene);
        startUp.Patient2 = Obj("Patient2", scene, false);
        startUp.Patient3 = Obj("Patient3", scene, false);
        startUp.BackNQuit = new[] { back.gameObject, quit.gameObject };
        scene.SetActive(true);
        Engine.Step();
    }

    [Fact]
    public void LevelFrameStartsTheLevelAndMovesOn()
    {
        Build("TreatmentScene");
        Assert.False(startUp.Patient1.activeSelf);
        Assert.True(startUp.Patient2.activeSelf);
        // At 4.5 seconds the lamp pop-up is still hidden and back can't be clicked. By 4.7 seconds
        // the pop-up and hint are shown, and by 5.1 seconds back and quit take raycasts again.
        Engine.Run(4.5f);
        Assert.False(ui.lampPopUp.activeSelf);
        Assert.False(Engine.Click(back));
        Engine.Run(0.2f);
        Assert.True(ui.lampPopUp.activeSelf);
        Assert.True(ui.deactivate[0].activeSelf);
        Engine.Run(0.4f);
        Assert.True(back.image.raycastTarget && quit.image.raycastTarget);

        // Touching the lamp hides the switch and the pop-up, lights the scene, and shows the bar
        // and tools. It also wakes the first tool's collider and blink, and stores FirstTime as 1.
        Engine.Click(ui.lightSwitch.GetComponent<Button>());
        Assert.False(ui.lightSwitch.activeSelf);
        Assert.False(ui.lampPopUp.activeSelf);
        Assert.True(ui.myLight.activeSelf && ui.slideBar.activeSelf && ui.tools.activeSelf);
        Assert.True(ui.toActivate.GetComponent<BoxCollider2D>().enabled);
        Assert.True(ui.toActivate.GetComponent<BlinkAnimation>().enabled);
        Assert.Equal(1, PlayerPrefs.GetInt("FirstTime"));

        ui.ResetFillBar();
        Assert.Equal(0f, ui.fillBarFull.fillAmount);

        // Escape first closes the open quit menu. With nothing open it opens the back menu, and a
        // third press closes that.
        Engine.Click(quit);
        Assert.True(ui.quitMenu.activeSelf);
        Engine.Press(KeyCode.Escape);
        Engine.Step();
        Assert.False(ui.quitMenu.activeSelf);
        Engine.Press(KeyCode.Escape);
        Engine.Step();
        Assert.True(ui.backMenu.activeSelf);
        Engine.Press(KeyCode.Escape);
        Engine.Step();
        Assert.False(ui.backMenu.activeSelf);

        // Next raises Level_Unlocked2 from 1 to 3 in the treatment scene and shows the pop-up
        // animation. The cleaning scene then loads between 4.9 and 5.1 seconds later.
        PlayerPrefs.SetInt("Level_Unlocked2", 1);
        Engine.Click(ui.nextBtn.GetComponent<Button>());
        Assert.Equal(3, PlayerPrefs.GetInt("Level_Unlocked2"));
        Assert.True(ui.popUpAnim.activeSelf);
        Engine.Run(4.9f);
        Assert.Equal("TreatmentScene", SceneManager.GetActiveScene().name);
        Engine.Run(0.2f);
        Assert.Equal("CleaningScene", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void QuitYesGoesToTheStartScene()
    {
        Build("TreatmentScene");
        ui.OnQuitBtnPress();
        ui.OnYesBtnPress();
        Engine.Step();
        Assert.Equal("StartScene", SceneManager.GetActiveScene().name);
    }

    [Theory]
    [InlineData("TreatmentScene", "DiagnosticsScene")]
    [InlineData("DiagnosticsScene", "ChooseLevelScene")]
    public void BackYesLoadsThePreviousLevel(string level, string previous)
    {
        Build(level);
        // After one more frame, back takes raycasts only in the diagnostics scene; the treatment
        // frame still holds it off during its intro.
        Engine.Step();
        Assert.Equal(level == "DiagnosticsScene", back.image.raycastTarget);
        ui.OnBackBtnPress();
        Assert.True(ui.backMenu.activeSelf);
        // Confirming back loads the scene before this one and records BackPressed as 1.
        ui.OnBackBtnYesPress();
        Engine.Step();
        Assert.Equal(previous, SceneManager.GetActiveScene().name);
        Assert.Equal(1, PlayerPrefs.GetInt("BackPressed"));
    }

    [Fact]
    public void WhiteningNeverRaisesTheUnlockedLevel()
    {
        Build("WhiteningScene");
        // Next in the whitening scene leaves Level_Unlocked2 at 2, unlike the raise in the
        // treatment scene.
        PlayerPrefs.SetInt("Level_Unlocked2", 2);
        ui.OnNextBtnPress();
        Assert.Equal(2, PlayerPrefs.GetInt("Level_Unlocked2"));
    }
}
