/*
 * Drills blackened teeth. Entering a BLACK_TOOTH trigger makes the chosen patient cry and starts a
 * looping sound and particles, and leaving reverts both. While the drill stays on it, the tooth's
 * sprite alpha and the shared fill bar rise every frame. At alpha 0.9 the tooth is finished and
 * its collider is disabled. When the finished count equals the number of children under the
 * tooth's parent, the drill is retired and the next tool is enabled and set blinking. The
 * patient's look is picked by patientIndex, read from the saved CHOSEN_PATIENT.
 */
using UnityEngine;

public class DrillCollider : MonoBehaviour
{
    public GameObject toActivate;
    [Space]
    public GameObject dentalTile;
    [Space]
    public GameObject[] patients;
    [Space]
    public Sprite[] patientSpr;
    [Space]
    public ParticleSystem myPs;
    [Space]
    public GameObject[] blinkAnim;

    /// <summary>
    /// Zero-based: CHOSEN_PATIENT is stored from 1, and the default of 1 yields index 0.
    /// </summary>
    int patientIndex;
    /// <summary>
    /// Teeth finished by this drill, compared against the sibling count of the tooth being drilled.
    /// </summary>
    int count;

    [Space]
    public float cleaningOffset = 0.11f;
    float cleaningSpeed = 0.35f;

    private void Start()
    {
        patientIndex = PlayerPrefs.GetInt(Const.CHOSEN_PATIENT, 1) - 1;
    }

    private void OnTriggerEnter2D(Collider2D col)
    {
        if (col.name.Equals(Const.BLACK_TOOTH) && transform.GetChild(0) != null)
        {
            SetPatientCry();
            SoundManager.instance.PlayLoopingSound(5);
            transform.GetChild(0).gameObject.SetActive(true);
            myPs.Play();
        }
    }

    private void OnTriggerExit2D(Collider2D col)
    {
        if (col.name.Equals(Const.BLACK_TOOTH) && transform.GetChild(0) != null)
        {
            SetPatientCalm();
            SoundManager.instance.StopSound();
            myPs.Stop();
        }
    }

    private void OnTriggerStay2D(Collider2D col)
    {
        // Only the instance named DRILL_COLLIDER cleans; other instances of this script just react
        // on enter and exit.
        if (this.name.Equals(Const.DRILL_COLLIDER) && col.name.Equals(Const.BLACK_TOOTH))
        {
            col.gameObject.transform.GetChild(0).gameObject.SetActive(false);
            // Scaled by deltaTime, so from alpha 0 a tooth reaches 0.9 after about 2.6 seconds of
            // contact at any frame rate.
            col.GetComponent<SpriteRenderer>().color += new Color(0, 0, 0, cleaningSpeed * Time.deltaTime);
            UiStuff.instance.fillBarFull.fillAmount += cleaningSpeed * Time.deltaTime * cleaningOffset;
            if (col.gameObject.GetComponent<SpriteRenderer>().color.a >= 0.9f)
            {
                SoundManager.instance.StopSound();
                // Disabling the tooth's collider ends further stay events for it, so each tooth
                // adds to count once.
                col.GetComponent<PolygonCollider2D>().enabled = false;
                col.gameObject.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 1);
                myPs.Stop();
                SetPatientCalm();
                count += 1;
                // The parent's childCount includes this tooth, so every tooth under that parent
                // must be drilled before the step ends.
                if (count >= col.transform.parent.childCount)
                {
                    UiStuff.instance.fillBarFull.gameObject.SetActive(false);
                    transform.parent.GetComponent<BoxCollider2D>().enabled = false;
                    transform.parent.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0.5f);
                    toActivate.GetComponent<BoxCollider2D>().enabled = true;
                    // With dentalTile set, its parent starts blinking next; without it, the fill
                    // bar is reset instead.
                    if(dentalTile != null)
                    {
                        BlinkAnimation.instance.ActivateNextBlinkAnim(dentalTile.transform.parent.gameObject);
                    }
                    else
                    {
                        UiStuff.instance.ResetFillBar();
                    }
                    if (blinkAnim.Length > 0)
                    {
                        for (int i = 0; i < blinkAnim.Length; i++)
                        {
                            blinkAnim[i].SetActive(true);
                        }
                    }
                    BlinkAnimation.instance.ActivateNextBlinkAnim(toActivate);
                    myPs.gameObject.SetActive(false);
                }
            }
        }
    }

    void SetPatientCry()
    {
        patients[patientIndex].GetComponent<PlayAnimationSound>().PlaySound(patientIndex);
        // patientSpr is laid out in pairs, calm at even and crying at odd indices; an index
        // outside 0 to 2 keeps the current sprite.
        switch (patientIndex)
        {
            case 0:
                patients[patientIndex].GetComponent<SpriteRenderer>().sprite = patientSpr[1];
                break;
            case 1:
                patients[patientIndex].GetComponent<SpriteRenderer>().sprite = patientSpr[3];
                break;
            case 2:
                patients[patientIndex].GetComponent<SpriteRenderer>().sprite = patientSpr[5];
                break;
        }
        // Child 2 of the patient is shown while crying and hidden again in SetPatientCalm.
        patients[patientIndex].transform.GetChild(2).gameObject.SetActive(true);
    }

    void SetPatientCalm()
    {
        switch (patientIndex)
        {
            case 0:
                patients[patientIndex].GetComponent<SpriteRenderer>().sprite = patientSpr[0];
                break;
            case 1:
                patients[patientIndex].GetComponent<SpriteRenderer>().sprite = patientSpr[2];
                break;
            case 2:
                patients[patientIndex].GetComponent<SpriteRenderer>().sprite = patientSpr[4];
                break;
        }
        patients[patientIndex].transform.GetChild(2).gameObject.SetActive(false);
    }
}
