/*
 * Shows one of two child overlays for about half a second after every three seconds of play,
 * choosing the child by the parent sprite's name. If the name contains neither "open" nor "smile",
 * the timer keeps growing and no overlay is shown until the sprite changes.
 */
using UnityEngine;

public class BlinkAnim : MonoBehaviour
{
    private float timer;
    private SpriteRenderer mySprRend;

    void Start()
    {
        mySprRend = GetComponent<SpriteRenderer>();
    }

    void Update()
    {
        timer += Time.deltaTime;

        if (timer > 3 && mySprRend.sprite.name.Contains("open"))
        {
            // Resetting the timer makes the next frames fall into the 0.5 to 3 second branch,
            // which hides both children again after half a second.
            transform.GetChild(0).gameObject.SetActive(true);
            timer = 0;
        }
        else if (timer > 3 && mySprRend.sprite.name.Contains("smile"))
        {
            transform.GetChild(1).gameObject.SetActive(true);
            timer = 0;
        }

        else if (timer > 0.5f && timer < 3)
        {
            transform.GetChild(0).gameObject.SetActive(false);
            transform.GetChild(1).gameObject.SetActive(false);
        }
    }
}
