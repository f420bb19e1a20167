// Stand-in for the Unity engine's Resources: assets by path from the host's registry, resource folders or placeholders.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.Loader;

namespace UnityEngine
{
    /// <summary>
    /// Resources.Load(path[, type]) looks, in order, at: objects registered with Host.AddResource; files
    /// "path.*" under Host.resourceFolders (.txt/.bytes/.json/.fnt/.csv: TextAsset; .ogg/.wav/.mp3: AudioClip,
    /// its length read from a .wav header; .png/.jpg: Texture2D, size from a PNG header else 1x1; .mat:
    /// Material; .prefab: a GameObject template, one "Child/Path: Type, Type" line per object, "" for the
    /// root); and, when a type is given, a blank placeholder of that type named after the path. Loads are
    /// cached per path. Templates are assets: hidden from Find and the frame loop until Instantiated.
    /// </summary>
    public static class Resources
    {
        internal static readonly Dictionary<string, Object> registered = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);
        private static readonly Dictionary<string, Object> fromFiles = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);
        private static readonly Dictionary<string, Object> placeholders = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);

        private static readonly string[] Extensions =
        {
            ".prefab", ".txt", ".bytes", ".json", ".fnt", ".csv", ".xml", ".ogg", ".wav", ".mp3", ".png", ".jpg", ".jpeg", ".mat"
        };

        /// <summary>The asset at the path, or null.</summary>
        public static Object Load(string path)
        {
            return Load(path, null);
        }

        /// <summary>The asset of the type at the path (a placeholder when there is none).</summary>
        public static Object Load(string path, Type systemTypeInstance)
        {
            if (path == null)
            {
                return null;
            }
            string key = path.Replace('\\', '/').Trim('/');
            Type type = systemTypeInstance == typeof(Object) ? null : systemTypeInstance;
            Object found;
            if (registered.TryGetValue(key, out found) && found != null && Fits(found, type))
            {
                return Typed(found, type);
            }
            if (!fromFiles.TryGetValue(key, out found))
            {
                found = LoadFile(key);
                fromFiles[key] = found;
            }
            if (found != null && Fits(found, type))
            {
                return Typed(found, type);
            }
            // When nothing matches and a Component, GameObject or other engine object type is
            // given, this stub returns a blank placeholder named after the path's last part.
            // Unity's Resources.Load returns null for a missing asset. Without a type, both return
            // null.
            if (type == null || !typeof(Object).IsAssignableFrom(type))
            {
                return null;
            }
            string placeholderKey = key + "|" + type.FullName;
            if (!placeholders.TryGetValue(placeholderKey, out found) || found == null)
            {
                found = Placeholder(key, type);
                placeholders[placeholderKey] = found;
            }
            return found;
        }

        private static bool Fits(Object o, Type type)
        {
            if (type == null || type.IsInstanceOfType(o))
            {
                return true;
            }
            GameObject go = o as GameObject;
            return go != null && typeof(Component).IsAssignableFrom(type) && go.GetComponent(type) != null;
        }

        private static Object Typed(Object o, Type type)
        {
            GameObject go = o as GameObject;
            if (go != null && type != null && typeof(Component).IsAssignableFrom(type))
            {
                return go.GetComponent(type);
            }
            return o;
        }

        private static string LastPart(string key)
        {
            int slash = key.LastIndexOf('/');
            return slash < 0 ? key : key.Substring(slash + 1);
        }

        private static Object Placeholder(string key, Type type)
        {
            string name = LastPart(key);
            if (type == typeof(GameObject))
            {
                return new GameObject(name, true);
            }
            if (typeof(Component).IsAssignableFrom(type))
            {
                GameObject go = new GameObject(name, true);
                return go.AddComponent(type);
            }
            if (type == typeof(Material))
            {
                return new Material((Shader)null) { name = name };
            }
            if (type.IsAbstract)
            {
                return null;
            }
            Object o = (Object)Activator.CreateInstance(type, true);
            o.name = name;
            return o;
        }

        private static Object LoadFile(string key)
        {
            foreach (string folder in Host.resourceFolders)
            {
                if (string.IsNullOrEmpty(folder))
                {
                    continue;
                }
                foreach (string ext in Extensions)
                {
                    string file = Path.Combine(folder, key + ext);
                    if (File.Exists(file))
                    {
                        return FromFile(file, key, ext);
                    }
                }
            }
            return null;
        }

        private static Object FromFile(string file, string key, string ext)
        {
            string name = LastPart(key);
            Object result;
            switch (ext)
            {
                case ".ogg":
                case ".wav":
                case ".mp3":
                    // Only a .wav file gets a length, read from its header. The .ogg and .mp3
                    // clips get length 0 here, whereas Unity reports the clip's real length.
                    result = new AudioClip { length = ext == ".wav" ? WavLength(file) : 0f };
                    break;
                case ".png":
                case ".jpg":
                case ".jpeg":
                    // A .jpg or .jpeg file fails the PNG signature check in PngTexture and becomes
                    // a 1x1 texture, unlike Unity, which imports it at its real size.
                    result = PngTexture(file);
                    break;
                case ".mat":
                    // The file's contents are ignored, so the material is blank. Unity loads the
                    // material's saved shader and properties.
                    result = new Material((Shader)null);
                    break;
                case ".prefab":
                    result = Prefab(file, name);
                    break;
                default:
                    result = new TextAsset(File.ReadAllBytes(file));
                    break;
            }
            result.name = name;
            return result;
        }

        private static float WavLength(string file)
        {
            try
            {
                byte[] b = File.ReadAllBytes(file);
                if (b.Length < 12 || b[0] != 'R' || b[1] != 'I' || b[2] != 'F' || b[3] != 'F')
                {
                    return 0f;
                }
                int byteRate = 0;
                int pos = 12;
                while (pos + 8 <= b.Length)
                {
                    string id = System.Text.Encoding.ASCII.GetString(b, pos, 4);
                    int size = BitConverter.ToInt32(b, pos + 4);
                    if (id == "fmt " && pos + 20 <= b.Length)
                    {
                        byteRate = BitConverter.ToInt32(b, pos + 16);
                    }
                    else if (id == "data")
                    {
                        return byteRate > 0 ? (float)size / byteRate : 0f;
                    }
                    pos += 8 + size + (size & 1);
                }
            }
            catch (Exception)
            {
            }
            return 0f;
        }

        private static Texture2D PngTexture(string file)
        {
            try
            {
                byte[] b = new byte[24];
                using (FileStream s = File.OpenRead(file))
                {
                    if (s.Read(b, 0, 24) == 24 && b[1] == 'P' && b[2] == 'N' && b[3] == 'G')
                    {
                        return new Texture2D(BigEndian(b, 16), BigEndian(b, 20));
                    }
                }
            }
            catch (Exception)
            {
            }
            return new Texture2D(1, 1);
        }

        private static int BigEndian(byte[] b, int at)
        {
            return (b[at] << 24) | (b[at + 1] << 16) | (b[at + 2] << 8) | b[at + 3];
        }

        /// <summary>Builds a template from a .prefab text file (see the class summary).</summary>
        private static GameObject Prefab(string file, string name)
        {
            // Reads this stub's own line format of child paths and component types, not a Unity
            // prefab. Every added component keeps its defaults, and every transform keeps its
            // default pose.
            GameObject root = new GameObject(name, true);
            foreach (string raw in File.ReadAllLines(file))
            {
                string line = raw.Trim();
                if (line.Length == 0 || line.StartsWith("#"))
                {
                    continue;
                }
                int colon = line.IndexOf(':');
                string path = (colon < 0 ? line : line.Substring(0, colon)).Trim().Trim('/');
                string types = colon < 0 ? "" : line.Substring(colon + 1);
                Transform node = root.transform;
                if (path.Length > 0)
                {
                    foreach (string part in path.Split('/'))
                    {
                        Transform child = node.Find(part);
                        if (child == null)
                        {
                            GameObject go = new GameObject(part.Trim(), true);
                            node.AttachRaw(go.transform);
                            child = go.transform;
                        }
                        node = child;
                    }
                }
                foreach (string t in types.Split(','))
                {
                    string typeName = t.Trim();
                    if (typeName.Length == 0)
                    {
                        continue;
                    }
                    Type type = FindComponentType(typeName);
                    if (type == null)
                    {
                        Debug.LogWarning("Prefab " + name + ": unknown component type " + typeName);
                    }
                    else
                    {
                        node.gameObject.AddComponent(type);
                    }
                }
            }
            return root;
        }

        private static readonly Dictionary<string, Type> typeCache = new Dictionary<string, Type>();

        /// <summary>A Component type by name, across the loaded assemblies (and those beside this one).</summary>
        internal static Type FindComponentType(string typeName)
        {
            Type found;
            if (typeCache.TryGetValue(typeName, out found))
            {
                return found;
            }
            found = Search(typeName);
            if (found == null)
            {
                foreach (string dll in Directory.GetFiles(AppContext.BaseDirectory, "*.dll"))
                {
                    try
                    {
                        AssemblyLoadContext.Default.LoadFromAssemblyName(AssemblyName.GetAssemblyName(dll));
                    }
                    catch (Exception)
                    {
                    }
                }
                found = Search(typeName);
            }
            typeCache[typeName] = found;
            return found;
        }

        private static Type Search(string typeName)
        {
            Type engine = typeof(Object).Assembly.GetType("UnityEngine." + typeName);
            if (engine != null && typeof(Component).IsAssignableFrom(engine))
            {
                return engine;
            }
            foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type[] types;
                try
                {
                    types = a.GetTypes();
                }
                catch (ReflectionTypeLoadException e)
                {
                    types = e.Types;
                }
                foreach (Type t in types)
                {
                    if (t != null && (t.Name == typeName || t.FullName == typeName) && typeof(Component).IsAssignableFrom(t))
                    {
                        return t;
                    }
                }
            }
            return null;
        }

        internal static void Reset()
        {
            registered.Clear();
            fromFiles.Clear();
            placeholders.Clear();
        }
    }
}
