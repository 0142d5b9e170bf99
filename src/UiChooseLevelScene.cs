/*
 * Level-selection screen for the chosen patient. Start enables the first N level buttons, where N
 * is stored under LEVEL_UNLOCKED plus the patient number. Each level button runs LoadLvl, which
 * locks input, may show a popup for 5 seconds, then loads the level scene. Back returns to either
 * of two scenes depending on the CHOOSE_LEVEL_FROM_START flag.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class UiChooseLevelScene : MonoBehaviour
{
    public GameObject[] levels;

    public GameObject BackBtn;

    [Space]
    public Sprite[] PopUpSpr;

    [Space]
    public GameObject PopUp;

    [Space]
    public GameObject[] popUpPref;

    AsyncOperation asy;
    /// <summary>
    /// Set to false once a level starts loading, so Back is ignored while the popup is waiting.
    /// </summary>
    private bool clicable;
    private int patientChosen;

    private void Start()
    {

        clicable = true;
        // Defaults to patient 1 when nothing has been chosen yet.
        patientChosen = PlayerPrefs.GetInt(Const.CHOSEN_PATIENT, 1);

        if (PlayerPrefs.GetInt(Const.LEVEL_UNLOCKED + (patientChosen), 0) != 0)
        {
            // With a stored value of 3, buttons 0 to 2 become interactable. The value must not
            // exceed levels.Length.
            for (int i = 0; i < PlayerPrefs.GetInt(Const.LEVEL_UNLOCKED + (patientChosen)); i++)
            {
                levels[i].GetComponent<Button>().interactable = true;
            }
        }
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            BackButtonPress();
        }
    }

    public void BackButtonPress()
    {
        // PlayBtnSound resets CHOOSE_LEVEL_BACK to 0, so it must run before the else branch sets
        // that key to 1.
        PlayBtnSound();
        if (clicable)
        {
            if (PlayerPrefs.GetInt(Const.CHOOSE_LEVEL_FROM_START, 0) == 2)  // 2 value is set if player clicked on the Start button on previous scene which leads to Choose patient scene
            {
                SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex - 1);
            }
            else  // player clicked on the Choose Level button so after clicking back arrow player should stay on Choose patient scene, so logic is below
            {
                PlayerPrefs.SetInt(Const.CHOOSE_LEVEL_BACK, 1);
                SceneManager.LoadScene(Const.START_SCENE);
            }
        }
    }

    public void Level1ButtonPress()
    {
        PlayBtnSound();

        // Sprite index 0 destroys the popup and loads the level at once, with no 5-second wait.
        StartCoroutine(LoadLvl(0, Const.DIAGNOSTICS, 0));

    }

    public void Level2ButtonPress()
    {
        PlayBtnSound();

        StartCoroutine(LoadLvl(1, Const.TREATMENT, 0));
    }

    public void Level3ButtonPress()
    {
        PlayBtnSound();

        StartCoroutine(LoadLvl(2, Const.CLEANING, 0));
    }

    public void Level4ButtonPress()
    {
        PlayBtnSound();

        // Sprite index 3 is odd, so REMOVAL preloads in the background while popup prefab 1 shows
        // for 5 seconds.
        StartCoroutine(LoadLvl(3, Const.REMOVAL, 1));
    }

    public void Level5ButtonPress()
    {
        PlayBtnSound();

        StartCoroutine(LoadLvl(4, Const.BRACERS, 0));
    }

    public void Level6ButtonPress()
    {
        PlayBtnSound();

        StartCoroutine(LoadLvl(5, Const.WHITENING, 2));
    }

    private void PlayBtnSound()
    {
        // Every button press clears CHOOSE_LEVEL_BACK. Only the back route through START_SCENE
        // sets it again.
        PlayerPrefs.SetInt(Const.CHOOSE_LEVEL_BACK, 0);
        SoundManager.instance.PlayButtonSound();
    }

    IEnumerator LoadLvl(int sprIndex, string lvlName, int prefIndex)  //ovo su parametri methode LoadLvl
    {
        PlayerPrefs.SetInt(Const.BACK_PRESSED, 0);
        // Even sprite indices (0, 2, 4) use the shared PopUp with a sprite from PopUpSpr and a
        // synchronous load. Odd indices (1, 3, 5) instantiate a popup prefab and preload the
        // scene.
        bool notExtra = sprIndex % 2 == 0;

        if (!notExtra)
        {
            asy = SceneManager.LoadSceneAsync(lvlName);
            // The preloaded scene is held back from activating until the popup wait ends.
            asy.allowSceneActivation = false;
        }

        clicable = false;
        // Turning off raycasts on Back and on every level button stops further clicks from
        // starting a second load.
        BackBtn.GetComponent<Image>().raycastTarget = false;

        foreach (GameObject item in levels)
        {
            item.GetComponent<Image>().raycastTarget = false;
        }


        if (sprIndex == 0)//ako je na pocetku, prvi index gde su slike
        {
            Destroy(PopUp);
        }
        else
        {
            if (notExtra)
            {
                PopUp.transform.GetChild(0).GetComponent<Image>().sprite = PopUpSpr[sprIndex];
                PopUp.SetActive(true);
            }
            else
            {
                // Spawns the prefab at the prefab's own stored position and rotation.
                Instantiate(popUpPref[prefIndex], popUpPref[prefIndex].transform.position, popUpPref[prefIndex].transform.rotation);
            }

            yield return new WaitForSeconds(5);
        }

        if (notExtra)
        {
            SceneManager.LoadScene(lvlName);
        }
        else
        {
            // Lets the preloaded scene activate now that the popup time is over.
            asy.allowSceneActivation = true;
        }
    }
}
