// Replacement for the GUI kit's text fade (FadeText): changes a SpriteText's colour over time.
using UnityEngine;

/// <summary>Fades a SpriteText's colour from a begin colour to an end colour after a delay.</summary>
public class FadeText : EZAnimation
{
    private SpriteText text;
    private Color from;
    private Color to;

    /// <summary>
    /// Starts a fade of <paramref name="text"/>: after <paramref name="delay"/> seconds its colour is
    /// set to <paramref name="begin"/> and eased over <paramref name="dur"/> seconds to
    /// <paramref name="dest"/> (FromTo) or to begin + dest clamped to 0..1 (By).
    /// </summary>
    public static FadeText Do(SpriteText text, ANIM_MODE mode, Color begin, Color dest, Interpolator interp, float dur, float delay, CompletionDelegate startDel, CompletionDelegate del)
    {
        FadeText fade = new FadeText();
        fade.text = text;
        fade.from = begin;
        fade.to = EndColor(mode, begin, dest);
        fade.Launch(interp, dur, delay, startDel, del);
        return fade;
    }

    /// <inheritdoc/>
    protected override Object Target
    {
        get { return text; }
    }

    /// <inheritdoc/>
    protected override void Begin()
    {
        text.SetColor(from);
    }

    /// <inheritdoc/>
    protected override void Apply(float progress)
    {
        text.SetColor(Blend(from, to, progress));
    }
}
