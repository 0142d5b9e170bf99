/*
 * Drags a tool with the pointer and glides it back to its Start position on release, like MoveTool
 * but with no grab offset or named special cases. While dragging, it compares the current position
 * with a sample taken up to a second earlier. When they match it stops the sound manager's sound
 * and turns an effect off. The return glide also stops that sound on every frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MoveTool1 : MonoBehaviour
{
    private bool stopReturning;
    public GameObject Effect;
    public GameObject Effect1;

    private Vector3 objPos;
    private Vector3 FirstPos;
    private float timer;

    void Start()
    {
        objPos = transform.position;
    }

    void Update()
    {
        timer += Time.deltaTime;
        if (timer >= 1)
        {
            // Reference point for CheckPos; it refreshes once a second, so a tool that has not
            // moved since the last sample counts as still.
            FirstPos = transform.position;
            timer = 0;
        }
    }

    private void OnMouseUp()
    {
        stopReturning = false;
        StartCoroutine(MouseUp());

        if (gameObject.transform.childCount > 0)
        {
            if (Effect != null)
            { Effect.SetActive(false);
            }

        }
    }

    void OnMouseDrag()
    {
        Vector3 position = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        transform.position = new Vector3(Mathf.Lerp(transform.position.x, position.x, 0.8f), Mathf.Lerp(transform.position.y, position.y, 0.8f), 0f);
        // Checked on every drag frame, so holding the tool still stops its sound and effect.
        CheckPos(FirstPos, transform.position);
    }

    private void OnMouseDown()
    {
        if (transform.GetComponent<BlinkAnimation>() != null)
        {
            transform.GetComponent<BlinkAnimation>().StopBlinkAnim();
        }
        else if (transform.parent.GetComponent<BlinkAnimation>() != null)
        {
            transform.parent.GetComponent<BlinkAnimation>().StopBlinkAnim();
        }
        else if (transform.childCount > 0)
        {
            if (transform.GetChild(0).GetComponent<BlinkAnimation>() != null)
            {
                transform.GetChild(0).GetComponent<BlinkAnimation>().StopBlinkAnim();
                transform.GetChild(0).GetComponent<BlinkAnimation>().enabled = false;
            }
        }
        // Halts a running return so a tool grabbed mid-glide stays under the pointer.
        stopReturning = true;
    }

    void CheckPos(Vector3 firstPos, Vector3 secondPos)
    {
        if (firstPos == secondPos)
        {
            SoundManager.instance.StopSound();
            // At most one effect is turned off per call: Effect1 only when Effect is missing or
            // already inactive.
            if (Effect != null && Effect.activeInHierarchy)
            {
                Effect.SetActive(false);
            }
            else if (Effect1 != null && Effect1.activeInHierarchy)
            {
                Effect1.SetActive(false);
            }
        }
    }

    IEnumerator MouseUp()
    {
        while (Vector3.Distance(this.transform.position, objPos) >= 0.01f)
        {
            // The sound is stopped once per frame of the glide, and also when the loop breaks on a
            // new press.
            SoundManager.instance.StopSound();
            if (!stopReturning)
            {
                this.transform.position = Vector3.Lerp(this.transform.position, objPos, Time.deltaTime * 5f);
                if (Vector3.Distance(this.transform.position, objPos) <= 0.005f)
                {
                    this.transform.position = objPos;
                }
                yield return null;
            }
            else
                break;
        }
    }
}
