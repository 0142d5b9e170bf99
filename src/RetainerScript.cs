using UnityEngine;

/// <summary>
/// Drop target for the retainer: matches when the dragged object has the same name as this one.
/// </summary>
public class RetainerScript : MonoBehaviour {

    public GameObject toActivate;
    [Space]
    public GameObject toDisable;
    [Space]
    public GameObject retainer;

    [Space]
    public GameObject[] blinkAnim;

    Vector3 originPos;

    void Start() {
        originPos = retainer.transform.position;
    }

    void OnTriggerEnter2D(Collider2D col) {

        if (this.name.Equals(col.gameObject.name)) {
            // Hides this target's child as soon as the match is made.
            gameObject.transform.GetChild(0).gameObject.SetActive(false);

            SoundManager.instance.PlayOneShoot(14);

            //turn it on or hide it
            GetComponent<SpriteRenderer>().enabled = true;
            GetComponent<BoxCollider2D>().enabled = false;

            //store instance of the object with a modified colour and to be parented by the same parent, for clean up
            GameObject passed = Instantiate(col.gameObject, originPos, Quaternion.identity, col.transform.parent);
            passed.GetComponent<BlinkAnimation>().StopBlinkAnim();

            // Copy is half transparent and has its collider off, so it shows as used and cannot be
            // dragged again.
            passed.GetComponent<BoxCollider2D>().enabled = false;
            passed.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 0.5f);

            //destroy original object
            Destroy(col.gameObject);
            //activate next objects after hiding unnecesary objects (retainer)
            toDisable.SetActive(false);

            // Runs after toDisable is hidden so only the next tool is left to use.
            toActivate.GetComponent<BoxCollider2D>().enabled = true;
            BlinkAnimation.instance.ActivateNextBlinkAnim(toActivate);
            for (int i = 0; i < blinkAnim.Length; i++) {
                blinkAnim[i].SetActive(true);
            }

        }
    }
}
