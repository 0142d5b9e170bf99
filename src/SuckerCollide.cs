/*
 * Runs when the object named SuckerObjCollider enters. This tool dims and stops colliding, and the
 * sucker appears, with its audio turned on only when the stored sound setting is non-zero. The
 * water animation then starts, toActivate becomes the next tool, and the entering object is
 * destroyed.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SuckerCollide : MonoBehaviour {

    public GameObject suckerObj;
    public GameObject toActivate;
    public GameObject waterInMouth;
    [Space]
    public GameObject[] blinkAnim;

    private void OnTriggerEnter2D (Collider2D col) {
        if (col.name.Equals ("SuckerObjCollider")) {
            gameObject.GetComponent<BoxCollider2D> ().enabled = false;
            gameObject.GetComponent<SpriteRenderer> ().color = new Color (1, 1, 1, 0.5f);
            suckerObj.SetActive (true);
            if (PlayerPrefs.GetInt (Const.SOUND, 0) != 0) {
                suckerObj.GetComponent<AudioSource> ().enabled = true;
            }
            if (blinkAnim.Length > 0) {
                for (int i = 0; i < blinkAnim.Length; i++) {
                    blinkAnim[i].SetActive(true);
                }
                // The fill bar resets only when blinkAnim objects exist and the scene is neither
                // Const.REMOVAL nor Const.BRACERS.
                if (!SceneManager.GetActiveScene ().name.Equals (Const.REMOVAL)) {
                    if (!SceneManager.GetActiveScene ().name.Equals (Const.BRACERS)) {
                        UiStuff.instance.ResetFillBar ();
                    }
                }
            }
            waterInMouth.GetComponent<Animator> ().SetBool ("Water", true);
            toActivate.GetComponent<BoxCollider2D> ().enabled = true;
            BlinkAnimation.instance.ActivateNextBlinkAnim (toActivate);
            Destroy (col.gameObject);
        }
    }

}
