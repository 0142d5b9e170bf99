/*
 * Restores saved sticker choices for the current patient. For each holder, the key is
 * STICKER_SELECTED, then the holder's name, then the chosen patient number. When that key exists,
 * its stored int indexes ZirconSprites, so holders with no saved key keep their current sprite.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Decoration : MonoBehaviour
{
    public Sprite[] ZirconSprites;
    public GameObject[] ZirconsHolders;


    void Start()
    {
        foreach (GameObject item in ZirconsHolders)
        {
            if (PlayerPrefs.HasKey(Const.STICKER_SELECTED + item.name + PlayerPrefs.GetInt(Const.CHOSEN_PATIENT)))
            {
                item.GetComponent<SpriteRenderer>().sprite = ZirconSprites[PlayerPrefs.GetInt(Const.STICKER_SELECTED + item.name + PlayerPrefs.GetInt(Const.CHOSEN_PATIENT))];
            }
        }
    }

}
