// Stand-in for NGUI's tweens: UITweener (the base: a factor from 0 to 1 over duration seconds,
// advanced each Update while enabled), TweenPosition, TweenAlpha and UIPlayTween.
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    public float duration = 1f;
    float mFactor;
    float mDirection = 1f;


    public void PlayForward() { Play(true); }
    public void PlayReverse() { Play(false); }

    public void Play(bool forward)
    {
        mDirection = forward ? 1f : -1f;
        enabled = true;
    }

    // Back to the start of the current direction: 0 when playing forward, 1 when in reverse.
    public void ResetToBeginning()
    {
        mFactor = mDirection < 0f ? 1f : 0f;
        OnUpdate(mFactor);
    }

    protected void Update()
    {
        mFactor += (duration > 0f ? Time.deltaTime / duration : 1f) * mDirection;
        bool done = mDirection > 0f ? mFactor >= 1f : mFactor <= 0f;
        mFactor = Mathf.Clamp01(mFactor);
        OnUpdate(mFactor);
        if (done) enabled = false;
    }

    protected abstract void OnUpdate(float factor);
}

// Moves transform.localPosition from `from` to `to`.
public class TweenPosition : UITweener
{
    public Vector3 from;
    public Vector3 to;

    protected override void OnUpdate(float factor)
    {
        transform.localPosition = from * (1f - factor) + to * factor;
    }
}

// Fades the alpha of the UIWidget or UIPanel on its object from `from` to `to`.
public class TweenAlpha : UITweener
{
    public float from = 1f;
    public float to = 1f;

    protected override void OnUpdate(float factor)
    {
        UIRect rect = GetComponent<UIRect>();
        if (rect != null) rect.alpha = Mathf.Lerp(from, to, factor);
    }
}

// Plays the tweens on its own object and runs onFinished once they have all finished.
public class UIPlayTween : MonoBehaviour
{
    public bool resetOnPlay;
    public List<EventDelegate> onFinished = new List<EventDelegate>();

    UITweener[] mTweens;
    bool mPlaying;

    public void Play(bool forward)
    {
        mTweens = GetComponents<UITweener>();
        foreach (UITweener tw in mTweens)
        {
            tw.Play(forward);
            if (resetOnPlay) tw.ResetToBeginning();
        }
        mPlaying = true;
        if (mTweens.Length == 0) Finish();
    }

    protected void Update()
    {
        if (!mPlaying) return;
        foreach (UITweener tw in mTweens)
            if (tw != null && tw.enabled) return;
        Finish();
    }

    void Finish()
    {
        mPlaying = false;
        EventDelegate.Execute(onFinished);
    }
}
