// Stand-in for the Unity engine's serializer: which script fields are kept, their non-null defaults, and copying them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// The engine's rule for script fields: public or [SerializeField], not static, readonly or [NonSerialized].
    /// Such fields of string, array, List or [Serializable] class type are never null (as after the engine
    /// creates a script), and they are what Instantiate copies. Components of the stand-ins themselves (this
    /// assembly) keep all their instance fields.
    /// </summary>
    internal static class Serialization
    {
        private const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic
            | BindingFlags.DeclaredOnly;

        private static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();

        private static bool IsStandIn(Type t)
        {
            return t.Assembly == typeof(Object).Assembly;
        }

        /// <summary>The fields that Instantiate copies for a component or serializable class.</summary>
        internal static FieldInfo[] Fields(Type type)
        {
            FieldInfo[] result;
            if (fieldCache.TryGetValue(type, out result))
            {
                return result;
            }
            List<FieldInfo> list = new List<FieldInfo>();
            for (Type t = type; t != null && t != typeof(object) && t != typeof(MonoBehaviour) && t != typeof(Behaviour)
                && t != typeof(Component) && t != typeof(Object) && t != typeof(Transform); t = t.BaseType)
            {
                bool all = IsStandIn(t);
                foreach (FieldInfo f in t.GetFields(Declared))
                {
                    if (f.IsInitOnly || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute), false))
                    {
                        continue;
                    }
                    if (!all && !f.IsPublic && !f.IsDefined(typeof(SerializeField), true))
                    {
                        continue;
                    }
                    list.Add(f);
                }
            }
            result = list.ToArray();
            fieldCache[type] = result;
            return result;
        }

        private static bool IsSerializableClass(Type t)
        {
            return t.IsClass && !t.IsAbstract && t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(t)
                && !typeof(Object).IsAssignableFrom(t) && (t.Namespace == null || !t.Namespace.StartsWith("System"))
                && t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null;
        }

        private static bool IsList(Type t)
        {
            return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);
        }

        /// <summary>Gives a new script's null serialized strings, arrays, lists and classes their empty values.</summary>
        internal static void FillDefaults(object target)
        {
            if (IsStandIn(target.GetType()))
            {
                return;
            }
            Fill(target, 0);
        }

        private static void Fill(object target, int depth)
        {
            foreach (FieldInfo f in Fields(target.GetType()))
            {
                if (f.GetValue(target) != null)
                {
                    continue;
                }
                Type t = f.FieldType;
                object value = null;
                if (t == typeof(string))
                {
                    value = "";
                }
                else if (t.IsArray && t.GetArrayRank() == 1)
                {
                    value = Array.CreateInstance(t.GetElementType(), 0);
                }
                else if (IsList(t))
                {
                    value = Activator.CreateInstance(t);
                }
                else if (depth < 7 && IsSerializableClass(t))
                {
                    value = Activator.CreateInstance(t, true);
                    Fill(value, depth + 1);
                }
                if (value != null)
                {
                    f.SetValue(target, value);
                }
            }
        }

        /// <summary>Copies the kept fields of one component to its copy, re-pointing references through map.</summary>
        internal static void CopyFields(object from, object to, Dictionary<Object, Object> map, int depth)
        {
            foreach (FieldInfo f in Fields(from.GetType()))
            {
                object value;
                if (CopyValue(f.GetValue(from), map, depth, out value))
                {
                    f.SetValue(to, value);
                }
            }
        }

        /// <summary>
        /// The copy of a field value: references to objects of the copied hierarchy become the copies, other
        /// engine objects are shared, arrays/lists/serializable classes are copied deeply, values as they are.
        /// Returns false for values the engine would not serialize (the copy keeps its own).
        /// </summary>
        private static bool CopyValue(object value, Dictionary<Object, Object> map, int depth, out object copy)
        {
            copy = value;
            if (value == null)
            {
                return true;
            }
            Object obj = value as Object;
            if (obj != null || value is Object)
            {
                Object mapped;
                if (map.TryGetValue((Object)value, out mapped))
                {
                    copy = mapped;
                }
                return true;
            }
            Type t = value.GetType();
            if (t.IsValueType || t == typeof(string))
            {
                return true;
            }
            if (t.IsArray && t.GetArrayRank() == 1)
            {
                Array source = (Array)value;
                Array target = Array.CreateInstance(t.GetElementType(), source.Length);
                for (int i = 0; i < source.Length; i++)
                {
                    object item;
                    if (CopyValue(source.GetValue(i), map, depth + 1, out item))
                    {
                        target.SetValue(item, i);
                    }
                }
                copy = target;
                return true;
            }
            if (IsList(t))
            {
                IList source = (IList)value;
                IList target = (IList)Activator.CreateInstance(t);
                foreach (object element in source)
                {
                    object item;
                    target.Add(CopyValue(element, map, depth + 1, out item) ? item : null);
                }
                copy = target;
                return true;
            }
            if (depth < 7 && IsSerializableClass(t))
            {
                object target = Activator.CreateInstance(t, true);
                CopyFields(value, target, map, depth + 1);
                copy = target;
                return true;
            }
            return false;
        }
    }
}
