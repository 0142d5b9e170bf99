/*
 * Handles tool contact with mouth colliders across several treatment steps, with each instance's
 * behaviour chosen by its own name and inspector fields. The spray on TOP_RIGHT_TEETH_COL fades
 * the stink and fills the bar while spawning spray effects every second, then unlocks
 * healingPaste. Toothpaste contact shows two paste layers and enables nextCol, and once both
 * topThanBotPaste objects are active the toothbrush is unlocked. The sucker on BOT_RIGHT_TEETH_COL
 * starts the water animation and unlocks the mirror. Leaving a collider stops sound and, unless
 * the leaving object is tagged TOOTH_PASTE, stops every coroutine of this component.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class TeethTrigger : MonoBehaviour
{
    public GameObject spray, healingPaste, toothPaste;
    //tools
    public GameObject toothBrush, laserGun, sucker, mirror;
    [Space]
    public GameObject suckerToActivate;
    [Space]
    public GameObject[] toAnableDisable;
    [Space]
    public GameObject stink;
    [Space]
    public GameObject sprayEffectPref;
    [Space]
    public GameObject firstPaste;
    public GameObject secondPaste;
    [Space]
    public GameObject tools;
    [Space]
    public GameObject nextCol;
    [Space]
    public GameObject BotMouth;
    public GameObject TopMouth;
    [Space]
    public GameObject[] toDisablePaste;
    [Space]
    public GameObject[] topThanBotPaste;
    [Space]
    public GameObject WaterInMouth;
    [Space]
    public GameObject sprayBlink;
    [Space]
    public GameObject[] cutBlinkObj;
    [Space]
    public GameObject[] mirrorBlink;
    
    /// <summary>
    /// Amount per second by which the stink alpha falls and the fill bar rises.
    /// </summary>
    float cleaningSpeed = 0.35f;
    float timer;
    float timeSpeed;

    bool startAnimLoop;

    private void Start()
    {
        timeSpeed = 1.0f;
        // PASTE_COUNTER goes back to 0 each time this component starts.
        PlayerPrefs.SetInt(Const.PASTE_COUNTER, 0);
    }

    private void OnTriggerEnter2D(Collider2D col)
    {
        // The null check lets instances without a spray assigned skip straight to the other
        // branches.
        if(spray != null && col.gameObject.name.Equals(spray.name) && this.name.Equals(Const.TOP_RIGHT_TEETH_COL))
        {
            sprayBlink.SetActive(false);
            StartCoroutine(StinkAlpha());
            StartCoroutine(SpawnSpray());
        }
        else if(col.gameObject.name.Equals(toothPaste.name))
        {
            StartCoroutine(ActivateObj(col.transform.parent.gameObject));
        }
        else if(col.gameObject.name.Equals(sucker.name) && this.name.Equals(Const.BOT_RIGHT_TEETH_COL))
        {
            WaterInMouth.GetComponent<Animator>().SetBool("Water",true);
            suckerToActivate.SetActive(true);
            // The sucker's AudioSource is enabled only when SOUND is nonzero; the default of 0
            // keeps it off.
            if(PlayerPrefs.GetInt(Const.SOUND, 0) != 0)
            {
                suckerToActivate.GetComponent<AudioSource>().enabled = true;
            }
            col.GetComponent<BoxCollider2D>().enabled = false;
            col.GetComponent<SpriteRenderer>().color = new Color(1,1,1,0.5f);
            mirror.GetComponent<BoxCollider2D>().enabled = true;
            BlinkAnimation.instance.ActivateNextBlinkAnim(mirror);
            for (int i = 0; i < mirrorBlink.Length; i++)
            {
                mirrorBlink[i].SetActive(true);
            }
            if(UiStuff.instance.suckerBlink != null)
            {
                UiStuff.instance.suckerBlink.SetActive(false);
            }
        }
    }

    private void OnTriggerExit2D(Collider2D col)
    {
        SoundManager.instance.StopSound();
        if(!col.tag.Equals(Const.TOOTH_PASTE))
        {
            // Stops the spray loop and stink fade when the spray leaves, while an exiting paste
            // tube leaves ActivateObj running so its delayed half still completes.
            StopAllCoroutines();
        }
    }

    /// <summary>
    /// Restarts itself once a second, so it runs until StopAllCoroutines is called on exit or at
    /// the end of StinkAlpha.
    /// </summary>
    IEnumerator SpawnSpray()
    {
        SoundManager.instance.PlayOneShoot(2);
        GameObject sprayEffect = Instantiate(sprayEffectPref, spray.transform.position, sprayEffectPref.transform.rotation, spray.transform.parent);
        // Offset is applied in the local space of the spray's parent, where the effect was
        // created.
        sprayEffect.transform.localPosition += new Vector3(0.5f, 0.59f, 0);
        yield return new WaitForSeconds(1.0f);
        StartCoroutine(SpawnSpray());
    }

    IEnumerator StinkAlpha()
    {
        // Alpha falls and the bar rises by the same amount each frame, so starting from alpha 1
        // and an empty bar, both limits are reached after about 2.8 seconds.
        while(stink.GetComponent<SpriteRenderer>().color.a > 0.01f)
        {
            yield return new WaitForEndOfFrame();
            stink.GetComponent<SpriteRenderer>().color -= new Color(0, 0, 0, cleaningSpeed * Time.deltaTime);
            UiStuff.instance.fillBarFull.fillAmount += cleaningSpeed * Time.deltaTime;
            if(UiStuff.instance.fillBarFull.fillAmount >= 0.99f)
            {
                stink.SetActive(false);
                Destroy(stink);
                UiStuff.instance.fillBarFull.gameObject.SetActive(false);
                break;
            }
        }
        // Reached only if the fade finishes, because leaving the collider stops this coroutine
        // earlier.
        spray.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0.5f);
        spray.GetComponent<BoxCollider2D>().enabled = false;
        healingPaste.GetComponent<BoxCollider2D>().enabled = true;
        BlinkAnimation.instance.ActivateNextBlinkAnim(healingPaste);
        healingPaste.transform.GetChild(0).GetComponent<BoxCollider2D>().enabled = true;
        for (int i = 0; i < cutBlinkObj.Length; i++)
        {
            cutBlinkObj[i].SetActive(true);
        }
        yield return new WaitForEndOfFrame();
        // Also ends the SpawnSpray loop, along with this coroutine itself.
        StopAllCoroutines();
    }

    IEnumerator ActivateObj(GameObject collider)
    {
        // Switching off this area's collider keeps the same area from being pasted twice.
        gameObject.GetComponent<PolygonCollider2D>().enabled = false;
        SoundManager.instance.PlayWithoutLoop(15);
        firstPaste.SetActive(true);
        // The second paste layer appears 0.1 seconds after the first.
        yield return new WaitForSeconds(0.1f);
        secondPaste.SetActive(true);
        if(nextCol != null)
        {
            nextCol.GetComponent<PolygonCollider2D>().enabled = true;
        }
        // Both entries must be present; both being active means the top and bottom have been
        // pasted.
        if (topThanBotPaste[0].activeInHierarchy && topThanBotPaste[1].activeInHierarchy)
        {
            collider.transform.GetChild(0).GetComponent<BoxCollider2D>().enabled = false;
            // The used paste tube is drawn at order 11 and the brush at 12, so the brush renders
            // above it.
            collider.GetComponent<SpriteRenderer>().sortingOrder = 11;
            collider.GetComponent<BoxCollider2D>().enabled = false;
            collider.GetComponent<SpriteRenderer>().color = new Color(1,1,1,0.5f);
            toothBrush.GetComponent<BoxCollider2D>().enabled = true;
            BlinkAnimation.instance.ActivateNextBlinkAnim(toothBrush);
            toothBrush.GetComponent<SpriteRenderer>().sortingOrder = 12;
            UiStuff.instance.ResetFillBar();
            foreach (GameObject go in toAnableDisable)
            {
                go.GetComponent<PolygonCollider2D>().enabled = false;
            }
            foreach (GameObject go in toDisablePaste)
            {
                go.SetActive(false);
            }
        }
    }
}
