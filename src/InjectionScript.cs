/*
 * Handles one injection. When this tool meets the object named InjectionAnim that has a
 * SpriteAnimator, it plays that animation, scares the patient, hands off to toActivate and shows
 * the blinkAnim objects. The tool then dims, leaves a non-blinking copy at its starting position
 * and deactivates itself. The calm sprite comes back one second later.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class InjectionScript : MonoBehaviour {

    public GameObject toActivate;
    [Space]
    public GameObject[] patients;
    [Space]
    public Sprite[] patientSpr;
    [Space]
    public GameObject[] blinkAnim;
    private int patientIndex;
    private Vector3 injectionOrigPos;

    void Start () {
        patientIndex = PlayerPrefs.GetInt (Const.CHOSEN_PATIENT, 1) - 1;
        injectionOrigPos = gameObject.transform.position;
    }

    private void OnTriggerEnter2D (Collider2D col) {
        // Checking for SpriteAnimator here also covers the enable call on that component further
        // down.
        if (col.name.Equals ("InjectionAnim") && col.GetComponent<SpriteAnimator>() != null) {
            col.transform.GetChild (0).gameObject.SetActive (false);
            SoundManager.instance.PlayOneShoot (11);
            SetPatientScared ();
            col.GetComponent<SpriteAnimator> ().enabled = true;
            col.GetComponent<BoxCollider2D> ().enabled = false;
            // Turning off both colliders makes the injection happen only once.
            GetComponent<BoxCollider2D> ().enabled = false;
            GetComponent<SpriteRenderer> ().color = new Color (1, 1, 1, 0.5f);
            toActivate.GetComponent<BoxCollider2D> ().enabled = true;
            BlinkAnimation.instance.ActivateNextBlinkAnim (toActivate);
            // The clone is made after the collider and colour changes, so it appears dimmed and
            // non-colliding at the starting position.
            GameObject obj = Instantiate (gameObject,injectionOrigPos,Quaternion.identity,transform.parent);
            obj.GetComponent<BlinkAnimation> ().StopBlinkAnim ();
            // Resets the fill bar in every scene except Const.REMOVAL.
            if (!SceneManager.GetActiveScene().name.Equals(Const.REMOVAL))
            {
                UiStuff.instance.ResetFillBar();
            }
            for (int i = 0; i < blinkAnim.Length; i++)
            {
                blinkAnim[i].SetActive(true);
            }                               
            // SetPatientCalm is called by its string name after one second, so renaming the method
            // breaks this without a compile error.
            Invoke ("SetPatientCalm", 1);
            gameObject.SetActive (false);
        }
    }

    /// <summary>
    /// Uses the same sprite pairing as the other tools: odd index for scared and even index for
    /// calm, chosen by patient index.
    /// </summary>
    private void SetPatientScared () {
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
