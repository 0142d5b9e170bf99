/*
 * Brushes four yellow-teeth areas while the brush stays in contact. Each frame it lowers the
 * area's alpha, fades the matching top or bottom paste at half that rate and adds to the shared
 * fill bar. An area is done once its alpha drops to 0.1: its collider and renderer are turned off
 * and counter rises. At four, CheckForEnd retires the brush, hides the bar and shows Buttons. In
 * the WHITENING scene a foam object is shown, sound 16 plays and the patient smiles at the end; in
 * other scenes foam copies are spawned every 0.2 seconds and sound 1 plays.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class ToothBrushTrigger : MonoBehaviour
{
    public GameObject Buttons;
    [Space]
    public GameObject botToothPaste;
    public GameObject topToothPaste;
    [Space]
    public GameObject bubbleFoamPref;
    [Space]
    public GameObject[] patients;
    [Space]
    public Sprite[] smilingPatients;
    [Space]
    public GameObject[] toDisableTools;

    /// <summary>
    /// A fixed step per frame, not scaled by deltaTime: alpha 1 falls to 0.1 after 0.9 / 0.005 =
    /// 180 stay frames.
    /// </summary>
    float cleaningSpeed = 0.005f;
    /// <summary>
    /// Combined with the 0.197 factor, the bar gains 0.35 × 0.197 ≈ 0.069 per second of brushing.
    /// </summary>
    float fillSpeed = 0.35f;
    int patientIndex;
    int counter;

    bool canSpawnBubbles;
    /// <summary>
    /// Set once in Start; true only when the active scene is WHITENING.
    /// </summary>
    bool whiteScene;

    private void Start()
    {
        whiteScene = CheckActiveScene();
        patientIndex = PlayerPrefs.GetInt(Const.CHOSEN_PATIENT, 1) - 1;
        if(whiteScene == false)
        {
            // Bubble spawning is enabled only outside the whitening scene; there the foam object
            // itself is shown instead.
            canSpawnBubbles = true;
        }
        counter = 0;
    }

    void FillProgressBar()
    {
        UiStuff.instance.fillBarFull.fillAmount += fillSpeed * Time.deltaTime * 0.197f;
    }

    private void OnTriggerStay2D(Collider2D col)
    {
        // The four cases match except that Top areas fade topToothPaste and Bot areas fade
        // botToothPaste.
        switch (col.gameObject.name)
        {
            case "TopLeftYellowTeeth":
                // Areas already at or below 0.1 are skipped, so a finished area does no further
                // work even while still touching.
                if (col.GetComponent<SpriteRenderer>().color.a >= 0.1f)
                {
                    FillProgressBar();
                    if (whiteScene)
                    {
                        bubbleFoamPref.SetActive(true);
                        SoundManager.instance.PlayLoopingSound(16);
                    }
                    else
                    {
                        SoundManager.instance.PlayLoopingSound(1);
                    }
                    // SpawnBubbles clears canSpawnBubbles for its 0.2 second wait, so at most one
                    // spawn is pending at a time.
                    if (canSpawnBubbles)
                    {
                        StartCoroutine(SpawnBubbles());
                    }
                    col.GetComponent<SpriteRenderer>().color -= new Color(0, 0, 0, cleaningSpeed);
                    // The paste fades at half the tooth rate, losing 180 × 0.0025 = 0.45 per
                    // finished area.
                    topToothPaste.GetComponent<SpriteRenderer>().color -= new Color(0, 0, 0, cleaningSpeed * 0.5f);
                    if (col.GetComponent<SpriteRenderer>().color.a <= 0.1f)
                    {
                        SoundManager.instance.StopSound();
                        col.GetComponent<PolygonCollider2D>().enabled = false;
                        col.GetComponent<SpriteRenderer>().enabled = false;
                        // Starting from alpha 1, the paste is at 0.55 after the first area of its
                        // half and 0.1 after the second, so it hides on the second.
                        if (topToothPaste.GetComponent<SpriteRenderer>().color.a <= 0.2f)
                        {
                            topToothPaste.SetActive(false);
                        }
                        counter += 1;
                        CheckForEnd();
                        // Leaves the switch right after an area is finished.
                        break;
                    }
                }
                break;
            case "TopRightYellowTeeth":
                if (col.GetComponent<SpriteRenderer>().color.a >= 0.1f)
                {
                    FillProgressBar();
                    if (whiteScene)
                    {
                        bubbleFoamPref.SetActive(true);
                        SoundManager.instance.PlayLoopingSound(16);
                    }
                    else
                    {
                        SoundManager.instance.PlayLoopingSound(1);
                    }
                    if (canSpawnBubbles)
                    {
                        StartCoroutine(SpawnBubbles());
                    }
                    col.GetComponent<SpriteRenderer>().color -= new Color(0, 0, 0, cleaningSpeed);
                    topToothPaste.GetComponent<SpriteRenderer>().color -= new Color(0, 0, 0, cleaningSpeed * 0.5f);
                    if (col.GetComponent<SpriteRenderer>().color.a <= 0.1f)
                    {
                        col.GetComponent<PolygonCollider2D>().enabled = false;
                        col.GetComponent<SpriteRenderer>().enabled = false;
                        SoundManager.instance.StopSound();
                        if (topToothPaste.GetComponent<SpriteRenderer>().color.a <= 0.2f)
                        {
                            topToothPaste.SetActive(false);
                        }
                        counter += 1;
                        CheckForEnd();
                        break;
                    }
                }
                break;
            case "BotLeftYellowTeeth":
                if (col.GetComponent<SpriteRenderer>().color.a >= 0.1f)
                {
                    FillProgressBar();
                    if (whiteScene)
                    {
                        bubbleFoamPref.SetActive(true);
                        SoundManager.instance.PlayLoopingSound(16);
                    }
                    else
                    {
                        SoundManager.instance.PlayLoopingSound(1);
                    }
                    if (canSpawnBubbles)
                    {
                        StartCoroutine(SpawnBubbles());
                    }
                    col.GetComponent<SpriteRenderer>().color -= new Color(0, 0, 0, cleaningSpeed);
                    botToothPaste.GetComponent<SpriteRenderer>().color -= new Color(0, 0, 0, cleaningSpeed * 0.5f);
                    if (col.GetComponent<SpriteRenderer>().color.a <= 0.1f)
                    {
                        SoundManager.instance.StopSound();
                        col.GetComponent<PolygonCollider2D>().enabled = false;
                        col.GetComponent<SpriteRenderer>().enabled = false;
                        if (botToothPaste.GetComponent<SpriteRenderer>().color.a <= 0.2f)
                        {
                            botToothPaste.SetActive(false);
                        }
                        counter += 1;
                        CheckForEnd();
                        break;
                    }
                }
                break;
            case "BotRightYellowTeeth":
                if (col.GetComponent<SpriteRenderer>().color.a >= 0.1f)
                {
                    FillProgressBar();
                    if (whiteScene)
                    {
                        bubbleFoamPref.SetActive(true);
                        SoundManager.instance.PlayLoopingSound(16);
                    }
                    else
                    {
                        SoundManager.instance.PlayLoopingSound(1);
                    }
                    if (canSpawnBubbles)
                    {
                        StartCoroutine(SpawnBubbles());
                    }
                    col.GetComponent<SpriteRenderer>().color -= new Color(0, 0, 0, cleaningSpeed);
                    botToothPaste.GetComponent<SpriteRenderer>().color -= new Color(0, 0, 0, cleaningSpeed * 0.5f);
                    if (col.GetComponent<SpriteRenderer>().color.a <= 0.1f)
                    {
                        SoundManager.instance.StopSound();
                        col.GetComponent<PolygonCollider2D>().enabled = false;
                        col.GetComponent<SpriteRenderer>().enabled = false;
                        if (botToothPaste.GetComponent<SpriteRenderer>().color.a <= 0.2f)
                        {
                            botToothPaste.SetActive(false);
                        }
                        counter += 1;
                        CheckForEnd();
                        break;
                    }
                }
                break;
        }
    }

    IEnumerator SpawnBubbles()
    {
        // Cleared before waiting so repeated stay frames do not queue more spawns.
        canSpawnBubbles = false;
        yield return new WaitForSeconds(0.2f);
        // The copy appears at the brush position without a parent, so it stays behind when the
        // brush moves.
        Instantiate(bubbleFoamPref, this.gameObject.transform.position, bubbleFoamPref.transform.rotation);
        canSpawnBubbles = true;
    }

    private void OnTriggerExit2D(Collider2D col)
    {
        // Only YELLOW_TEETH leaving stops the sound, and in the whitening scene it also hides the
        // foam.
        if(col.tag.Equals(Const.YELLOW_TEETH))
        {
            if(whiteScene)
            {
                SoundManager.instance.StopSound();
                bubbleFoamPref.SetActive(false);
            }
            SoundManager.instance.StopSound();
        }
    }

    void CheckForEnd()
    {
        // Four is one per area, and each area counts once because its collider is disabled when it
        // finishes.
        if(counter >= 4)
        {
            // Cancels a pending SpawnBubbles; if one was waiting, canSpawnBubbles stays false.
            StopAllCoroutines();
            if(whiteScene)
            {
                // smilingPatients holds one sprite per patient, indexed like patients.
                patients[patientIndex].GetComponent<SpriteRenderer>().sprite = smilingPatients[patientIndex];
                for (int i = 0; i < toDisableTools.Length; i++)
                {
                    toDisableTools[i].SetActive(false);
                }
            }
            SoundManager.instance.StopSound();
            transform.parent.GetComponent<BoxCollider2D>().enabled = false;
            transform.parent.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0.5f);
            Buttons.SetActive(true);
            UiStuff.instance.fillBarFull.gameObject.SetActive(false);
        }
    }

    bool CheckActiveScene()
    {
        if (SceneManager.GetActiveScene().name.Equals(Const.WHITENING))
        {
            return true;
        }
        return false;
    }
}
