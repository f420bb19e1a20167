// Stand-in for the Unity engine's legacy particle classes: ParticleEmitter, ParticleAnimator, ParticleRenderer.
namespace UnityEngine
{
    /// <summary>Legacy particle emitter; only whether it emits is kept.</summary>
    public class ParticleEmitter : Component
    {
        /// <summary>Whether new particles are emitted (default true).</summary>
        public bool emit { get; set; } = true;
    }

    /// <summary>Legacy particle animator; its settings are kept.</summary>
    public class ParticleAnimator : Component
    {
        /// <summary>Whether the object is destroyed when its particles are gone (kept, not acted on).</summary>
        public bool autodestruct { get; set; }

        /// <summary>The five colours particles go through.</summary>
        public Color[] colorAnimation { get; set; } = { Color.white, Color.white, Color.white, Color.white, Color.white };
    }

    /// <summary>Legacy particle renderer (materials only).</summary>
    public class ParticleRenderer : Renderer
    {
    }
}
