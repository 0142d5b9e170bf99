/*
 * A collider tagged Const.TOOTH_1 entering the trigger hides deactivateMe and disables this
 * object's box collider.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class FakeToothRemoval : MonoBehaviour {

    public GameObject deactivateMe;

    private void OnTriggerEnter2D (Collider2D col) {
        if (col.tag.Equals (Const.TOOTH_1)) {
            deactivateMe.SetActive (false);
            GetComponent<BoxCollider2D> ().enabled = false;
        }
    }
}
