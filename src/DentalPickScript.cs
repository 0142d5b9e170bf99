/*
 * Moves a tile from a dispenser onto broken teeth by trigger contact, using this object's own tag
 * as a two-state flag: UNTAGGED means empty and PICKER_WITH_TILE means carrying. Touching a TILE
 * while empty loads it by showing child 0. Touching a BROKEN_TOOTH while loaded leaves a copy of
 * child 0 on that tooth and empties the picker. Once the number of placed tiles reaches the length
 * of activateFixedTeeth, the picker and its parent are switched off, toActivate takes over and the
 * tile source is dimmed.
 */
using UnityEngine;

public class DentalPickScript : MonoBehaviour
{
    public GameObject toActivate;
    [Space]
    public GameObject dentalTile;
    [Space]
    public GameObject[] activateFixedTeeth;
    [Space]
    public GameObject[] blinkAnim;

    /// <summary>
    /// Tiles placed so far; only the length of activateFixedTeeth is compared against it, and its
    /// elements are not read here.
    /// </summary>
    int count;

    private void OnTriggerEnter2D(Collider2D col)
    {
        // Requiring UNTAGGED keeps a picker that already carries a tile from loading a second one.
        if (col.tag.Equals(Const.TILE) && this.tag.Equals(Const.UNTAGGED))
        {
            this.transform.GetChild(0).gameObject.SetActive(true);
            this.tag = Const.PICKER_WITH_TILE;
        }
        else if (col.tag.Equals(Const.BROKEN_TOOTH) && this.tag.Equals(Const.PICKER_WITH_TILE))
        {
            count++;
            col.transform.GetChild(0).gameObject.SetActive(false);
            this.tag = Const.UNTAGGED;
            if(col.gameObject.transform.parent.GetComponent<BlinkAnimation>() != null)
            {
                col.gameObject.transform.parent.GetComponent<BlinkAnimation>().StopBlinkAnim();
            }

            // The copy is parented to the tooth so it stays attached to it, and it starts at the
            // tooth's position before the offset below.
            GameObject fixedTeeth = Instantiate(this.transform.GetChild(0).gameObject, col.gameObject.transform.position, Quaternion.identity,col.transform);
            // The copied collider is replaced by a new trigger BoxCollider2D, and the copy is
            // retagged so it no longer reads as the carried tile.
            Destroy(fixedTeeth.GetComponent<BoxCollider2D>());
            fixedTeeth.tag = Const.TOOTH_WITH_TILE;
            fixedTeeth.GetComponent<SpriteRenderer>().sortingOrder = 4;
            fixedTeeth.AddComponent<BoxCollider2D>().isTrigger = true;
            // Parent local y above 1.5 shifts the tile down by 0.05, otherwise up by 0.1; for
            // example y = 2 gives a downward shift.
            if(this.transform.parent.localPosition.y > 1.5f)
            {
                fixedTeeth.transform.position -= new Vector3(0, 0.05f, 0);
            }
            else
            {
                fixedTeeth.transform.position += new Vector3(0, 0.1f, 0);
            }
            col.GetComponent<SpriteMask>().enabled = true;
            this.transform.GetChild(0).gameObject.SetActive(false);
            // With its collider removed, the tooth cannot receive another tile.
            Destroy(col.GetComponent<BoxCollider2D>());
            // With three entries in activateFixedTeeth, the third placement ends this step.
            if (count >= activateFixedTeeth.Length)
            {
                this.transform.parent.GetComponent<BoxCollider2D>().enabled = false;
                GetComponent<BoxCollider2D>().enabled = false;
                toActivate.GetComponent<BoxCollider2D>().enabled = true;
                BlinkAnimation.instance.ActivateNextBlinkAnim(toActivate);
                this.transform.parent.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0.5f);
                dentalTile.GetComponent<BlinkAnimation>().StopBlinkAnim();
                dentalTile.transform.GetChild(0).gameObject.SetActive(false);
                dentalTile.GetComponent<SpriteRenderer>().color = new Color(1,1,1,0.5f);
                for(int i = 0; i < blinkAnim.Length; i++)
                {
                    blinkAnim[i].SetActive(true);
                }
            }
        }
    }
}
