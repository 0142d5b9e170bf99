/*
 * Spray treatment: when a spray collider enters, this object and two germ sprites fade together
 * every frame until this object's alpha reaches 0.2. After that the next tool is unlocked and the
 * spray, the animation and this object are hidden.
 */
using UnityEngine;
using System.Collections;

public class BadBreath : MonoBehaviour {
	public GameObject Animation;
	[Space]
	public GameObject Germ1;
	public GameObject Germ2;
	[Space]
	public GameObject NextTool;

	private void OnTriggerEnter2D(Collider2D col) {
		if (col.CompareTag (Const.SPRAY)) {
			SoundManager.instance.PlayWithoutLoop (2);
			col.transform.GetChild (0).gameObject.SetActive (true);
			StartCoroutine (SprayDis (col.gameObject));
		}
	}

	IEnumerator SprayDis(GameObject gO){
		// At 0.005 per frame, alpha 1 reaches 0.2 after 160 frames, so the 0.2 check breaks out
		// before the 0.1 loop bound is ever reached.
		while (	GetComponent<SpriteRenderer> ().color.a > .1f) {
			yield return new WaitForEndOfFrame ();
			Germ1.GetComponent<SpriteRenderer> ().color -= new Color (0, 0, 0, .005f);
			Germ2.GetComponent<SpriteRenderer> ().color -= new Color (0, 0, 0, .005f);
			GetComponent<SpriteRenderer> ().color -= new Color (0, 0, 0, .005f);
			if (GetComponent<SpriteRenderer>().color.a <= .2f) {
				SoundManager.instance.StopSound ();
				NextTool.GetComponent<BoxCollider2D> ().enabled = true;
				gO.transform.parent.gameObject.SetActive (false);
				Animation.SetActive (false);
				gameObject.SetActive (false);
				break;
			}
		}
	}
}
