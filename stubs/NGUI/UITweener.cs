// Stand-in for NGUI (not NGUI itself): tweens that move a value from `from` to `to` as frames run.
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    public float duration = 1f;
    public float tweenFactor;

    protected abstract void Apply(float factor);

    public void ResetToBeginning()
    {
        tweenFactor = 0f;
        Apply(0f);
    }

    public void PlayForward()
    {
        enabled = true;
        Apply(tweenFactor);
    }

    // Runs on unscaled time, as NGUI's tweens do by default.
    protected void Update()
    {
        if (!enabled)
        {
            return;
        }
        float dt = Time.unscaledDeltaTime;
        // The factor rises in a straight line from its current value and the tween switches itself
        // off at 1; this stub has no start delay, easing curve, loop or ping-pong style, all of
        // which NGUI tweens offer.
        float step = duration > 0f ? dt / duration : 1f;
        float f = Mathf.Clamp01(tweenFactor + step);
        tweenFactor = f > 0.9999f ? 1f : f < 0.0001f ? 0f : f;
        Apply(tweenFactor);
        if (tweenFactor == 1f)
        {
            enabled = false;
        }
    }
}

public class TweenAlpha : UITweener
{
    public float from = 1f;
    public float to = 1f;

    protected override void Apply(float factor)
    {
        UIWidget w = GetComponent<UIWidget>();
        if (w != null) w.color.a = Mathf.Lerp(from, to, factor);
    }
}

public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one;
    public Vector3 to = Vector3.one;

    protected override void Apply(float factor)
    {
        transform.localScale = Vector3.Lerp(from, to, factor);
    }
}

public class TweenPosition : UITweener
{
    public Vector3 from;
    public Vector3 to;

    protected override void Apply(float factor)
    {
        transform.localPosition = Vector3.Lerp(from, to, factor);
    }
}

public class TweenRotation : UITweener
{
    public Vector3 from;
    public Vector3 to;

    protected override void Apply(float factor)
    {
        transform.localRotation = Quaternion.Euler(Vector3.Lerp(from, to, factor));
    }
}
