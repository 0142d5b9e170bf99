/*
 * Finishes a level when the spray collider enters. This trigger turns off and two coroutines
 * start: one spawns a spray every second and the other fills the shared bar. When the bar reaches
 * 0.99, the bar hides, the tool dims, the sucker hides and sparkles appear. One second later the
 * next button unlocks, repaired teeth show and the patient smiles.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class SprayScript : MonoBehaviour {

    public GameObject nextBtn;
    [Space]
    public GameObject sparkls;
    [Space]
    public GameObject sprayPref;
    [Space]
    public GameObject suckerObj;
    [Space]
    public GameObject[] patients;
    [Space]
    public Sprite[] smilingPatient;
    [Space]
    public GameObject repairedTeeth;
    private int patientIndex;

    private void Start () {
        patientIndex = PlayerPrefs.GetInt (Const.CHOSEN_PATIENT, 1) - 1;
    }

    private void OnTriggerEnter2D (Collider2D col) {
        if (col.name.Equals (Const.SPRAY_COLLIDER)) {
            gameObject.GetComponent<BoxCollider2D> ().enabled = false;
            StartCoroutine (EndOfLevel ());
            StartCoroutine (SpawnSpray ());
            if (col.transform.childCount > 0) {
                col.transform.GetChild (0).gameObject.SetActive (false);
            }
        }
    }

    IEnumerator EndOfLevel () {
        while (UiStuff.instance.fillBarFull.fillAmount < 0.99f) {
            yield return new WaitForEndOfFrame ();
            // At 0.35 per second, an empty bar takes about 2.8 seconds to pass 0.99.
            UiStuff.instance.fillBarFull.fillAmount += 0.35f * Time.deltaTime;
        }

        UiStuff.instance.fillBarFull.gameObject.SetActive (false);
        GetComponent<SpriteRenderer> ().color = new Color (1, 1, 1, 0.5f);
        suckerObj.SetActive (false);
        sparkls.SetActive (true);
        yield return new WaitForSeconds (1);
        nextBtn.GetComponent<UnityEngine.UI.Button> ().interactable = true;
        if (repairedTeeth != null) {
            repairedTeeth.SetActive (true);
        }

        patients[patientIndex].GetComponent<SpriteRenderer> ().sprite = smilingPatient[patientIndex];
        // Ends the SpawnSpray chain, which has no way to stop itself.
        StopAllCoroutines ();
    }

    IEnumerator SpawnSpray () {
        SoundManager.instance.PlayOneShoot (2);
        GameObject mySpray = Instantiate (sprayPref, gameObject.transform.position, sprayPref.transform.rotation);
        // Outside Const.DIAGNOSTICS, the spray is shifted 0.5 up and 0.5 right.
        if (!SceneManager.GetActiveScene ().name.Equals (Const.DIAGNOSTICS)) {
            mySpray.transform.localPosition += new Vector3 (0.5f, 0.5f, 0);
        }

        yield return new WaitForSeconds (1);
        // Each run starts the next one after one second, so sprays keep spawning until stopped.
        StartCoroutine (SpawnSpray ());
    }
}
