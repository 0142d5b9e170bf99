/*
 * Shows changeSpr while this object is pressed with the mouse and defaultSpr after release.
 */
using UnityEngine;

public class SpriteChanger : MonoBehaviour {
    public Sprite defaultSpr;
    public Sprite changeSpr;

    private void OnMouseDown () {
        GetComponent<SpriteRenderer> ().sprite = changeSpr;
    }

    private void OnMouseUp () {
        GetComponent<SpriteRenderer> ().sprite = defaultSpr;
    }

}
