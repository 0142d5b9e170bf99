/*
 * Tool tip that wears away gum sprites while overlapping them and advances the shared fill bar.
 * Start adds up every child under teethParentCol to get the total. When that many gums are
 * cleared, the tool is shut off and activateMe is unlocked.
 */
using UnityEngine;

public class CutterScript : MonoBehaviour {
	public GameObject activateMe;
	public float cleaningSpeed;

	public GameObject[] teethParentCol;

	[Space]
	public GameObject[] blinkAnim;

	private int counter;
	private int totalTeethColCount;
	// Use this for initialization
	void Start () {
		for (int i = 0; i < teethParentCol.Length; i++) {
			totalTeethColCount += teethParentCol [i].transform.childCount;
		}
		counter = 0;
	}

	private void OnTriggerEnter2D(Collider2D col){
		// Only when blink hints exist, entering any collider that has children hides its first
		// child.
		if (blinkAnim.Length > 0 && col.transform.childCount>0)
			col.transform.GetChild (0).gameObject.SetActive (false);
	}

	void OnTriggerStay2D(Collider2D col){
		if (col.tag.Equals (Const.GUM))
		{
			if (col.GetComponent<SpriteRenderer> ().color.a >= 0.01f) {
				// At 0.05 per physics step, alpha 1 falls to 0.1 after about 18 steps.
				col.GetComponent<SpriteRenderer> ().color -= new Color (0, 0, 0, .05f);

				// Dividing by the gum's sibling count makes each gum in a larger group add less to
				// the bar.
				UiStuff.instance.fillBarFull.fillAmount += cleaningSpeed * Time.deltaTime / col.transform.parent.childCount;
				if (col.GetComponent<SpriteRenderer> ().color.a <= 0.1f) {
					col.GetComponent<BoxCollider2D> ().enabled = false;
					col.GetComponent<SpriteRenderer> ().enabled = false;
					counter++;
					if (counter >= totalTeethColCount) {
						UiStuff.instance.fillBarFull.gameObject.SetActive (false);
						gameObject.GetComponent<CircleCollider2D> ().enabled = false;
						gameObject.transform.parent.GetComponent<BoxCollider2D> ().enabled = false;
						gameObject.transform.parent.GetComponent<SpriteRenderer> ().color = new Color (1f, 1f, 1f, .5f);
						activateMe.GetComponent<BoxCollider2D> ().enabled = true;
						BlinkAnimation.instance.ActivateNextBlinkAnim (activateMe);
						// The fill bar is reset only when blink hints were given.
						if (blinkAnim.Length > 0) {
							for (int i = 0; i < blinkAnim.Length; i++) {
								blinkAnim [i].SetActive (true);
							}
							UiStuff.instance.ResetFillBar ();
						}
					}
				}
			}
		}
	}
}
