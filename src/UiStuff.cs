/*
 * Drives a gameplay scene's UI: the back and quit dialogs, the lamp that starts the procedure, and
 * moving on to the next scene. Start stores the static instance and starts Clicable. After the
 * intro delay, Clicable calls AfterStart to enable the controls and only then lets Escape work.
 * Opening a dialog raises the canvas sorting order, pauses the suction sound and forces the light
 * on. Closing it undoes this, and turns the light off again unless TouchLamp switched it on.
 * OnNextBtnPress saves progress for the current patient and preloads the next scene, which
 * activates after a timed pop-up.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class UiStuff : MonoBehaviour
{
    [SerializeField] public GameObject quitMenu;

    [Space] [SerializeField] public GameObject backMenu;

    [Space] [SerializeField] public GameObject nextBtn;

    [Space] [SerializeField] public GameObject popUpAnim;
    
    [Space] [SerializeField] public GameObject waterInMouth;

    [Space] [SerializeField] public GameObject myLight;

    [Space] [SerializeField] public GameObject lightSwitch;

    [Space] [SerializeField] public GameObject toActivate;

    [Space] [SerializeField] public GameObject[] deactivate;
    
    [Space] [SerializeField] public AudioSource suckerObjAS;
    
    [Space] [SerializeField] public GameObject lampPopUp;

    [Space] [SerializeField] public GameObject slideBar;

    [Space] [SerializeField] public GameObject tools;

    [Space] [SerializeField] public Image fillBarFull;

    [Space] [SerializeField] public GameObject suckerBlink;

    [HideInInspector] public static UiStuff instance;
    private AsyncOperation asy;
    /// <summary>
    /// Escape is only handled while this is true. It is false during the intro and after Next is
    /// pressed.
    /// </summary>
    private bool clicable;
    /// <summary>
    /// Only TouchLamp sets this. It tells the dialog close handlers to leave myLight on.
    /// </summary>
    private bool lightActive;
    private float timer;

    /// <summary>
    /// Runs once after the intro delay. The lamp tip shows until the first TouchLamp sets
    /// FIRST_TIME. The deactivate entries are switched on here, and OnNextBtnPress makes them
    /// unclickable again.
    /// </summary>
    private void AfterStart()
    {
        if (lampPopUp != null)
        {
            if (PlayerPrefs.GetInt(Const.FIRST_TIME, 0) != 0)
            {
                lampPopUp.SetActive(false);
            }
            else
            {
                lampPopUp.SetActive(true);
            }
        }

        foreach (GameObject toActive in deactivate)
        {
            toActive.SetActive(true);
        }

        if (lightSwitch != null)
        {
            lightSwitch.GetComponent<Image>().raycastTarget = true;
        }

        if (suckerBlink != null)
        {
            suckerBlink.SetActive(true);
        }
    }

    private void Update()
    {
        // Escape closes whichever dialog is open, checking the back dialog first. If neither is
        // open, it opens the back dialog.
        if (Input.GetKeyDown(KeyCode.Escape) && clicable)
        {
            if (backMenu.activeInHierarchy)
            {
                OnBackBtnNoPress();
            }
            else if (quitMenu.activeInHierarchy)
            {
                OnNoBtnPress();
            }
            else
            {
                OnBackBtnPress();
            }
        }
    }

    private void Start()
    {
        instance = this;
        StartCoroutine(Clicable());
    }

    public void ResetFillBar()
    {
        fillBarFull.fillAmount = 0f;
        fillBarFull.gameObject.SetActive(true);
    }

    public void OnQuitBtnPress()
    {
        // The order is set to 11 and then to 15 in the same call, so only 15 is in effect when the
        // frame renders.
        GetComponent<Canvas>().sortingOrder = 11;
        SoundManager.instance.StopSound();
        suckerPause();
        if (myLight != null)
        {
            myLight.SetActive(true);
        }

        GetComponent<Canvas>().sortingOrder = 15;
        PlayBtnSound();
        quitMenu.SetActive(true);
    }

    public void OnYesBtnPress()
    {
        // Clearing BACK_PRESSED makes the start delays apply again in the next scene.
        PlayerPrefs.SetInt(Const.BACK_PRESSED, 0);
        PlayBtnSound();
        SceneManager.LoadScene(Const.START_SCENE);
    }

    public void OnNoBtnPress()
    {
        GetComponent<Canvas>().sortingOrder = 2;
        PlayBtnSound();
        suckerPlay();
        if (suckerObjAS != null)
        {
            suckerObjAS.Play();
        }

        if (!lightActive)
        {
            if (myLight != null)
            {
                myLight.SetActive(false);
            }
        }

        GetComponent<Canvas>().sortingOrder = 2;

        quitMenu.SetActive(false);
    }

    public void OnBackBtnPress()
    {
        GetComponent<Canvas>().sortingOrder = 11;
        PlayBtnSound();
        suckerPause();
        if (myLight != null)
        {
            myLight.SetActive(true);
        }

        GetComponent<Canvas>().sortingOrder = 15;
        backMenu.SetActive(true);
    }

    public void OnBackBtnYesPress()
    {
        // Marks a backward move, so the earlier scene's SceneStartUp and Clicable skip their
        // waits. Diagnostics returns to CHOOSE_LEVEL, and every other scene goes to the previous
        // build index.
        PlayerPrefs.SetInt(Const.BACK_PRESSED, 1);
        SoundManager.instance.StopSound();
        PlayBtnSound();
        if (SceneManager.GetActiveScene().name.Equals(Const.DIAGNOSTICS))
        {
            SceneManager.LoadScene(Const.CHOOSE_LEVEL);
        }
        else
        {
            SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex - 1);
        }
    }

    public void OnBackBtnNoPress()
    {
        GetComponent<Canvas>().sortingOrder = 11;
        PlayBtnSound();
        suckerPlay();

        if (!lightActive)
        {
            if (myLight != null)
            {
                myLight.SetActive(false);
            }
        }

        GetComponent<Canvas>().sortingOrder = 2;

        backMenu.SetActive(false);
    }

    public void OnNextBtnPress()
    {
        PlayerPrefs.SetInt(Const.BACK_PRESSED, 0);
        SoundManager.instance.StopSound();
        // Escape and clicks on the deactivate entries are turned off so nothing interrupts the
        // transition.
        clicable = false;
        foreach (GameObject item in deactivate)
        {
            item.GetComponent<Image>().raycastTarget = false;
        }

        PlayBtnSound();

        if (popUpAnim != null)
        {
            popUpAnim.SetActive(true);
            // The next scene preloads only now: a held preload would block the back and quit
            // loads. After 5 s EnableNextLevel activates it; without popUpAnim nothing preloads.
            StartCoroutine(LoadNextScene());
            StartCoroutine(EnableNextLevel(5f));
        }

        // Progress is stored per patient under LEVEL_UNLOCKED plus the patient number, and the
        // saved value is buildIndex - 2. For example, build index 5 stores 3 when the saved value
        // is 3 or lower. The whitening scene never writes progress.
        if (PlayerPrefs.GetInt(Const.LEVEL_UNLOCKED + PlayerPrefs.GetInt(Const.CHOSEN_PATIENT, 1), 0) <=
            SceneManager.GetActiveScene().buildIndex - 2)
        {
            if (!SceneManager.GetActiveScene().name.Equals(Const.WHITENING))
                PlayerPrefs.SetInt(Const.LEVEL_UNLOCKED + PlayerPrefs.GetInt(Const.CHOSEN_PATIENT, 1),
                    SceneManager.GetActiveScene().buildIndex - 2);
        }
    }

    /// <summary>
    /// A lamp tap hides the switch and retires the first-time tip. It shows the water and the
    /// light, reveals the slide bar and tools, and enables blinking and the collider on toActivate.
    /// slideBar, tools and toActivate must be assigned.
    /// </summary>
    public void TouchLamp()
    {
        lightSwitch.SetActive(false);
        if (lampPopUp != null && PlayerPrefs.GetInt(Const.FIRST_TIME, 0) == 0)
        {
            PlayerPrefs.SetInt(Const.FIRST_TIME, 1);
            lampPopUp.SetActive(false);
        }

        if (waterInMouth != null)
        {
            waterInMouth.SetActive(true);
        }

        if (myLight != null)
        {
            SoundManager.instance.PlayWithoutLoop((int) Const.AUDIOS.LIGHT);
            lightActive = true;
            myLight.SetActive(true);
        }

        slideBar.SetActive(true);
        tools.SetActive(true);
        toActivate.GetComponent<BlinkAnimation>().enabled = true;
        toActivate.GetComponent<BoxCollider2D>().enabled = true;
    }

    void suckerPlay()
    {
        // The source is only touched while its object is active in the hierarchy, so a hidden tool
        // stays silent.
        if (suckerObjAS != null && suckerObjAS.gameObject.activeInHierarchy)
        {
            suckerObjAS.Play();
        }
    }
    void suckerPause()
    {
        if (suckerObjAS != null && suckerObjAS.gameObject.activeInHierarchy)
        {
            suckerObjAS.Pause();
        }
    }
    
    private IEnumerator LoadNextScene()
    {
        // The preview scene does not preload. Otherwise the next build index loads in the
        // background. Because allowSceneActivation is false, the load stops short of activating
        // and this coroutine waits until EnableNextLevel sets the flag.
        if (!SceneManager.GetActiveScene().name.Equals(SceneManager.GetSceneByName(Const.PREVIEW).name))
        {
            asy = SceneManager.LoadSceneAsync(SceneManager.GetActiveScene().buildIndex + 1);
            asy.allowSceneActivation = false;
            yield return asy;
        }
    }

    IEnumerator EnableNextLevel(float timer)
    {
        yield return new WaitForSeconds(timer);
        // LoadNextScene is started first and assigns asy before its first yield, so asy is set by
        // the time this line runs.
        asy.allowSceneActivation = true;
    }


    IEnumerator Clicable()
    {
        // Uses the same skip rule as SceneStartUp: no wait in diagnostics or after a back move,
        // and 4.6 s otherwise.
        if (SceneManager.GetActiveScene().name.Equals(Const.DIAGNOSTICS) ||
            PlayerPrefs.GetInt(Const.BACK_PRESSED, 0) == 1)
        {
            timer = 0f;
        }
        else
        {
            timer = 4.6f;
        }

        yield return new WaitForSeconds(timer);

        AfterStart();
        clicable = true;
    }

    private void PlayBtnSound()
    {
        SoundManager.instance.PlayButtonSound();
    }
}
