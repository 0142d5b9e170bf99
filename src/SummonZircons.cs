/*
 * Clears each saved sticker choice for the current patient on Awake. Summon enables the next
 * button, rolls in the sticker slider, shows the stickers and hides the sucker. For 0.05 seconds
 * the SliderHide sprites sit at sorting order -100; they are then raised to 6, with the first set
 * to 5, and this object destroys itself.
 */
using UnityEngine;
using UnityEngine.UI;

public class SummonZircons : MonoBehaviour {
    public GameObject StickersSlider;
    public GameObject Stickers;

    [Space]
    public GameObject SuckerObj;

    [Space]
    public GameObject[] SliderHide;

    [Space]
    public GameObject toActivate;

    void Awake() {
        DeleteStickerPrefs();
    }

    public void Summon() {
        SoundManager.instance.PlayButtonSound();
        foreach (GameObject Zir in SliderHide) {
            Zir.GetComponent<SpriteRenderer>().sortingOrder = -100; 
        }
        toActivate.GetComponent<Button>().interactable = true;
        StickersSlider.GetComponent<Animator>().SetTrigger("RollIt");
        Stickers.SetActive(true);
        SuckerObj.SetActive(false);
        Invoke("ActivateNstuff", 0.05f);
    }

    void ActivateNstuff() {
        foreach (GameObject Zir in SliderHide) {
            Zir.GetComponent<SpriteRenderer>().sortingOrder = 6;
        }
        SliderHide[0].GetComponent<SpriteRenderer>().sortingOrder = 5;
        Destroy(gameObject);
    }

    void DeleteStickerPrefs() {
        for (int i = 0; i < Stickers.transform.childCount; i++) {
            // The key is built from the prefix, the child's name and the patient number, the same
            // pattern TouchScaleDestroy sets and deletes.
            PlayerPrefs.DeleteKey(Const.STICKER_SELECTED + Stickers.transform.GetChild(i).name + PlayerPrefs.GetInt(Const.CHOSEN_PATIENT));
        }
    }

}
