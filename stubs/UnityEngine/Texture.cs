// Stand-in for the Unity engine's Texture and Texture2D: an image's size, no pixels.
namespace UnityEngine
{
    /// <summary>An image; only its size is kept.</summary>
    public class Texture : Object
    {
        /// <summary>Width in pixels.</summary>
        public virtual int width { get; set; } = 1;

        /// <summary>Height in pixels.</summary>
        public virtual int height { get; set; } = 1;
    }

    /// <summary>A 2D image (size only).</summary>
    public class Texture2D : Texture
    {
        /// <summary>A 1x1 texture.</summary>
        public Texture2D()
        {
        }

        /// <summary>A texture of the given size.</summary>
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }
    }
}
