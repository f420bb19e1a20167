// Replacement for the GUI kit's sprite fade (FadeSprite): changes a SpriteRoot's colour over time.
using UnityEngine;

/// <summary>Fades a sprite's (or button's) colour from a begin colour to an end colour after a delay.</summary>
public class FadeSprite : EZAnimation
{
    private SpriteRoot sprite;
    private Color from;
    private Color to;

    /// <summary>
    /// Starts a fade of <paramref name="sprite"/>: after <paramref name="delay"/> seconds its colour
    /// is set to <paramref name="begin"/> and eased over <paramref name="dur"/> seconds to
    /// <paramref name="dest"/> (FromTo) or to begin + dest clamped to 0..1 (By).
    /// </summary>
    public static FadeSprite Do(SpriteRoot sprite, ANIM_MODE mode, Color begin, Color dest, Interpolator interp, float dur, float delay, CompletionDelegate startDel, CompletionDelegate del)
    {
        FadeSprite fade = new FadeSprite();
        fade.sprite = sprite;
        fade.from = begin;
        fade.to = EndColor(mode, begin, dest);
        fade.Launch(interp, dur, delay, startDel, del);
        return fade;
    }

    /// <inheritdoc/>
    protected override Object Target
    {
        get { return sprite; }
    }

    /// <inheritdoc/>
    protected override void Begin()
    {
        sprite.SetColor(from);
    }

    /// <inheritdoc/>
    protected override void Apply(float progress)
    {
        sprite.SetColor(Blend(from, to, progress));
    }
}
