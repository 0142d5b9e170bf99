/*
 * Every drilled tooth carries this script and reacts once to the object named BigDrillCollider.
 * Each hit plays a sound, briefly shows the crying patient, hides the tooth's first child and adds
 * to a total stored in PlayerPrefs under Const.TEETH_COUNT, which all teeth share. When the total
 * reaches totalTeeth, the drill dims and stops colliding, toActivate takes over, the count and
 * fill bar reset, and the blinkAnim objects show.
 */
using UnityEngine;

public class ToothDrillEnter : MonoBehaviour {

    public GameObject activateMask;
    [Space]
    public GameObject[] patients;
    [Space]
    public Sprite[] patientSpr;
    [Space]
    public GameObject toActivate;
    [Space]
    public int totalTeeth;
    [Space]
    public GameObject[] blinkAnim;
    private int patientIndex;
    private int count;

    void Start () {
        patientIndex = PlayerPrefs.GetInt (Const.CHOSEN_PATIENT, 1) - 1;
        // Every tooth zeroes the shared count when it starts.
        PlayerPrefs.SetInt (Const.TEETH_COUNT, 0);
    }

    private void OnTriggerEnter2D (Collider2D col) {
        if (col.name.Equals ("BigDrillCollider")) {
            SoundManager.instance.PlayOneShoot (19);
            SetPatientCry ();
            Invoke ("SetPatientCalm", 0.1f);
            // Reads the total fresh, because other teeth may have raised it. For example, with
            // totalTeeth 3, the third hit reads 2 and stores 3.
            count = PlayerPrefs.GetInt (Const.TEETH_COUNT, 0);
            transform.GetChild (0).gameObject.SetActive (false);
            // The tooth stops taking hits at once, so each tooth counts only once.
            GetComponent<Collider2D> ().enabled = false;
            count++;
            PlayerPrefs.SetInt (Const.TEETH_COUNT, count);
            if (totalTeeth <= count) {
                // Reaches the drill through the collider's parent, so BigDrillCollider must be a
                // child of the drill tool.
                col.transform.parent.GetComponent<BoxCollider2D> ().enabled = false;
                col.transform.parent.GetComponent<SpriteRenderer> ().color = new Color (1, 1, 1, 0.5f);
                toActivate.GetComponent<BoxCollider2D> ().enabled = true;
                BlinkAnimation.instance.ActivateNextBlinkAnim (toActivate);
                PlayerPrefs.SetInt (Const.TEETH_COUNT, 0);
                UiStuff.instance.ResetFillBar ();
                for (int i = 0; i < blinkAnim.Length; i++)
                {                                       
                    blinkAnim[i].SetActive(true);
                }                          
            }
        }
    }

    /// <summary>
    /// Crying uses sprite 2*i+1 and calm uses 2*i for patient index i. Unlike the other tools, this
    /// one toggles no child object.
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

        // Runs 0.1 seconds after the hit: it reveals the drilled hole through the mask and
        // destroys this tooth.
        activateMask.GetComponent<SpriteMask> ().enabled = true;
        Destroy(gameObject);
    }

}
