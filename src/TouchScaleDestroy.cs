/*
 * Handles sticker placement on a slot and removal by touch. A sticker-tagged object entering a
 * slot not yet tagged as stain gives the slot its sprite, saves its numeric name under a per-slot,
 * per-patient key, and is replaced by a copy at its MoveTool start position. Clicking the slot
 * swaps it for an empty, untagged copy with the same name and deletes that key.
 */
using UnityEngine;

public class TouchScaleDestroy : MonoBehaviour {

    bool canUseScale;
    Vector2 firstTouch;
    bool hasPosition;
    float timer;
    bool setTimer;

    int stickerIndex;


    void OnMouseDown() {

        GameObject clearedTooth = Instantiate(gameObject, transform.position, transform.rotation, transform.parent);
        clearedTooth.GetComponent<SpriteRenderer>().sprite = null;
        clearedTooth.tag = Const.UNTAGGED;
        clearedTooth.name = name;
        
        PlayerPrefs.DeleteKey(Const.STICKER_SELECTED + gameObject.name + PlayerPrefs.GetInt(Const.CHOSEN_PATIENT));
            Destroy(gameObject);
    }

    void OnTriggerEnter2D(Collider2D col) {

        if (col.gameObject.tag.Equals(Const.STICKER) && !tag.Equals(Const.STAIN)) {

            // int.Parse throws unless the sticker's name is an integer, so stickers must be named
            // by number.
            stickerIndex = int.Parse(col.name);

            PlayerPrefs.SetInt(Const.STICKER_SELECTED + gameObject.name + PlayerPrefs.GetInt(Const.CHOSEN_PATIENT), stickerIndex);
            transform.GetComponent<SpriteRenderer>().sprite = col.gameObject.GetComponent<SpriteRenderer>().sprite;
            tag = Const.STAIN;

            GameObject stickerCopy = Instantiate(col.gameObject, col.transform.GetComponent<MoveTool>().objPos, col.transform.rotation, col.transform.parent);
            stickerCopy.name = col.name;
            Destroy(col.gameObject);

        }

    }
}
