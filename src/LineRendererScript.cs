/*
 * Shows the laser only while this object overlaps an END_OF_ZOOM collider.
 */
using UnityEngine;

public class LineRendererScript : MonoBehaviour
{

    public GameObject laser;
    [Space]
    public GameObject greenStainPopUp;
    public GameObject pinkStainPopUp;
    public GameObject redStainPopUp;
    public GameObject blueStainPopUp;
    [Space]
    public Sprite greenLaser;
    public Sprite pinkLaser;
    public Sprite redLaser;
    public Sprite blueLaser;
    [Space]
    public int colorIndex;

    void OnTriggerEnter2D(Collider2D col)
    {

        if (col.tag.Equals(Const.END_OF_ZOOM))
        {
            laser.SetActive(true);
        }
    }

    /// <summary>
    /// Leaving any END_OF_ZOOM collider hides the laser, even if another such collider is still
    /// overlapped.
    /// </summary>
    void OnTriggerExit2D(Collider2D col)
    {

        if (col.tag.Equals(Const.END_OF_ZOOM))
        {
            laser.SetActive(false);
        }
    }
}
