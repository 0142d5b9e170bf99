/*
 * Counts spray-tagged objects entering this trigger. Each hit disables the sprayer's collider,
 * hides its first child if it has one, and a tenth of a second later spawns a cyan spray effect
 * offset half a unit up and right. On the second hit the sucker is hidden, this trigger is
 * disabled and faded to half alpha, and after 1.2 seconds the bracers are hidden, the chosen
 * patient smiles and the toActivate button becomes usable.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class SprayRetainer : MonoBehaviour {
    public GameObject toActivate;

    [Space]
    public GameObject sprayEffectPref;

    [Space]
    public GameObject SuckerObj;

    [Space]
    public GameObject[] patients;
    public Sprite[] smilingSpr;

    [Space]
    public GameObject[] bracersObj;

    ParticleSystem.MainModule ps;
    int count, patientIndex;

    void Start() {
        // The saved patient number is 1-based with a default of 1, so patient 1 reads index 0 of
        // patients and smilingSpr.
        patientIndex = PlayerPrefs.GetInt(Const.CHOSEN_PATIENT, 1)-1;
    }

    void OnTriggerEnter2D(Collider2D col) {
        if (col.tag.Equals(Const.SPRAY)) {
            col.GetComponent<BoxCollider2D>().enabled = false;

            if (col.transform.childCount != 0)
                col.transform.GetChild(0).gameObject.SetActive(false);

            Invoke("SprayIt", .1f);
            count++;
            if (count >= 2) {
                SuckerObj.SetActive(false);
                GetComponent<BoxCollider2D>().enabled = false;
                GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 0.5f);
                StartCoroutine(EndLvl());
            }

        }
    }

    void SprayIt() {
        SoundManager.instance.PlayOneShoot(7);
        GameObject sprayEffect = Instantiate(sprayEffectPref, new Vector3(transform.position.x + 0.5f, transform.position.y + 0.5f, transform.position.z), sprayEffectPref.transform.rotation);
        ps = sprayEffect.GetComponent<ParticleSystem>().main;
        ps.startColor = Color.cyan;
    }

    IEnumerator EndLvl() {
        yield return new WaitForSeconds(1.2f);
        for (int i = 0; i < bracersObj.Length; i++) {
            bracersObj[i].SetActive(false);
        }
        patients[patientIndex].GetComponent<SpriteRenderer>().sprite = smilingSpr[patientIndex];
        toActivate.GetComponent<Button>().interactable = true;
    }
}
