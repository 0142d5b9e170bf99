/*
 * Picker tool that removes candy and the picker tooth while held against them, with the patient
 * reacting. Entering a target makes the chosen patient angry and plays a sound. Staying on it
 * fades the target and fills the bar, and leaving or clearing it calms the patient. When every
 * target in a group is cleared, the tool is dimmed and activateMe is unlocked.
 */
using UnityEngine;
using UnityEngine.UI;

public class PickerScript : MonoBehaviour
{
    public GameObject activateMe;
    public GameObject[] patients;
    public Sprite[] patientSpr;
    [Space]
    public GameObject[] blinkAnim;

    private int count;
    /// <summary>
    /// 0-based index of the chosen patient, from CHOSEN_PATIENT (stored 1-based, default 1); only
    /// the values 0, 1 and 2 change sprites.
    /// </summary>
    private int patientChoosen;
    [Space]
    public float fillOffset = .22f;
    float fillSpeed = .35f;

    #region start / init

    void Start()
    {
        patientChoosen = PlayerPrefs.GetInt(Const.CHOSEN_PATIENT, 1) - 1;
        count = 0;
    }

    #endregion

    #region Collision

    void OnTriggerEnter2D(Collider2D col)
    {
        if (col.tag.Equals(Const.CANDY) || col.name.Equals(Const.PICKER_TOOTH))
        {
            SetPatientAngry();
        }
    }

    void OnTriggerStay2D(Collider2D col)
    {
        if (col.tag.Equals(Const.CANDY) || col.name.Equals(Const.PICKER_TOOTH))
        {
            if (col.transform.childCount > 0)
                col.transform.GetChild(0).gameObject.SetActive(false);
            SoundManager.instance.PlayLoopingSound(3);
            // Alpha falls by 0.35 per second, so a fully opaque target clears in about 2.6 seconds
            // (0.9 / 0.35) and adds about 0.2 to the fill bar.
            col.gameObject.GetComponent<SpriteRenderer>().color -= new Color(0, 0, 0, fillSpeed * Time.deltaTime);
            UiStuff.instance.fillBarFull.fillAmount += fillSpeed * fillOffset * Time.deltaTime;
            if (col.gameObject.GetComponent<SpriteRenderer>().color.a <= 0.1f)
            {
                SoundManager.instance.StopSound();
                col.gameObject.GetComponent<CircleCollider2D>().enabled = false;
                col.gameObject.SetActive(false);
                SetPatientCalm();
                count++;
                // Compared with the cleared target's sibling count, so a group needs all of its
                // children cleared.
                if (count >= col.transform.parent.childCount)
                {
                    transform.parent.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, .5f);
                    transform.parent.GetComponent<BoxCollider2D>().enabled = false;
                    activateMe.GetComponent<BoxCollider2D>().enabled = true;
                    BlinkAnimation.instance.ActivateNextBlinkAnim(activateMe);
                    UiStuff.instance.fillBarFull.gameObject.SetActive(false);
                    for (int i = 0; i < blinkAnim.Length; i++)
                    {
                        blinkAnim[i].SetActive(true);
                    }
                    // The fill bar is reset only when more than one blink hint was given.
                    if (blinkAnim.Length > 1)
                    {
                        UiStuff.instance.ResetFillBar();
                    }
                }

            }
        }
    }

    void OnTriggerExit2D(Collider2D col)
    {
        if (col.tag.Equals(Const.CANDY) || col.name.Equals(Const.PICKER_TOOTH))
        {
            SetPatientCalm();
            SoundManager.instance.StopSound();
        }

    }

    #endregion

    #region Utility Functions    

    /// <summary>
    /// patientSpr holds a pair per patient, calm at 2 × index and angry at 2 × index + 1; the sound
    /// index is the patient index + 3.
    /// </summary>
    void SetPatientAngry()
    {
        patients[patientChoosen].GetComponent<PlayAnimationSound>().PlaySound(patientChoosen + 3);
        switch (patientChoosen)
        {
            case 0:
                patients[patientChoosen].GetComponent<SpriteRenderer>().sprite = patientSpr[1];
                break;
            case 1:
                patients[patientChoosen].GetComponent<SpriteRenderer>().sprite = patientSpr[3];
                break;
            case 2:
                patients[patientChoosen].GetComponent<SpriteRenderer>().sprite = patientSpr[5];
                break;
        }
    }

    void SetPatientCalm()
    {
        switch (patientChoosen)
        {
            case 0:
                patients[patientChoosen].GetComponent<SpriteRenderer>().sprite = patientSpr[0];
                break;
            case 1:
                patients[patientChoosen].GetComponent<SpriteRenderer>().sprite = patientSpr[2];
                break;
            case 2:
                patients[patientChoosen].GetComponent<SpriteRenderer>().sprite = patientSpr[4];
                break;
        }
    }

    #endregion
}
