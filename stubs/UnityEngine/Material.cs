// Stand-in for the Unity engine's Material: a shader with named colour and texture properties, nothing drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Colour and textures by property name ("_Color" is color, "_MainTex" is mainTexture). HasProperty is
    /// true for those two and for any property set.
    /// </summary>
    public class Material : Object
    {
        private Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
        private Dictionary<string, Color> colors = new Dictionary<string, Color>();

        /// <summary>A material with the shader.</summary>
        public Material(Shader shader)
        {
            this.shader = shader;
            colors["_Color"] = Color.white;
        }

        /// <summary>A copy of another material.</summary>
        public Material(Material source)
        {
            name = source.name;
            shader = source.shader;
            textures = new Dictionary<string, Texture>(source.textures);
            colors = new Dictionary<string, Color>(source.colors);
        }

        /// <summary>The shader.</summary>
        public Shader shader { get; set; }

        /// <summary>The main colour ("_Color", white by default).</summary>
        public Color color
        {
            get { return GetColor("_Color"); }
            set { colors["_Color"] = value; }
        }

        /// <summary>The main texture ("_MainTex").</summary>
        public Texture mainTexture
        {
            get { return GetTexture("_MainTex"); }
            set { SetTexture("_MainTex", value); }
        }

        /// <summary>The texture under the property name, or null.</summary>
        public Texture GetTexture(string propertyName)
        {
            Texture t;
            return textures.TryGetValue(propertyName, out t) ? t : null;
        }

        /// <summary>Sets the texture under the property name.</summary>
        public void SetTexture(string propertyName, Texture texture)
        {
            textures[propertyName] = texture;
        }

        private Color GetColor(string propertyName)
        {
            Color c;
            return colors.TryGetValue(propertyName, out c) ? c : Color.white;
        }

        /// <summary>True for "_Color", "_MainTex" and any property that was set.</summary>
        public bool HasProperty(string propertyName)
        {
            return propertyName == "_Color" || propertyName == "_MainTex" || textures.ContainsKey(propertyName)
                || colors.ContainsKey(propertyName);
        }

        /// <summary>A copy that does not share the property tables (used for instanced materials).</summary>
        internal Material Copy(string suffix)
        {
            Material m = new Material(this);
            m.name = name + suffix;
            return m;
        }
    }
}
