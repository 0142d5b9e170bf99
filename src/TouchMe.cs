/*
 * Makes an object disappear on tap: the tap closes an open PopUp and saves FIRST_TIME as 2, hides
 * child 0, starts the SpriteAnimator and deactivates the object one second later. When every
 * sibling under the same parent is inactive, toActivate is enabled and set blinking and the fill
 * bar is reset.
 */
using UnityEngine;

public class TouchMe : MonoBehaviour
{
    public GameObject toActivate,PopUp;

    private void Start()
    {
        // Doubles the default radius of the added circle collider, widening the tap area.
        gameObject.AddComponent<CircleCollider2D>().radius *= 2;
    }

    private void OnMouseDown()
    {
        if(PopUp != null && PopUp.activeInHierarchy)
        {
            PopUp.SetActive(false);
            PlayerPrefs.SetInt(Const.FIRST_TIME, 2);
        }
        if (transform.childCount > 0)
        {
            transform.GetChild(0).gameObject.SetActive(false);
        }
        GetComponent<SpriteAnimator>().enabled = true;
        // Invoke looks Disable up by name, so renaming that method stops the deactivation.
        Invoke("Disable", 1f);
    }

    void Disable()
    {
        gameObject.SetActive(false);
        // Counts inactive siblings, this object included because it was just deactivated.
        int inactiveCount = 0;
        for (int i = 0; i < gameObject.transform.parent.childCount; i++)
        {
            if (!transform.parent.GetChild(i).gameObject.activeInHierarchy)
            {
                inactiveCount++;
                // True only once the count reaches the full child count, which can happen only at
                // the last child, so it fires at most once per call.
                if (inactiveCount >= transform.parent.childCount)
                {
                    toActivate.GetComponent<BoxCollider2D>().enabled = true;
                    BlinkAnimation.instance.ActivateNextBlinkAnim(toActivate);
                    UiStuff.instance.ResetFillBar();
                }
            }
        }
    }
}
