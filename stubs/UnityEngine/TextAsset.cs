// Stand-in for the Unity engine's TextAsset: the text (and bytes) of a resource file.
using System.Text;

namespace UnityEngine
{
    /// <summary>A text or binary file loaded from the resources.</summary>
    public class TextAsset : Object
    {
        private readonly string content;
        private readonly byte[] data;

        /// <summary>An empty text asset.</summary>
        public TextAsset() : this("")
        {
        }

        /// <summary>A text asset holding the text.</summary>
        public TextAsset(string text)
        {
            content = text ?? "";
            data = Encoding.UTF8.GetBytes(content);
        }

        internal TextAsset(byte[] bytes)
        {
            data = bytes;
            content = Encoding.UTF8.GetString(bytes);
            if (content.Length > 0 && content[0] == '\uFEFF')
            {
                content = content.Substring(1);
            }
        }

        /// <summary>The file's text.</summary>
        public string text
        {
            get { return content; }
        }

        /// <summary>The file's bytes.</summary>
        public byte[] bytes
        {
            get { return data; }
        }

        /// <summary>The text.</summary>
        public override string ToString()
        {
            return content;
        }
    }
}
