using UnityEngine;

/// <summary>
/// Shared helpers: where a target lies from a transform's point of view, and tween curves.
/// </summary>
public class MyTools
{
    /// <summary>
    /// Starts and ends flat, for panels that slide in and out.
    /// </summary>
    public static AnimationCurve ANIMATIONCURVE_EASE_IN_OUT = new AnimationCurve(new Keyframe(0f, 0f, 0f, 0f), new Keyframe(1f, 1f, 0f, 0f));

    /// <summary>
    /// The cosine of the flat angle between me's forward and the way to target, kept within -1..1
    /// so that Mathf.Acos never gives NaN.
    /// </summary>
    public static float AtMyForward(Transform me, Transform target)
    {
        Vector3 forward = me.forward;
        Vector3 way = target.position - me.position;
        forward.y = 0;
        way.y = 0;

        return Mathf.Clamp(Vector3.Dot(forward.normalized, way.normalized), -1f, 1f);
    }

    public static bool AtMyRight(Transform me, Transform target)
    {
        return Vector3.Dot(me.right, target.position - me.position) > 0;
    }
}
