using UnityEngine;

/// <summary>
/// Shows the player the next step: while enabled it blinks its sprite by pulsing the alpha, and
/// disabling it puts the colour back. instance is the last one awoken.
/// </summary>
public class BlinkAnimation : MonoBehaviour
{
    public static BlinkAnimation instance;

    public float blinkSpeed = 2f;

    private SpriteRenderer spriteRenderer;
    private Color originalColor;

    void Awake()
    {
        instance = this;
        spriteRenderer = GetComponent<SpriteRenderer>();
    }

    void OnEnable()
    {
        if (spriteRenderer != null)
        {
            originalColor = spriteRenderer.color;
        }
    }

    void Update()
    {
        if (spriteRenderer != null)
        {
            // The alpha swings between the original and 30% of it.
            float pulse = 1f - 0.7f * Mathf.PingPong(Time.time * blinkSpeed, 1f);
            spriteRenderer.color = new Color(originalColor.r, originalColor.g, originalColor.b, originalColor.a * pulse);
        }
    }

    void OnDisable()
    {
        if (spriteRenderer != null)
        {
            spriteRenderer.color = originalColor;
        }
    }

    /// <summary>
    /// Starts the blink on next, when it has one.
    /// </summary>
    public void ActivateNextBlinkAnim(GameObject next)
    {
        BlinkAnimation blink = next.GetComponent<BlinkAnimation>();
        if (blink != null)
        {
            blink.StartBlinkAnim();
        }
    }

    public void StartBlinkAnim()
    {
        enabled = true;
    }

    public void StopBlinkAnim()
    {
        enabled = false;
    }
}
