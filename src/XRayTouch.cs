/*
 * Clicking a visible X-ray image destroys it. If it is the only child left under its parent, it
 * first turns on the blink objects and enables and blinks toActivate.
 */
using UnityEngine;

public class XRayTouch : MonoBehaviour {
    public GameObject toActivate;

    [Space]
    public GameObject[] blinkAnim;

    void OnMouseDown() {
        if (GetComponent<SpriteRenderer>().enabled == true && transform.parent.childCount <= 1) {
            for (int i = 0; i < blinkAnim.Length; i++) {
                blinkAnim[i].SetActive(true);
            }
            toActivate.GetComponent<BoxCollider2D>().enabled = true;
            BlinkAnimation.instance.ActivateNextBlinkAnim(toActivate);
        }
        if (GetComponent<SpriteRenderer>().enabled == true)
            Destroy(this.gameObject);
        
    }
}
