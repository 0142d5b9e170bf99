/*
 * Paste tool that turns each cut it touches into cream. Each cut is retagged CREAM and its
 * collider destroyed, so it is counted only once. When the count reaches the cut's sibling count,
 * an optional pop-up shows, the cutActivate objects become touchable, and this tool is disabled
 * and dimmed.
 */
using UnityEngine;
using UnityEngine.UI;

public class HealingPasteScript : MonoBehaviour {
	public Sprite cream;
	[Space]
	public GameObject[] cutActivate;
	[Space]
	public GameObject PopUp;
	private int counter;
	// Use this for initialization
	void Start () {
		counter = 0;
	}

	void OnTriggerEnter2D(Collider2D col){
		if (col.tag.Equals(Const.CUT)) {
			if (col.transform.childCount > 0)
				col.transform.GetChild (0).gameObject.SetActive (false);
            col.tag = Const.CREAM;
            SoundManager.instance.PlayOneShoot(15);
			counter++;
			col.GetComponent<SpriteRenderer> ().sprite = cream;
			col.GetComponent<BoxCollider2D> ().enabled = false;
			Destroy (col.GetComponent<BoxCollider2D>());
			col.transform.localScale = new Vector3 (.5f, .5f, .5f);
			if (counter >= col.transform.parent.childCount) {
				// The pop-up is skipped once FIRST_TIME is 2, or when no pop-up is assigned.
				if(PlayerPrefs.GetInt(Const.FIRST_TIME,0) != 2 && PopUp!=null){
					PopUp.transform.GetChild (0).GetComponent<Text> ().text = Const.POP_UP_TXT;
					PopUp.SetActive (true);
				}
				foreach (GameObject item in cutActivate) {
					item.transform.GetChild (0).gameObject.SetActive (true);
                    item.GetComponent<TouchMe>().enabled = true;
				}
				gameObject.GetComponent<BoxCollider2D> ().enabled = false;
				gameObject.transform.parent.GetComponent<BoxCollider2D> ().enabled = false;
				gameObject.transform.parent.GetComponent <SpriteRenderer> ().color = new Color (1f, 1f, 1f,.5f);
			}
		}
	}
}
