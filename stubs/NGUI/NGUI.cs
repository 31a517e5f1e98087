// Stand-in for the NGUI add-on: the slider and label hold what is set, and the position and
// rotation tweens really move their object.
using UnityEngine;

public class UISlider : MonoBehaviour
{
    public float value = 1;
}

public class UILabel : MonoBehaviour
{
    public string text = "";
}

/// <summary>
/// Moves a value of its object from where it stood to the target over duration seconds of unscaled
/// time, so it runs while the game is paused, shaped by animationCurve when one is set.
/// </summary>
public abstract class UITweener<T> : MonoBehaviour
{
    public AnimationCurve animationCurve;
    public float duration;
    protected T from, to;
    float elapsed;

    protected abstract T value { get; set; }
    protected abstract T Lerp(float factor);

    /// <summary>Adds the tween to the object, or starts the one it has again.</summary>
    protected static TTween Begin<TTween>(GameObject go, float duration, T target) where TTween : UITweener<T>, new()
    {
        TTween tween = go.GetComponent<TTween>();
        if (tween == null) tween = go.AddComponent<TTween>();
        tween.duration = duration;
        tween.elapsed = 0;
        tween.enabled = true;
        tween.from = tween.value;
        tween.to = target;
        return tween;
    }

    void Update()
    {
        elapsed += Time.unscaledDeltaTime;
        float t = duration > 0 ? Mathf.Clamp01(elapsed / duration) : 1;
        value = Lerp(animationCurve != null ? animationCurve.Evaluate(t) : t);
        if (t >= 1) enabled = false;
    }
}

public class TweenPosition : UITweener<Vector3>
{
    public static TweenPosition Begin(GameObject go, float duration, Vector3 pos) => Begin<TweenPosition>(go, duration, pos);
    protected override Vector3 value { get => transform.localPosition; set => transform.localPosition = value; }
    protected override Vector3 Lerp(float factor) => Vector3.Lerp(from, to, factor);
}

public class TweenRotation : UITweener<Quaternion>
{
    public static TweenRotation Begin(GameObject go, float duration, Quaternion rot) => Begin<TweenRotation>(go, duration, rot);
    protected override Quaternion value { get => transform.localRotation; set => transform.localRotation = value; }
    protected override Quaternion Lerp(float factor) => Quaternion.Slerp(from, to, factor);
}
