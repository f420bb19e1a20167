// Stand-in for the Unity engine's GUITexture: a screen-space image's texture, colour and pixel rectangle.
namespace UnityEngine
{
    /// <summary>A flat image on the screen; its settings are kept, nothing is drawn.</summary>
    public class GUITexture : Behaviour
    {
        /// <summary>The image's tint (the engine's default is mid grey).</summary>
        public Color color { get; set; } = new Color(0.5f, 0.5f, 0.5f, 0.5f);

        /// <summary>The pixel rectangle relative to the object's screen position.</summary>
        public Rect pixelInset { get; set; }

        /// <summary>The image.</summary>
        public Texture texture { get; set; }
    }
}
