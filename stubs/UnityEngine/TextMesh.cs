// Stand-in for the Unity engine's TextMesh: 3D text whose string is kept, nothing drawn.
namespace UnityEngine
{
    /// <summary>Text shown in the world; only the text is kept.</summary>
    public class TextMesh : Component
    {
        /// <summary>The text shown.</summary>
        public string text { get; set; } = "";
    }
}
