using UnityEngine;

/// <summary>
/// Plays its frames once on its SpriteRenderer each time it is enabled, then keeps the last frame
/// and disables itself.
/// </summary>
public class SpriteAnimator : MonoBehaviour
{
    public Sprite[] frames;
    public float framesPerSecond = 12f;

    private float timer;

    void OnEnable()
    {
        timer = 0;
        if (frames.Length > 0)
        {
            GetComponent<SpriteRenderer>().sprite = frames[0];
        }
    }

    void Update()
    {
        timer += Time.deltaTime;
        int frame = (int)(timer * framesPerSecond);
        if (frame >= frames.Length)
        {
            enabled = false;
            return;
        }
        GetComponent<SpriteRenderer>().sprite = frames[frame];
    }
}
