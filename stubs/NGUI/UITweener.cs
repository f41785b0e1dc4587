// Stand-in for NGUI (not NGUI itself): tweens that move a value from `from` to `to` as frames run.
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    public float duration = 1f;
    public float delay;
    public bool ignoreTimeScale = true;
    public float tweenFactor;
    [System.NonSerialized] bool reverse;
    [System.NonSerialized] float wait;

    protected abstract void Apply(float factor);

    public void ResetToBeginning()
    {
        tweenFactor = 0f;
        wait = delay;
        Apply(0f);
    }

    public void PlayForward()
    {
        Play(false);
    }

    public void PlayReverse()
    {
        Play(true);
    }

    void Play(bool back)
    {
        reverse = back;
        wait = delay;
        enabled = true;
        Apply(tweenFactor);
    }

    protected void Update()
    {
        if (!enabled)
        {
            return;
        }
        float dt = ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
        if (wait > 0.0001f)
        {
            wait -= dt;
            return;
        }
        float step = duration > 0f ? dt / duration : 1f;
        float f = Mathf.Clamp01(tweenFactor + (reverse ? -step : step));
        tweenFactor = f > 0.9999f ? 1f : f < 0.0001f ? 0f : f;
        Apply(tweenFactor);
        if (tweenFactor == (reverse ? 0f : 1f))
        {
            enabled = false;
        }
    }
}

public class TweenAlpha : UITweener
{
    public float from = 1f;
    public float to = 1f;

    public float value
    {
        get { UIWidget w = GetComponent<UIWidget>(); return w != null ? w.alpha : Mathf.Lerp(from, to, tweenFactor); }
        set { UIWidget w = GetComponent<UIWidget>(); if (w != null) w.alpha = value; }
    }

    protected override void Apply(float factor)
    {
        value = Mathf.Lerp(from, to, factor);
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
