/*
 * Shows the banner when the patient-selection scene opens. Each patient button stores its number
 * under CHOSEN_PATIENT, hides the banner, tries the second interstitial chain and opens the
 * level-selection scene. Back, including the Escape key, hides the banner and returns to the
 * previous build index.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ChoosePatient : MonoBehaviour
{
    public GameObject[] PatientIcons;

    private void Start()
    {
        AdvertisementManager.instance.ShowAdMobBanner();
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            BackButtonPress();
        }
    }

    public void Patient1()
    {
        PlayBtnSound();

        PlayerPrefs.SetInt(Const.CHOSEN_PATIENT, 1);
        LoadNextScene();
    }

    public void Patient2()
    {
        PlayBtnSound();

        PlayerPrefs.SetInt(Const.CHOSEN_PATIENT, 2);
        LoadNextScene();
    }

    public void Patient3()
    {
        PlayBtnSound();

        PlayerPrefs.SetInt(Const.CHOSEN_PATIENT, 3);
        LoadNextScene();
    }

    public void BackButtonPress()
    {
        AdvertisementManager.instance.HideAdMobBanner();
        PlayBtnSound();
        // Assumes this scene directly follows the scene to return to in build order.
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex - 1);
    }

    public void LoadNextScene()
    {
        AdvertisementManager.instance.HideAdMobBanner();
        AdvertisementManager.instance.ShowChoosePatientInterstitial();
        // The value 2 tells UiChooseLevelScene that the player came from here, so its back action
        // returns to this scene.
        PlayerPrefs.SetInt(Const.CHOOSE_LEVEL_FROM_START, 2);
        SceneManager.LoadScene(Const.CHOOSE_LEVEL);
    }

    private void PlayBtnSound()
    {
        SoundManager.instance.PlayButtonSound();
    }
}
