/*
 * Lets the player drag a tool sprite with the pointer and glides it back to its starting position
 * when released. Press, drag and release come from Unity's mouse callbacks on the object's
 * collider. A press stops any blink hint and sets a flag that halts a running return, so grabbing
 * the tool mid-glide leaves it in the hand. Objects named "Spray" and "ToothBrush" get special
 * handling for their collider, grab offset or rotation.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MoveTool : MonoBehaviour
{
    public GameObject Effect;
    private bool stopReturning;

    /// <summary>
    /// World units added to the pointer's y while dragging, which keeps the tool above the finger.
    /// </summary>
    private float touchYOffset;
    /// <summary>
    /// Home position taken in Awake; the return coroutine glides back here.
    /// </summary>
    public Vector3 objPos;
    private Vector3 FirstPos;

    private Vector2 colliderSize;
    private Vector2 colliderOffset;

    private float timer;

    void Awake()
    {
        if (gameObject.name.Equals("Spray"))
        {
            // The Spray's own collider size and offset are cached so OnMouseUp can restore them
            // after the press enlarges it.
            colliderSize = GetComponent<BoxCollider2D>().size;
            colliderOffset = GetComponent<BoxCollider2D>().offset;
        }

        if (gameObject.name.Equals("ToothBrush"))
        {
            touchYOffset = 0;
        }
        else
        {
            touchYOffset = 0.5f;
        }

        objPos = transform.position;
    }

    void Update()
    {
        // Samples the position once a second.
        timer += Time.deltaTime;
        if (timer >= 1)
        {
            FirstPos = transform.position;
            timer = 0;
        }
    }

    private void OnMouseUp()
    {
        if (gameObject.name.Equals("Spray"))
        {
            GetComponent<BoxCollider2D>().size = colliderSize;
            GetComponent<BoxCollider2D>().offset = colliderOffset;
        }

        stopReturning = false;
        // The coroutine runs until the tool is home or until the next press sets stopReturning.
        StartCoroutine(MouseUp());

        if (gameObject.transform.childCount > 0)
        {
            if (Effect != null)
            {
                Effect.SetActive(false);
            }
        }
    }

    void OnMouseDrag()
    {
        Vector3 position = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        // Each drag frame covers 80% of the gap to the pointer, for example x at 0 with the
        // pointer at 10 moves to 8.
        transform.position = new Vector3(Mathf.Lerp(transform.position.x, position.x, 0.8f), Mathf.Lerp(transform.position.y, position.y + touchYOffset, 0.8f), 0f);
    }

    private void OnMouseDown()
    {
        if (gameObject.name.Equals("Spray"))
        {
            // While the Spray is held its collider becomes 1.04 by 0.8 and is raised by 2 units.
            GetComponent<BoxCollider2D>().size = new Vector2(1.04f, 0.8f);
            GetComponent<BoxCollider2D>().offset = new Vector2(0, 2);
        }
        // The blink hint is stopped on the first of self, parent or first child that has one; only
        // a child's component is also disabled.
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
        if (gameObject.name.Equals("ToothBrush"))
        {
            // The brush turns 90 degrees while held; MouseUp snaps it back to no rotation.
            transform.Rotate(new Vector3(0, 0, 90));
        }
        stopReturning = true;
    }

    void CheckPos(Vector3 firstPos, Vector3 secondPos)
    {
        if (firstPos != secondPos)
        {
            if (gameObject.transform.childCount > 0)
            {
                Effect.SetActive(true);
            }
        }
        else
        {
            if (gameObject.transform.childCount > 0)
            {
                Effect.SetActive(false);
            }
        }
    }

    IEnumerator MouseUp()
    {
        if (this.name.Equals("ToothBrush"))
        {
            // Slerp with t of 1 returns the target, so this sets the rotation to identity at once.
            this.transform.localRotation = Quaternion.Slerp(this.transform.localRotation, Quaternion.identity, 1f);

        }
        while (Vector3.Distance(this.transform.position, objPos) >= 0.01f)
        {
            if (!stopReturning)
            {
                // Moves a fraction deltaTime times 5 of the remaining gap per frame, for example
                // about 0.083 at 60 frames per second, so the glide slows as it nears home.
                this.transform.position = Vector3.Lerp(this.transform.position, objPos, Time.deltaTime * 5f);
                // Snaps home once within 0.005 units, since the shrinking steps would otherwise
                // keep going a long time.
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
