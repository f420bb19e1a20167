// Replacement for the GUI kit's animation base (EZAnimation): easing interpolators and colour fades run on unscaled time.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Base of the colour fades (FadeText, FadeSprite). Holds the easing curves handed out by
/// GetInterpolator and runs every started animation once per frame through Host.frameHooks,
/// on unscaled (real) time so that fades also play while the game is paused.
/// </summary>
public abstract class EZAnimation
{
    /// <summary>How the begin and dest values of an animation are read.</summary>
    public enum ANIM_MODE
    {
        /// <summary>From the begin value, changing by the dest amount (the result is clamped to 0..1).</summary>
        By,
        /// <summary>From the begin value to the dest value.</summary>
        FromTo
    }

    /// <summary>The easing curves that GetInterpolator knows.</summary>
    public enum EASING_TYPE
    {
        /// <summary>Constant speed.</summary>
        LinearEaseNone,
        /// <summary>Circular curve: slow start, fast middle, slow end.</summary>
        CircularInOut
    }

    /// <summary>
    /// Eases a value: at <paramref name="time"/> out of <paramref name="duration"/>, returns
    /// start + delta * curve(time / duration).
    /// </summary>
    public delegate float Interpolator(float time, float start, float delta, float duration);

    /// <summary>Called with the animation when it starts (after its delay) or ends.</summary>
    public delegate void CompletionDelegate(EZAnimation anim);

    private static readonly List<EZAnimation> running = new List<EZAnimation>();
    private static readonly Action tick = Tick;
    private static float lastRealtime;

    /// <summary>Curve used to move from the start value to the end value.</summary>
    protected Interpolator interpolator;
    /// <summary>Seconds the change takes once started.</summary>
    protected float duration;
    /// <summary>Seconds left to wait before the change starts.</summary>
    protected float delay;
    /// <summary>Seconds since the change started.</summary>
    protected float elapsed;
    private bool started;
    private CompletionDelegate startDelegate;
    private CompletionDelegate completedDelegate;

    /// <summary>Returns the interpolator for an easing curve.</summary>
    public static Interpolator GetInterpolator(EASING_TYPE type)
    {
        switch (type)
        {
            case EASING_TYPE.CircularInOut:
                return CircularInOut;
            default:
                return Linear;
        }
    }

    private static float Linear(float time, float start, float delta, float duration)
    {
        if (duration <= 0f)
        {
            return start + delta;
        }
        return start + delta * Mathf.Clamp01(time / duration);
    }

    private static float CircularInOut(float time, float start, float delta, float duration)
    {
        float t = duration <= 0f ? 1f : Mathf.Clamp01(time / duration) * 2f;
        float curve;
        if (t < 1f)
        {
            curve = 0.5f * (1f - Mathf.Sqrt(1f - t * t));
        }
        else
        {
            t -= 2f;
            curve = 0.5f * (Mathf.Sqrt(Mathf.Max(0f, 1f - t * t)) + 1f);
        }
        return start + delta * curve;
    }

    /// <summary>The object whose look the animation changes (null once it is destroyed).</summary>
    protected abstract UnityEngine.Object Target { get; }

    /// <summary>Reads the current state of the target when the change starts.</summary>
    protected abstract void Begin();

    /// <summary>Applies the state for the given progress along the curve (0 at start, 1 at the end).</summary>
    protected abstract void Apply(float progress);

    /// <summary>Registers an animation with the frame loop, replacing a running one of the same kind on the same target.</summary>
    protected void Launch(Interpolator interp, float dur, float wait, CompletionDelegate startDel, CompletionDelegate del)
    {
        interpolator = interp ?? GetInterpolator(EASING_TYPE.LinearEaseNone);
        duration = Mathf.Max(0f, dur);
        delay = Mathf.Max(0f, wait);
        startDelegate = startDel;
        completedDelegate = del;
        running.RemoveAll(a => a.GetType() == GetType() && ReferenceEquals(a.Target, Target));
        if (!Host.frameHooks.Contains(tick))
        {
            Host.frameHooks.Add(tick);
            lastRealtime = Time.realtimeSinceStartup;
        }
        running.Add(this);
    }

    private static void Tick()
    {
        float now = Time.realtimeSinceStartup;
        float dt = now - lastRealtime;
        lastRealtime = now;
        if (dt < 0f)
        {
            // The host's clock was reset.
            dt = now;
        }
        EZAnimation[] current = running.ToArray();
        foreach (EZAnimation anim in current)
        {
            if (!running.Contains(anim))
            {
                continue;
            }
            if (anim.Target == null)
            {
                running.Remove(anim);
                continue;
            }
            if (anim.Step(dt))
            {
                running.Remove(anim);
                if (anim.completedDelegate != null)
                {
                    anim.completedDelegate(anim);
                }
            }
        }
    }

    /// <summary>Advances by dt seconds; returns true when the animation has finished.</summary>
    private bool Step(float dt)
    {
        if (!started)
        {
            delay -= dt;
            if (delay > 0f)
            {
                return false;
            }
            dt = -delay;
            started = true;
            Begin();
            if (startDelegate != null)
            {
                startDelegate(this);
            }
        }
        elapsed += dt;
        if (elapsed >= duration)
        {
            Apply(1f);
            return true;
        }
        Apply(interpolator(elapsed, 0f, 1f, duration));
        return false;
    }

    /// <summary>Colour at the given progress between two colours, without clamping the progress.</summary>
    protected static Color Blend(Color from, Color to, float progress)
    {
        return new Color(
            from.r + (to.r - from.r) * progress,
            from.g + (to.g - from.g) * progress,
            from.b + (to.b - from.b) * progress,
            from.a + (to.a - from.a) * progress);
    }

    /// <summary>The end colour of a fade: dest for FromTo, begin changed by dest (clamped) for By.</summary>
    protected static Color EndColor(ANIM_MODE mode, Color begin, Color dest)
    {
        if (mode == ANIM_MODE.By)
        {
            return new Color(
                Mathf.Clamp01(begin.r + dest.r),
                Mathf.Clamp01(begin.g + dest.g),
                Mathf.Clamp01(begin.b + dest.b),
                Mathf.Clamp01(begin.a + dest.a));
        }
        return dest;
    }
}
