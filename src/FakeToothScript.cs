/*
 * Places replacement teeth. Each time this tooth touches a collider tagged Const.MISSING_TOOTH, it
 * fills that spot, adds one to a running count in PlayerPrefs, and replaces itself with a fresh
 * clone at its start position. The count lives in PlayerPrefs because every fill destroys this
 * instance. When the count covers every child under the spot's parent, one of two things happens:
 * in the removal scene the first fake tooth unlocks buttons and shows the smiling patient, and
 * otherwise the next tools are enabled. Then the stored count is cleared.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class FakeToothScript : MonoBehaviour {

    public GameObject[] toActivate;
    public GameObject sucker;
    public GameObject[] patients;
    public Sprite[] smilingSpr;
    private Vector3 startPos;
    private int count;
    private int patientIndex;

    void Start () {
        count = 0;
        startPos = transform.position;
        // The stored patient number is 1-based, so the default of 1 gives index 0.
        patientIndex = PlayerPrefs.GetInt (Const.CHOSEN_PATIENT, 1) - 1;
        // Picks up the count left by the instance destroyed before this clone started.
        count = PlayerPrefs.GetInt (Const.TOOTH_IN_POSITION, 0);
    }

    private void OnTriggerEnter2D (Collider2D col) {
        if (col.tag.Equals (Const.MISSING_TOOTH)) {
            count++;
            PlayerPrefs.SetInt (Const.TOOTH_IN_POSITION, count);
            SoundManager.instance.PlayOneShoot (13);
            if (col.GetComponent<SpriteRenderer> () != null) {
                col.GetComponent<SpriteRenderer> ().enabled = true;
            }
            col.GetComponent<BoxCollider2D> ().enabled = false;
            if (col.transform.childCount != 0) {
                col.transform.GetChild (0).gameObject.SetActive (false);
            }
            // The step is done once count reaches the number of spots under the parent. For
            // example, three spots need three fills.
            if (col.transform.parent.childCount <= count) {
                if (SceneManager.GetActiveScene ().name.Equals (Const.REMOVAL) && name.Contains ("FakeTooth1")) {
                    patients[patientIndex].GetComponent<SpriteRenderer> ().sprite = smilingSpr[patientIndex];
                    foreach (var tooth in toActivate) {
                        tooth.GetComponent<Button> ().interactable = true;
                        if (sucker != null) {
                            sucker.SetActive (false);
                        }
                    }
                } else {
                    foreach (var tooth in toActivate) {
                        if (tooth.GetComponent<BlinkAnimation>() != null) {
                            tooth.GetComponent<BlinkAnimation>().enabled = true;
                        }
                        if (tooth.GetComponent<BoxCollider2D> () != null) {
                            tooth.GetComponent<BoxCollider2D> ().enabled = true;
                        } else {
                            tooth.SetActive (true);
                        }
                    }
                }
                // The last clone stays as a half-transparent copy, with its collider off and
                // blinking stopped.
                GameObject obj = Instantiate (gameObject, startPos, Quaternion.identity, transform.parent);
                obj.GetComponent<SpriteRenderer> ().color = new Color (1, 1, 1, 0.5f);
                obj.GetComponent<BoxCollider2D> ().enabled = false;
                obj.GetComponent<BlinkAnimation> ().StopBlinkAnim ();
                PlayerPrefs.DeleteKey (Const.TOOTH_IN_POSITION);
            } else {
                GameObject obj = Instantiate (gameObject, startPos, Quaternion.identity, transform.parent);
                obj.GetComponent<BlinkAnimation> ().StartBlinkAnim ();
            }
            Destroy (gameObject);
        }
    }

}
