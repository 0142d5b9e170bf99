/*
 * Disabling this object turns on the SpriteRenderer of toActivate, if that is assigned.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ActivateSprite : MonoBehaviour {

    public GameObject toActivate;

    private void OnDisable () {
        if (toActivate != null) {
            toActivate.GetComponent<SpriteRenderer> ().enabled = true;
        }
    }
}
