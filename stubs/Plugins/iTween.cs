// Replacement for the tweening library (iTween): a component that moves, scales, fades, punches or shakes its object over time.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One running tween, added to the object it changes by the static methods (MoveTo, ScaleTo, ...).
/// Arguments come as a Hashtable of name/value pairs (names in any letter case), as made by
/// <see cref="Hash"/>: "time" (seconds, default 1), "delay", "easetype" (EaseType or its name,
/// default easeOutExpo), "looptype" (LoopType or its name), "ignoretimescale" (runs on real time),
/// "oncomplete" (method name), "oncompletetarget" (GameObject; default the tweened one),
/// "oncompleteparams" (the argument), plus the values of each kind of tween. The tween works in
/// Update; when done it calls oncomplete and removes itself. When a tween starts (after its delay)
/// it ends any running tween of the same kind (move, scale, colour, rotation) on the same object.
/// </summary>
public class iTween : MonoBehaviour
{
    /// <summary>The easing curves.</summary>
    public enum EaseType
    {
        /// <summary>Constant speed.</summary>
        linear,
        /// <summary>Starts slowly along a quarter sine.</summary>
        easeInSine,
        /// <summary>Quadratic: slow start and slow end.</summary>
        easeInOutQuad,
        /// <summary>Cubic: fast start, slow end.</summary>
        easeOutCubic,
        /// <summary>Exponential: very fast start, long slow end.</summary>
        easeOutExpo,
        /// <summary>Arrives and bounces back a few times, settling on the target.</summary>
        easeOutBounce
    }

    /// <summary>What a tween does when it reaches its end.</summary>
    public enum LoopType
    {
        /// <summary>Stops and calls oncomplete.</summary>
        none,
        /// <summary>Starts again from the beginning, forever.</summary>
        loop,
        /// <summary>Goes back and forth, forever.</summary>
        pingPong
    }

    private enum Kind
    {
        Move,
        Scale,
        ScaleFrom,
        Fade,
        Color,
        Punch,
        Shake
    }

    // One thing whose colour a fade changes: a renderer's material, a sprite or a text.
    private class ColorSlot
    {
        public Renderer renderer;
        public SpriteRoot sprite;
        public SpriteText text;
        public Color from;
        public Color to;

        public Color Get()
        {
            if (sprite != null)
            {
                return sprite.Color;
            }
            if (text != null)
            {
                return text.Color;
            }
            return renderer.material.color;
        }

        public void Set(Color c)
        {
            if (sprite != null)
            {
                sprite.Color = c;
            }
            else if (text != null)
            {
                text.Color = c;
            }
            else if (renderer != null && renderer.material != null)
            {
                renderer.material.color = c;
            }
        }
    }

    private Kind kind;
    private Dictionary<string, object> args;
    private float duration;
    private float delayLeft;
    private EaseType easeType;
    private LoopType loopType;
    private bool ignoreTimeScale;
    private bool isLocal;
    private float lastRealtime;
    private bool running;
    private bool finished;
    private bool reversed;
    private float elapsed;
    private Vector3 fromVector;
    private Vector3 toVector;
    private Quaternion fromRotation;
    private List<ColorSlot> slots;

    /// <summary>Makes an argument table from name, value, name, value, ...</summary>
    public static Hashtable Hash(params object[] args)
    {
        Hashtable table = new Hashtable();
        if (args.Length % 2 != 0)
        {
            Debug.LogError("iTween.Hash needs name/value pairs; the last lone item is ignored.");
        }
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            table[args[i]] = args[i + 1];
        }
        return table;
    }

    /// <summary>Moves the object to "position" (or to "x", "y", "z"), in local space with "islocal"; "speed" (units a second) may replace "time".</summary>
    public static void MoveTo(GameObject target, Hashtable args)
    {
        Launch(target, args, Kind.Move);
    }

    /// <summary>Moves the object to a world position in the given seconds.</summary>
    public static void MoveTo(GameObject target, Vector3 position, float time)
    {
        MoveTo(target, Hash("position", position, "time", time));
    }

    /// <summary>Scales the object to "scale" (or to "x", "y", "z").</summary>
    public static void ScaleTo(GameObject target, Hashtable args)
    {
        Launch(target, args, Kind.Scale);
    }

    /// <summary>Sets the object's scale to "scale" (or "x", "y", "z") at once and scales it back to its current scale.</summary>
    public static void ScaleFrom(GameObject target, Hashtable args)
    {
        Launch(target, args, Kind.ScaleFrom);
    }

    /// <summary>Fades the alpha of the object's (and by default its children's) colours to "alpha".</summary>
    public static void FadeTo(GameObject target, Hashtable args)
    {
        Launch(target, args, Kind.Fade);
    }

    /// <summary>Fades the object's colours to an alpha in the given seconds.</summary>
    public static void FadeTo(GameObject target, float alpha, float time)
    {
        FadeTo(target, Hash("alpha", alpha, "time", time));
    }

    /// <summary>Changes the object's (and by default its children's) colours to "color" (or "r", "g", "b", "a").</summary>
    public static void ColorTo(GameObject target, Hashtable args)
    {
        Launch(target, args, Kind.Color);
    }

    /// <summary>Swells the scale by the amount and lets it wobble back to where it was.</summary>
    public static void PunchScale(GameObject target, Vector3 amount, float time)
    {
        Launch(target, Hash("amount", amount, "time", time), Kind.Punch);
    }

    /// <summary>Shakes the local rotation randomly by up to the amount (degrees), dying down to the start rotation.</summary>
    public static void ShakeRotation(GameObject target, Vector3 amount, float time)
    {
        Launch(target, Hash("amount", amount, "time", time), Kind.Shake);
    }

    private static void Launch(GameObject target, Hashtable table, Kind kind)
    {
        iTween tween = target.AddComponent<iTween>();
        tween.Setup(kind, table);
    }

    private void Setup(Kind tweenKind, Hashtable table)
    {
        kind = tweenKind;
        args = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
        foreach (DictionaryEntry entry in table)
        {
            args[Convert.ToString(entry.Key)] = entry.Value;
        }
        duration = Mathf.Max(0f, GetFloat("time", 1f));
        delayLeft = GetFloat("delay", 0f);
        easeType = GetEnum("easetype", EaseType.easeOutExpo);
        loopType = GetEnum("looptype", LoopType.none);
        ignoreTimeScale = GetBool("ignoretimescale", false);
        isLocal = GetBool("islocal", false);
        lastRealtime = Time.realtimeSinceStartup;
        if (kind == Kind.ScaleFrom)
        {
            toVector = transform.localScale;
            fromVector = GetVector("scale", toVector, true);
            transform.localScale = fromVector;
        }
    }

    private void Update()
    {
        if (finished)
        {
            return;
        }
        float now = Time.realtimeSinceStartup;
        float dt = ignoreTimeScale ? now - lastRealtime : Time.deltaTime;
        lastRealtime = now;
        if (dt < 0f)
        {
            dt = 0f;
        }
        if (!running)
        {
            delayLeft -= dt;
            if (delayLeft > 0f)
            {
                return;
            }
            dt = -delayLeft;
            Begin();
        }
        elapsed += dt;
        if (elapsed < duration)
        {
            Apply(elapsed / duration);
            return;
        }
        switch (loopType)
        {
            case LoopType.loop:
                elapsed = duration > 0f ? elapsed % duration : 0f;
                Apply(elapsed / Mathf.Max(duration, 1e-6f));
                break;
            case LoopType.pingPong:
                elapsed = duration > 0f ? elapsed % duration : 0f;
                reversed = !reversed;
                Apply(elapsed / Mathf.Max(duration, 1e-6f));
                break;
            default:
                Apply(1f);
                Complete();
                break;
        }
    }

    // Reads the start values, works out the end values and ends conflicting tweens.
    private void Begin()
    {
        running = true;
        foreach (iTween other in GetComponents<iTween>())
        {
            if (other != this && other.running && !other.finished && Group(other.kind) == Group(kind))
            {
                other.finished = true;
                Destroy(other);
            }
        }
        switch (kind)
        {
            case Kind.Move:
                fromVector = isLocal ? transform.localPosition : transform.position;
                toVector = GetVector("position", fromVector, false);
                if (!args.ContainsKey("time") && args.ContainsKey("speed"))
                {
                    float speed = GetFloat("speed", 0f);
                    duration = speed > 0f ? Vector3.Distance(fromVector, toVector) / speed : 0f;
                }
                break;
            case Kind.Scale:
                fromVector = transform.localScale;
                toVector = GetVector("scale", fromVector, true);
                break;
            case Kind.Punch:
                fromVector = transform.localScale;
                toVector = GetVector("amount", Vector3.zero, false);
                break;
            case Kind.Shake:
                fromRotation = transform.localRotation;
                toVector = GetVector("amount", Vector3.zero, false);
                break;
            case Kind.Fade:
            case Kind.Color:
                slots = CollectColorSlots();
                foreach (ColorSlot slot in slots)
                {
                    slot.from = slot.Get();
                    slot.to = EndColor(slot.from);
                }
                break;
        }
    }

    private static int Group(Kind k)
    {
        switch (k)
        {
            case Kind.Move:
                return 0;
            case Kind.Scale:
            case Kind.ScaleFrom:
            case Kind.Punch:
                return 1;
            case Kind.Fade:
            case Kind.Color:
                return 2;
            default:
                return 3;
        }
    }

    // Sets the object for a point of the tween: t runs from 0 (start) to 1 (end) in time.
    private void Apply(float t)
    {
        t = Mathf.Clamp01(t);
        if (reversed)
        {
            t = 1f - t;
        }
        float e = t >= 1f ? 1f : Ease(easeType, t);
        switch (kind)
        {
            case Kind.Move:
                Vector3 p = Blend(fromVector, toVector, e);
                if (isLocal)
                {
                    transform.localPosition = p;
                }
                else
                {
                    transform.position = p;
                }
                break;
            case Kind.Scale:
            case Kind.ScaleFrom:
                transform.localScale = Blend(fromVector, toVector, e);
                break;
            case Kind.Punch:
                float wobble = t >= 1f ? 0f : (1f - t) * Mathf.Sin(5f * Mathf.PI * t);
                transform.localScale = fromVector + toVector * wobble;
                break;
            case Kind.Shake:
                if (t >= 1f)
                {
                    transform.localRotation = fromRotation;
                }
                else
                {
                    float left = 1f - t;
                    Vector3 offset = new Vector3(
                        UnityEngine.Random.Range(-1f, 1f) * toVector.x * left,
                        UnityEngine.Random.Range(-1f, 1f) * toVector.y * left,
                        UnityEngine.Random.Range(-1f, 1f) * toVector.z * left);
                    transform.localRotation = fromRotation * Quaternion.Euler(offset);
                }
                break;
            case Kind.Fade:
            case Kind.Color:
                foreach (ColorSlot slot in slots)
                {
                    slot.Set(new Color(
                        slot.from.r + (slot.to.r - slot.from.r) * e,
                        slot.from.g + (slot.to.g - slot.from.g) * e,
                        slot.from.b + (slot.to.b - slot.from.b) * e,
                        slot.from.a + (slot.to.a - slot.from.a) * e));
                }
                break;
        }
    }

    // Calls oncomplete and removes the tween.
    private void Complete()
    {
        finished = true;
        object method;
        if (args.TryGetValue("oncomplete", out method) && method is string && ((string)method).Length > 0)
        {
            object target;
            if (!args.TryGetValue("oncompletetarget", out target) || !(target is GameObject) || (GameObject)target == null)
            {
                target = gameObject;
            }
            object param;
            args.TryGetValue("oncompleteparams", out param);
            Host.SendMessage((GameObject)target, (string)method, param);
        }
        Destroy(this);
    }

    private List<ColorSlot> CollectColorSlots()
    {
        List<ColorSlot> found = new List<ColorSlot>();
        bool children = GetBool("includechildren", true);
        Renderer[] renderers = children ? GetComponentsInChildren<Renderer>(true) : GetComponents<Renderer>();
        foreach (Renderer r in renderers)
        {
            if (r.material != null)
            {
                found.Add(new ColorSlot { renderer = r });
            }
        }
        SpriteRoot[] sprites = children ? GetComponentsInChildren<SpriteRoot>(true) : GetComponents<SpriteRoot>();
        foreach (SpriteRoot s in sprites)
        {
            found.Add(new ColorSlot { sprite = s });
        }
        SpriteText[] texts = children ? GetComponentsInChildren<SpriteText>(true) : GetComponents<SpriteText>();
        foreach (SpriteText s in texts)
        {
            found.Add(new ColorSlot { text = s });
        }
        return found;
    }

    private Color EndColor(Color from)
    {
        if (kind == Kind.Fade)
        {
            Color faded = from;
            faded.a = GetFloat("alpha", GetFloat("amount", from.a));
            return faded;
        }
        object value;
        Color to = from;
        if (args.TryGetValue("color", out value))
        {
            if (value is Color)
            {
                to = (Color)value;
            }
            else if (value is Vector4)
            {
                to = (Vector4)value;
            }
        }
        to.r = GetFloat("r", to.r);
        to.g = GetFloat("g", to.g);
        to.b = GetFloat("b", to.b);
        to.a = GetFloat("a", to.a);
        return to;
    }

    // A vector argument given whole (Vector3, or a Transform's position / scale) or as "x", "y", "z".
    private Vector3 GetVector(string name, Vector3 current, bool scale)
    {
        Vector3 v = current;
        object value;
        if (args.TryGetValue(name, out value))
        {
            if (value is Vector3)
            {
                v = (Vector3)value;
            }
            else if (value is Transform)
            {
                Transform t = (Transform)value;
                v = scale ? t.localScale : (isLocal ? t.localPosition : t.position);
            }
        }
        v.x = GetFloat("x", v.x);
        v.y = GetFloat("y", v.y);
        v.z = GetFloat("z", v.z);
        return v;
    }

    private float GetFloat(string name, float fallback)
    {
        object value;
        if (args.TryGetValue(name, out value) && value is IConvertible && !(value is string) && !(value is bool))
        {
            return Convert.ToSingle(value);
        }
        return fallback;
    }

    private bool GetBool(string name, bool fallback)
    {
        object value;
        if (args.TryGetValue(name, out value) && value is bool)
        {
            return (bool)value;
        }
        return fallback;
    }

    private T GetEnum<T>(string name, T fallback) where T : struct
    {
        object value;
        if (!args.TryGetValue(name, out value))
        {
            return fallback;
        }
        if (value is T)
        {
            return (T)value;
        }
        T parsed;
        if (value is string && Enum.TryParse((string)value, true, out parsed))
        {
            return parsed;
        }
        return fallback;
    }

    private static Vector3 Blend(Vector3 from, Vector3 to, float e)
    {
        return from + (to - from) * e;
    }

    // The easing curves, each going from 0 at t = 0 to 1 at t = 1.
    private static float Ease(EaseType type, float t)
    {
        switch (type)
        {
            case EaseType.easeInSine:
                return 1f - Mathf.Cos(t * Mathf.PI * 0.5f);
            case EaseType.easeInOutQuad:
                return t < 0.5f ? 2f * t * t : 1f - 2f * (1f - t) * (1f - t);
            case EaseType.easeOutCubic:
                return 1f - (1f - t) * (1f - t) * (1f - t);
            case EaseType.easeOutExpo:
                return 1f - Mathf.Pow(2f, -10f * t);
            case EaseType.easeOutBounce:
                return Bounce(t);
            default:
                return t;
        }
    }

    private static float Bounce(float t)
    {
        const float k = 7.5625f;
        if (t < 1f / 2.75f)
        {
            return k * t * t;
        }
        if (t < 2f / 2.75f)
        {
            t -= 1.5f / 2.75f;
            return k * t * t + 0.75f;
        }
        if (t < 2.5f / 2.75f)
        {
            t -= 2.25f / 2.75f;
            return k * t * t + 0.9375f;
        }
        t -= 2.625f / 2.75f;
        return k * t * t + 0.984375f;
    }
}
