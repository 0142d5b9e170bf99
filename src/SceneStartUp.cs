/*
 * Prepares a gameplay scene on load. It clears progress keys, shows the patient model chosen
 * earlier, and makes the back and quit buttons clickable once the intro delay has passed.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SceneStartUp : MonoBehaviour
{
    public GameObject Patient1;
    public GameObject Patient2;
    public GameObject Patient3;
    public GameObject[] BackNQuit;
    private int chosenPatient;
    private float timer;

    private void Awake()
    {
        // Tooth and x-ray progress is reset each time a scene loads, so it never carries over
        // between scenes.
        PlayerPrefs.DeleteKey(Const.TOOTH_IN_POSITION);
        PlayerPrefs.DeleteKey(Const.XRAY);
        // In the diagnostics scene, or after a return through the back button, there is no wait.
        // Otherwise the buttons stay unclickable for 5 s.
        if (SceneManager.GetActiveScene().name.Equals(Const.DIAGNOSTICS) ||
            PlayerPrefs.GetInt(Const.BACK_PRESSED, 0) == 1)
        {
            timer = 0;
        }
        else
        {
            timer = 5f;
        }
        StartCoroutine(WaitForAnimToEnd(timer));

        // Defaults to patient 1 when nothing was stored. All three patient references must be set
        // or nothing changes, and values other than 1 to 3 leave the scene as it was authored.
        chosenPatient = PlayerPrefs.GetInt(Const.CHOSEN_PATIENT, 1);
        if (Patient1 != null && Patient2 != null && Patient3 != null)
        {
            switch (chosenPatient)
            {
                case 1:
                    Patient1.SetActive(true);
                    break;
                case 2:
                    // Patient1 may be active in the scene by default, so it is hidden before
                    // patient 2 or 3 is shown.
                    if (Patient1.activeInHierarchy)
                    {
                        Patient1.SetActive(false);
                    }
                    Patient2.SetActive(true);
                    break;
                case 3:
                    if (Patient1.activeInHierarchy)
                    {
                        Patient1.SetActive(false);
                    }
                    Patient3.SetActive(true);
                    break;
            }
        }

        // These keys are built by appending 1 and 2 to the TOOTH_CLEANED prefix.
        PlayerPrefs.DeleteKey(Const.TOOTH_CLEANED + 1);
        PlayerPrefs.DeleteKey(Const.TOOTH_CLEANED + 2);
    }

    IEnumerator WaitForAnimToEnd(float timer)
    {
        yield return new WaitForSeconds(timer);

        // Every BackNQuit entry needs an Image component, because its raycastTarget is what makes
        // the button clickable.
        foreach (GameObject btn in BackNQuit)
        {
            btn.GetComponent<Image>().raycastTarget = true;
        }
    }
}
