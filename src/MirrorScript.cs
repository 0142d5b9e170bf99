/*
 * Mirror tool that clears tooth cracks on touch: each crack is disabled and counted, and when the
 * count reaches the crack's sibling count, the fill bar is reset, the mirror is dimmed and
 * disabled, and activateMe is unlocked along with its blink hints.
 */
using UnityEngine;

public class MirrorScript : MonoBehaviour {
	public GameObject activateMe;
	public GameObject[] blinkToActivate;
	private int count;
	// Use this for initialization
	void Start () {
		count = 0;
	}

	void OnTriggerEnter2D(Collider2D col){

		if (col.tag.Equals( Const.TOOTH_CRACK)) {

			col.gameObject.GetComponent<BoxCollider2D> ().enabled = false;
			col.gameObject.SetActive (false);
			count++;
			if (count >= col.transform.parent.childCount) {
				UiStuff.instance.ResetFillBar ();
				transform.parent.GetComponent<SpriteRenderer> ().color = new Color (1f, 1f, 1f, .5f);
				transform.parent.GetComponent<BoxCollider2D> ().enabled = false;
				gameObject.GetComponent<CircleCollider2D> ().enabled = false;
				activateMe.GetComponent<BoxCollider2D> ().enabled = true;
				BlinkAnimation.instance.ActivateNextBlinkAnim (activateMe);
				for (int i = 0; i < blinkToActivate.Length; i++) {
					blinkToActivate [i].SetActive (true);
				}
			}
		}
	}
}
