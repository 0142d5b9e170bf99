// Stand-in for the iTween library (not its code): a small working replacement for the two tweens
// src/ uses, driven by the engine's frames from a component on the target that removes itself.
using UnityEngine;

public class iTween : MonoBehaviour
{
    Vector3 from, to, amount;
    float duration, elapsed;
    bool shake;

    /// <summary>Moves the target's localScale linearly to scale over time seconds.</summary>
    public static void ScaleTo(GameObject target, Vector3 scale, float time) => Add(target, scale, Vector3.zero, time, false);

    /// <summary>Shakes localScale by up to amount for time seconds, then puts it back.</summary>
    public static void ShakeScale(GameObject target, Vector3 amount, float time) => Add(target, target.transform.localScale, amount, time, true);

    static void Add(GameObject target, Vector3 to, Vector3 amount, float time, bool shake)
    {
        iTween tween = target.AddComponent<iTween>();
        tween.from = target.transform.localScale;
        tween.to = to;
        tween.amount = amount;
        tween.duration = time;
        tween.shake = shake;
    }

    void Update()
    {
        elapsed += Time.deltaTime;
        float t = duration > 0 ? Mathf.Clamp01(elapsed / duration) : 1f;
        if (shake)
            transform.localScale = from + amount * ((1 - t) * (elapsed * 60 % 2 < 1 ? 1 : -1));
        else
            transform.localScale = Vector3.Lerp(from, to, t);
        if (t >= 1)
        {
            transform.localScale = to;
            Destroy(this);
        }
    }
}
