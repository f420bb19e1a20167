// Stand-in for the Unity engine's message dispatch: calls a script's methods by name through reflection.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Finds and calls a MonoBehaviour's method by name (public or private, declared on the script or a base
    /// script), with no argument or one. Methods returning IEnumerator are started as coroutines.
    /// Exceptions are logged and swallowed, as the engine does.
    /// </summary>
    internal static class Messages
    {
        private const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic
            | BindingFlags.DeclaredOnly;

        private static readonly Dictionary<(Type, string), MethodInfo[]> cache = new Dictionary<(Type, string), MethodInfo[]>();

        /// <summary>The methods of that name on the type and its script bases, most derived first.</summary>
        private static MethodInfo[] Lookup(Type type, string name)
        {
            MethodInfo[] found;
            if (!cache.TryGetValue((type, name), out found))
            {
                List<MethodInfo> list = new List<MethodInfo>();
                for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
                {
                    foreach (MethodInfo m in t.GetMethods(Flags))
                    {
                        if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= 1)
                        {
                            list.Add(m);
                        }
                    }
                }
                found = list.ToArray();
                cache[(type, name)] = found;
            }
            return found;
        }

        /// <summary>True when the behaviour has a method of that name.</summary>
        internal static bool Has(MonoBehaviour mb, string name)
        {
            return Lookup(mb.GetType(), name).Length > 0;
        }

        /// <summary>
        /// Calls the named method: with the argument if it takes one (null gives its default), without it if
        /// it takes none. Returns false when there is no such method.
        /// </summary>
        internal static bool Send(MonoBehaviour mb, string name, object arg)
        {
            MethodInfo m;
            object[] args;
            if (!Pick(mb, name, arg, out m, out args))
            {
                return false;
            }
            if (m == null)
            {
                return true;
            }
            object result = Invoke(mb, m, args);
            IEnumerator routine = result as IEnumerator;
            if (routine != null && !mb.destroyed)
            {
                mb.StartRoutine(routine, null);
            }
            return true;
        }

        /// <summary>Calls the named method and returns the enumerator it gives (for StartCoroutine(string)).</summary>
        internal static IEnumerator CallForRoutine(MonoBehaviour mb, string name, object arg)
        {
            MethodInfo m;
            object[] args;
            if (!Pick(mb, name, arg, out m, out args) || m == null)
            {
                return null;
            }
            return Invoke(mb, m, args) as IEnumerator;
        }

        private static bool Pick(MonoBehaviour mb, string name, object arg, out MethodInfo method, out object[] args)
        {
            method = null;
            args = null;
            MethodInfo[] candidates = Lookup(mb.GetType(), name);
            if (candidates.Length == 0)
            {
                return false;
            }
            MethodInfo none = null;
            MethodInfo loose = null;
            foreach (MethodInfo m in candidates)
            {
                ParameterInfo[] ps = m.GetParameters();
                if (ps.Length == 0)
                {
                    if (none == null)
                    {
                        none = m;
                    }
                    continue;
                }
                Type pt = ps[0].ParameterType;
                if (arg != null && pt.IsInstanceOfType(arg))
                {
                    method = m;
                    args = new[] { arg };
                    return true;
                }
                if (loose == null)
                {
                    loose = m;
                }
            }
            if (arg != null && loose != null)
            {
                object converted;
                if (TryConvert(arg, loose.GetParameters()[0].ParameterType, out converted))
                {
                    method = loose;
                    args = new[] { converted };
                    return true;
                }
            }
            if (none != null)
            {
                method = none;
                args = new object[0];
                return true;
            }
            Type p = loose.GetParameters()[0].ParameterType;
            if (arg == null)
            {
                method = loose;
                args = new[] { p.IsValueType ? Activator.CreateInstance(p) : null };
                return true;
            }
            Debug.LogError("Failed to call function " + name + " of class " + mb.GetType().Name
                + ": the argument " + arg.GetType().Name + " does not fit " + p.Name + ".");
            return true;
        }

        private static bool TryConvert(object arg, Type to, out object converted)
        {
            converted = null;
            try
            {
                Type target = Nullable.GetUnderlyingType(to) ?? to;
                if (arg is IConvertible && (target.IsPrimitive || target == typeof(string) || target == typeof(decimal)))
                {
                    converted = Convert.ChangeType(arg, target, System.Globalization.CultureInfo.InvariantCulture);
                    return true;
                }
            }
            catch (Exception)
            {
            }
            return false;
        }

        private static object Invoke(MonoBehaviour mb, MethodInfo m, object[] args)
        {
            try
            {
                return m.Invoke(mb, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            return null;
        }
    }
}
