/*
 * Laser tip that fades bacteria and coloured stains while it overlaps them. It works with
 * ButtonsUI, which picks the laser colour and resets this component's count before each round.
 * Each physics step of contact lowers the target's sprite alpha, and once the alpha reaches 0.1
 * the target is hidden and counted. When a group is cleared, the tools and back buttons come back,
 * ButtonsUI becomes interactable again and its round counter rises. After the fourth round the
 * patient sprite is swapped and the next button is enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class BacteriaTrigger : MonoBehaviour
{
    public GameObject nextBtn;
    public ButtonsUI buttonUI;
    [Space]
    public GameObject laser;
    public ParticleSystem laserEffect;
    [Space]
    public GameObject sucker;
    [Space]
    public int count;
    [Space]
    public Image[] QuitBack;
    [Space]
    public GameObject[] patients;
    [Space]
    public Sprite[] patientSpr;
    [Space]
    public GameObject[] toolsDuringLaser;

    /// <summary>
    /// Module handle for laserEffect; setting loop on it changes the live particle system.
    /// </summary>
    private ParticleSystem.MainModule ps;
    private int colorIndex;
    /// <summary>
    /// Alpha removed per DestroyBacteria call: 0.005 for bacteria and 0.03 for stains, reassigned
    /// on every contact step before fading.
    /// </summary>
    private float cleaningSpeed;

    void Start()
    {
        cleaningSpeed = 0.005f;
        ps = laserEffect.main;
        laserEffect.Stop(true);
        ps.loop = false;
    }

    void OnTriggerStay2D(Collider2D col)
    {
        // Read on every step, so a colour change in ButtonsUI takes effect on the next step.
        colorIndex = buttonUI.colorIndex;

        if (col.tag.Equals(Const.BACTERIA))
        {
            cleaningSpeed = 0.005f;
            laser.SetActive(true);
            laser.GetComponent<Animator>().enabled = true;
            laserEffect.gameObject.SetActive(true);

            // Called twice per step, so bacteria lose 0.01 alpha per step; going from 1 to 0.1
            // takes about 90 steps.
            DestroyBacteria(col.gameObject);
            ps.loop = true;
            laserEffect.Play();
            DestroyBacteria(col.gameObject);
        }
        else if (col.tag.Equals(Const.STAIN))
        {
            cleaningSpeed = 0.03f;
            laser.SetActive(true);
            laser.GetComponent<Animator>().enabled = true;
            laserEffect.gameObject.SetActive(true);
            ps.loop = true;
            laserEffect.Play();
            // A stain fades only when its name matches the chosen colour (1 green, 2 pink, 3 red,
            // 4 blue), while the laser and effect still run on a mismatch.
            switch (col.gameObject.name)
            {
                case "GreenStain":
                    if (colorIndex == 1)
                    {
                        DestroyBacteria(col.gameObject);
                    }
                    break;
                case "PinkStain":
                    if (colorIndex == 2)
                    {
                        DestroyBacteria(col.gameObject);
                    }
                    break;
                case "RedStain":
                    if (colorIndex == 3)
                    {
                        DestroyBacteria(col.gameObject);
                    }
                    break;
                case "BlueStain":
                    if (colorIndex == 4)
                    {
                        DestroyBacteria(col.gameObject);
                    }
                    break;
            }
        }

    }


    void OnTriggerExit2D(Collider2D col)
    {
        // Leaving either kind of target shuts off the laser, effect and sound, even if that target
        // was not cleared.
        if (col.tag.Equals(Const.BACTERIA) || col.tag.Equals(Const.STAIN))
        {
            laser.SetActive(false);
            laserEffect.Stop();
            laserEffect.gameObject.SetActive(false);
            SoundManager.instance.StopSound();
        }
    }

    void DestroyBacteria(GameObject col)
    {

        // Targets already at or below 0.1 alpha are left untouched.
        if (col.GetComponent<SpriteRenderer>().color.a >= 0.1f)
        {
            SoundManager.instance.PlayLoopingSound(18);
            col.GetComponent<SpriteRenderer>().color -= new Color(0, 0, 0, cleaningSpeed);

            if (col.GetComponent<SpriteRenderer>().color.a <= 0.1f)
            {
                col.GetComponent<CircleCollider2D>().enabled = false;
                col.SetActive(false);
                laserEffect.Stop();
                SoundManager.instance.StopSound();
                laserEffect.gameObject.SetActive(false);
                GetComponent<CircleCollider2D>().enabled = true;
                laser.SetActive(false);
                laser.GetComponent<Animator>().enabled = false;
                count++;
                // The group ends when the count reaches the parent's child count minus one; for
                // example, a parent with 5 children finishes after 4 cleared targets.
                if (count >= col.transform.parent.childCount - 1)
                {
                    for (int i = 0; i < toolsDuringLaser.Length; i++)
                    {
                        toolsDuringLaser[i].SetActive(true);
                        Destroy(toolsDuringLaser[i].GetComponent<BlinkAnimation>());
                    }
                    foreach (Image img in QuitBack)
                    {
                        img.raycastTarget = true;
                    }
                    buttonUI.isInteractable = true;
                    buttonUI.count++;
                    // ButtonsUI.count counts finished colour groups, and the fourth one finishes
                    // the scene.
                    if (buttonUI.count >= 4)
                    {

                        // CHOSEN_PATIENT is stored 1-based with a default of 1, so it is shifted
                        // to a 0-based index into patients and patientSpr.
                        patients[PlayerPrefs.GetInt(Const.CHOSEN_PATIENT, 1) - 1].GetComponent<SpriteRenderer>().sprite = patientSpr[PlayerPrefs.GetInt(Const.CHOSEN_PATIENT, 1) - 1];
                        transform.parent.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 0.5f);
                        sucker.SetActive(false);
                        nextBtn.GetComponent<Button>().interactable = true;
                        buttonUI.gameObject.SetActive(false);
                    }

                    transform.parent.GetComponent<BoxCollider2D>().enabled = false;
                    // Deactivating the tip stops further trigger callbacks on it for this group.
                    gameObject.SetActive(false);
                    laser.SetActive(false);
                    // The cleared group's parent shrinks to zero scale over one second.
                    iTween.ScaleTo(col.transform.parent.gameObject, Vector3.zero, 1f);
                    laserEffect.gameObject.SetActive(false);
                }
            }
        }

    }

}
