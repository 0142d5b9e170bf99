/*
 * Counts X-ray hits in the Const.XRAY preference because each hit destroys this tool and leaves a
 * copy at its starting point. A hit removes the target's collider, shows its sprite and hides its
 * first child. When the count reaches the number of siblings under the target's parent, the count
 * is cleared, the copy is disabled and faded, and the X-ray images get colliders and blink
 * animations.
 */
using UnityEngine;

public class XRayTool : MonoBehaviour {
    public GameObject[] XRay;
    [Space]
    public GameObject[] blinkAnim;

    int count;

    Vector3 originXRayPoint;

    void Start() {
        originXRayPoint = transform.position;
    }
    void OnTriggerEnter2D(Collider2D col) {
        if (col.tag.Equals(Const.XRAY)) {
            count = PlayerPrefs.GetInt(Const.XRAY, 0);
            count++;
            PlayerPrefs.SetInt(Const.XRAY, count);

            SoundManager.instance.PlayOneShoot(10);

            Destroy(col.GetComponent<BoxCollider2D>());
            col.GetComponent<SpriteRenderer>().enabled = true;
            col.transform.GetChild(0).gameObject.SetActive(false);

            // The copy's own Start records this same point, so every later copy returns to the
            // first origin.
            GameObject toolCopy = Instantiate(gameObject, originXRayPoint, Quaternion.identity, transform.parent);
            toolCopy.GetComponent<BlinkAnimation>().StopBlinkAnim();
            // With three targets under one parent, the third hit gives count 3, and 3 <= 3
            // finishes the step.
            if (col.transform.parent.childCount <= count) {
                PlayerPrefs.DeleteKey(Const.XRAY);
                toolCopy.GetComponent<BoxCollider2D>().enabled = false;
                toolCopy.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 0.5f);
                foreach (GameObject xRayImage in XRay) {
                    xRayImage.AddComponent<BoxCollider2D>();
                    BlinkAnimation.instance.ActivateNextBlinkAnim(xRayImage);
                }
                for(int i = 0; i < blinkAnim.Length; i++) {
                    blinkAnim[i].SetActive(true);
                }
            }


            Destroy(gameObject);
        }
    }
}
