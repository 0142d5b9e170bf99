/*
 * Shows a drill preview. When a collider tagged Drill1 or Drill2 enters, Cavity copies that
 * drill's sprite tinted yellow, at full alpha for Drill1 and 0.7 for Drill2, and YellowCircle and
 * Cavity appear. Either tag leaving hides them again.
 */
using UnityEngine;

public class MirrorTreatmentCol : MonoBehaviour {
    public GameObject YellowCircle;
    public GameObject Cavity;

    private void OnTriggerEnter2D (Collider2D col) {
        switch (col.tag) {
            case "Drill1":
                Cavity.GetComponent<SpriteRenderer> ().sprite = col.GetComponent<SpriteRenderer> ().sprite;
                Cavity.GetComponent<SpriteRenderer> ().color = new Color (1f, 0.9f, 0f, 1f);
                SetActive (true);
                break;

            case "Drill2":
                Cavity.GetComponent<SpriteRenderer> ().sprite = col.GetComponent<SpriteRenderer> ().sprite;
                Cavity.GetComponent<SpriteRenderer> ().color = new Color (1f, 0.9f, 0f, 0.7f);
                SetActive (true);
                break;
        }
    }

    private void OnTriggerExit2D (Collider2D col) {
        switch (col.tag) {
            case "Drill1":
            case "Drill2":
                SetActive (false);
                break;
        }
    }

    /// <summary>
    /// Shows or hides YellowCircle and Cavity together.
    /// </summary>
    private void SetActive (bool active) {
        YellowCircle.SetActive (active);
        Cavity.SetActive (active);
    }
}
