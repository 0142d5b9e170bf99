/*
 * Pulls dark tooth pieces with pliers. Touching an object named BlackStuff makes the patient cry,
 * switches the pliers sprite and reparents the piece under this object. Carrying it out across the
 * object named Border calms the patient, destroys the carried piece, re-enables this collider and
 * restores the other sprite. When blackTooth has no children left, the tool dims and stops
 * colliding, and activateMe becomes the next tool.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class PliersTool : MonoBehaviour {

    public GameObject activateMe;

    [Space]
    public Sprite[] pliers;
    [Space]
    public GameObject blackTooth;
    [Space]
    public GameObject[] patients;
    [Space]
    public Sprite[] patientSpr;
    [Space]
    public GameObject[] blinkAnim;
    private int patientChoosen;

    private void Awake () {
        patientChoosen = PlayerPrefs.GetInt (Const.CHOSEN_PATIENT, 1) - 1;
        // Clears any count left from an earlier run, so FakeToothScript starts again from zero.
        PlayerPrefs.DeleteKey (Const.TOOTH_IN_POSITION);
    }

    private void OnTriggerEnter2D (Collider2D col) {
        if (col.name.Equals ("BlackStuff")) {
            SetPatientCry ();
            SoundManager.instance.PlayOneShoot (12);
            transform.parent.GetComponent<SpriteRenderer> ().sprite = pliers[0];
            // Turning off ActivateSprite runs its OnDisable, which shows toActivate's sprite as
            // the piece is grabbed.
            col.GetComponent<ActivateSprite> ().enabled = false;
            col.GetComponent<BoxCollider2D> ().enabled = false;
            // The piece becomes a child of this object and moves with it. The non-zero childCount
            // also tells the Border exit that something is being carried.
            col.transform.SetParent (transform);
            transform.GetChild (0).localPosition = new Vector3 (-0.265f, 0.374f, 0);
            col.transform.GetChild (0).gameObject.SetActive (false);
        }
    }

    private void OnTriggerExit2D (Collider2D col) {
        if (col.name.Equals ("Border") && transform.childCount != 0) {
            SetPatientCalm ();
            // A blackTooth with no children ends this step.
            if (blackTooth.transform.childCount <= 0) {
                transform.parent.GetComponent<BoxCollider2D> ().enabled = false;
                transform.parent.GetComponent<SpriteRenderer> ().color = new Color (1, 1, 1, 0.5f);
                activateMe.GetComponent<BoxCollider2D> ().enabled = true;
                BlinkAnimation.instance.ActivateNextBlinkAnim (activateMe);
                for (int i = 0; i < blinkAnim.Length; i++)
                {
                    blinkAnim[i].SetActive(true);
                }
            }
            // Removes the carried piece, so the next grab starts with no children.
            Destroy (transform.GetChild (0).gameObject);
            GetComponent<BoxCollider2D> ().enabled = true;
            transform.parent.GetComponent<SpriteRenderer> ().sprite = pliers[1];
        }
    }

    /// <summary>
    /// Sprite pairs per patient: 2*i+1 is crying and 2*i is calm. The patient's third child shows
    /// only while crying.
    /// </summary>
    private void SetPatientCry () {
        patients[patientChoosen].GetComponent<PlayAnimationSound> ().PlaySound (patientChoosen);

        switch (patientChoosen) {
            case 0:
                patients[patientChoosen].GetComponent<SpriteRenderer> ().sprite = patientSpr[1];
                break;

            case 1:
                patients[patientChoosen].GetComponent<SpriteRenderer> ().sprite = patientSpr[3];
                break;

            case 2:
                patients[patientChoosen].GetComponent<SpriteRenderer> ().sprite = patientSpr[5];
                break;
        }
        patients[patientChoosen].transform.GetChild (2).gameObject.SetActive (true);

    }

    private void SetPatientCalm () {
        switch (patientChoosen) {
            case 0:
                patients[patientChoosen].GetComponent<SpriteRenderer> ().sprite = patientSpr[0];
                break;

            case 1:
                patients[patientChoosen].GetComponent<SpriteRenderer> ().sprite = patientSpr[2];
                break;

            case 2:
                patients[patientChoosen].GetComponent<SpriteRenderer> ().sprite = patientSpr[4];
                break;
        }

        patients[patientChoosen].transform.GetChild (2).gameObject.SetActive (false);
    }
}
