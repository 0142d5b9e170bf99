/*
 * Removes pieces named Const.PICKER_TOOTH one at a time after 3 seconds of contact. After the last
 * piece, the parent tool dims and toActivate is enabled.
 */
using UnityEngine;

public class PickerTreatScript : MonoBehaviour {

    public GameObject toActivate;

    private float timer;

    void Start () {
        timer = 0;
    }

    private void OnTriggerStay2D (Collider2D col) {
        if (col.name.Equals (Const.PICKER_TOOTH)) {
            // The timer is not reset on exit, so contact time adds up across separate touches.
            timer += Time.deltaTime;
            if (timer >= 3) {
                col.gameObject.GetComponent<BoxCollider2D> ().enabled = false;
                // Destroy is deferred, so childCount still includes this piece, and a count of 1
                // means it was the last one.
                if (col.transform.parent.childCount - 1 > 0) {
                    timer = 0;
                } else {
                    transform.parent.GetComponent<SpriteRenderer> ().color = new Color (1, 1, 1, 0.5f);
                    transform.parent.GetComponent<BoxCollider2D> ().enabled = false;
                    toActivate.GetComponent<BoxCollider2D> ().enabled = true;
                }

                Destroy (col.gameObject);
            }
        }
    }
}
