/*
 * Files teeth by contact. While a collider tagged Const.TOOTH_WITH_TILE stays in the trigger, its
 * sprite fades, the shared fill bar grows, a looping sound plays and the chosen patient shows a
 * crying sprite. A tooth whose alpha falls to 0.15 or lower is counted, hidden, and the patient
 * calms. After teethToFile teeth, the bar resets, the blinkAnim objects appear, this tool dims and
 * stops colliding, and toActivate becomes the next tool.
 */
using UnityEngine;

public class FileScript : MonoBehaviour {

    public int teethToFile;
    [Space]
    public Sprite[] patientSpr;
    [Space]
    public GameObject[] patients;
    [Space]
    public GameObject toActivate;
    [Space]
    public GameObject[] blinkAnim;
    private int count;
    private int patientIndex;
    private float cleaningSpeed = 0.35f;
    private void Start () {
        // The stored patient number is 1-based, so the default of 1 gives index 0.
        patientIndex = PlayerPrefs.GetInt (Const.CHOSEN_PATIENT, 1) - 1;
        count = 0;
    }

    private void OnTriggerEnter2D (Collider2D col) {
        if (col.tag.Equals (Const.TOOTH_WITH_TILE)) {
            // Hides the first child of the tooth's parent as soon as filing starts.
            col.transform.parent.GetChild (0).gameObject.SetActive (false);
        }
    }

    private void OnTriggerStay2D (Collider2D col) {
        if (col.tag.Equals (Const.TOOTH_WITH_TILE)) {
            SetPatientCry ();
            // canPlaySound keeps the loop from restarting every physics frame while contact lasts;
            // PlayLoopingSound closes it once the loop starts.
            if (SoundManager.instance.canPlaySound) {
                SoundManager.instance.PlayLoopingSound (8);
            }
            // At 0.35 per second, an opaque tooth reaches alpha 0.15 after about 0.85 / 0.35 ≈ 2.4
            // seconds of contact.
            col.GetComponent<SpriteRenderer> ().color -= new Color (0, 0, 0, cleaningSpeed * Time.deltaTime);
           
            // The bar gains 0.145 of the alpha lost, so fading from 1 to 0.15 adds about 0.12 to
            // fillAmount per tooth.
            UiStuff.instance.fillBarFull.fillAmount += cleaningSpeed * Time.deltaTime * 0.145f ;
            if (col.GetComponent<SpriteRenderer> ().color.a <= 0.15f) {
                count++;
                SetPatientCalm ();
                SoundManager.instance.StopSound ();               
                SoundManager.instance.canPlaySound = true;
                col.GetComponent<BoxCollider2D> ().enabled = false;
                col.GetComponent<SpriteRenderer> ().color = new Color (1, 1, 1, 0);
                col.gameObject.SetActive (false);
                if (count >= teethToFile) {
                    UiStuff.instance.ResetFillBar ();
                    for (int i = 0; i < blinkAnim.Length; i++)
                    {                        
                        blinkAnim[i].SetActive(true);
                    }
                    GetComponent<BoxCollider2D> ().enabled = false;
                    GetComponent<SpriteRenderer> ().color = new Color (1, 1, 1, 0.5f);
                    toActivate.GetComponent<BoxCollider2D> ().enabled = true;
                    BlinkAnimation.instance.ActivateNextBlinkAnim (toActivate);
                }
            }
        }
    }

    /// <summary>
    /// Leaving mid-filing only calms the patient, and the fade and bar progress already made stay.
    /// </summary>
    private void OnTriggerExit2D (Collider2D col) {
        if (col.tag.Equals (Const.TOOTH_WITH_TILE)) {
            SetPatientCalm ();
        }
    }

    /// <summary>
    /// Sprites come in pairs per patient: index 2*i+1 is crying and 2*i is calm. Other patient
    /// indices change no sprite.
    /// </summary>
    private void SetPatientCry () {
        patients[patientIndex].GetComponent<PlayAnimationSound> ().PlaySound (patientIndex);
        switch (patientIndex) {
            case 0:
                patients[patientIndex].GetComponent<SpriteRenderer> ().sprite = patientSpr[1];
                break;

            case 1:
                patients[patientIndex].GetComponent<SpriteRenderer> ().sprite = patientSpr[3];                
                break;

            case 2:
                patients[patientIndex].GetComponent<SpriteRenderer> ().sprite = patientSpr[5];
                break;
        }
        // The patient's third child is shown while crying and hidden again by SetPatientCalm.
        patients[patientIndex].transform.GetChild (2).gameObject.SetActive (true);
    }

    private void SetPatientCalm () {
        switch (patientIndex) {
            case 0:
                patients[patientIndex].GetComponent<SpriteRenderer> ().sprite = patientSpr[0];
                break;

            case 1:
                patients[patientIndex].GetComponent<SpriteRenderer> ().sprite = patientSpr[2];
                break;

            case 2:
                patients[patientIndex].GetComponent<SpriteRenderer> ().sprite = patientSpr[4];
                break;
        }
        patients[patientIndex].transform.GetChild (2).gameObject.SetActive (false);
    }

}
