/*
 * Colour-choice panel for the laser stage. ChangeColor locks the panel, disables the back buttons
 * and tools, and arms the laser and BacteriaTrigger. It then shows the matching stain pop-up,
 * tints the laser and disables that colour's button, so each colour can be chosen once.
 * BacteriaTrigger later unlocks the panel and increments count when the group is cleared.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonsUI : MonoBehaviour
{
    public BacteriaTrigger bacteriaTrigger;
    public GameObject laser;
    public ParticleSystem laserEffect;
    [Space]
    public GameObject greenStainPopUp;
    public GameObject pinkStainPopUp;
    public GameObject redStainPopUp;
    public GameObject blueStainPopUp;
    [Space]
    public Sprite greenLaser;
    public Sprite redLaser;
    public Sprite pinkLaser;
    public Sprite blueLaser;
    [Space]
    public GameObject scope;
    /// <summary>
    /// Gate for ChangeColor: false while a colour group is in progress, and set true again by
    /// BacteriaTrigger.
    /// </summary>
    public bool isInteractable;
    /// <summary>
    /// 1 green, 2 pink, 3 red, 4 blue; BacteriaTrigger reads it to decide which stains may fade.
    /// </summary>
    public int colorIndex;

    [Space]
    public int count;
    [Space]
    public Image[] QuitBack;
    [Space]
    public GameObject[] toolsDuringLaser;

    private ParticleSystem.MainModule ps;
    /// <summary>
    /// Target scale for the pop-ups, reached over two seconds by iTween.
    /// </summary>
    private Vector3 popUpScale = new Vector3(.58f, .58f, .58f);

    void Start()
    {
        isInteractable = true;
        ps = laserEffect.main;
    }

    void disableTools()
    {
        for (int i = 0; i < toolsDuringLaser.Length; i++)
        {
            toolsDuringLaser[i].SetActive(false);
        }
    }

    public void ChangeColor(int colorIndex)
    {
        if (isInteractable)
        {
            foreach (Image img in QuitBack)
            {
                img.raycastTarget = false;
            }
            disableTools();

            laser.transform.parent.GetComponent<BoxCollider2D>().enabled = true;
            BlinkAnimation.instance.ActivateNextBlinkAnim(laser.transform.parent.gameObject);

            scope.SetActive(true);
            isInteractable = false;
            this.colorIndex = colorIndex;
            // Resets the tip's per-group count so clearing for the new group starts from zero.
            bacteriaTrigger.count = 0;
            // BacteriaTrigger turns its tip off after each group; each new colour turns it back on.
            bacteriaTrigger.gameObject.SetActive(true);
            switch (colorIndex)
            {
                case 1:
                    greenStainPopUp.SetActive(true);
                    ps.startColor = Color.green;
                    laser.GetComponent<SpriteRenderer>().sprite = greenLaser;
                    iTween.ScaleTo(greenStainPopUp, popUpScale, 2f);
                    break;
                case 2:
                    pinkStainPopUp.SetActive(true);
                    ps.startColor = new Color(1f, 0.55f, 1f);
                    laser.GetComponent<SpriteRenderer>().sprite = pinkLaser;
                    iTween.ScaleTo(pinkStainPopUp, popUpScale, 2f);
                    break;
                case 3:
                    redStainPopUp.SetActive(true);
                    ps.startColor = Color.red;
                    laser.GetComponent<SpriteRenderer>().sprite = redLaser;
                    iTween.ScaleTo(redStainPopUp, popUpScale, 2f);
                    break;
                case 4:
                    blueStainPopUp.SetActive(true);
                    ps.startColor = Color.blue;
                    laser.GetComponent<SpriteRenderer>().sprite = blueLaser;
                    iTween.ScaleTo(blueStainPopUp, popUpScale, 2f);
                    break;
            }
            // Child buttons must be ordered green, pink, red, blue so that colorIndex - 1 picks
            // the pressed one; an index outside 1 to 4 has no case above.
            transform.GetChild(colorIndex - 1).GetComponent<Button>().interactable = false;
        }
    }
}
