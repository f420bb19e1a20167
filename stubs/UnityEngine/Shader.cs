// Stand-in for the Unity engine's Shader: a named shader found by name, no code.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>A shader known by its name.</summary>
    public class Shader : Object
    {
        private static readonly Dictionary<string, Shader> known = new Dictionary<string, Shader>();

        /// <summary>The shader with the name (the same object for the same name).</summary>
        public static Shader Find(string name)
        {
            if (name == null)
            {
                return null;
            }
            Shader s;
            if (!known.TryGetValue(name, out s) || s == null)
            {
                s = new Shader();
                s.name = name;
                known[name] = s;
            }
            return s;
        }

        internal static void Reset()
        {
            known.Clear();
        }
    }
}
