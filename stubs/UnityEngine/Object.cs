// Stand-in for the Unity engine's Object: names, ids, fake-null after Destroy, Instantiate and the Find statics.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Base of everything the engine owns. A destroyed object compares equal to null (and is false as a
    /// bool), as in the engine, while the C# reference stays valid.
    /// </summary>
    public class Object
    {
        private static int nextId = 1;
        private int instanceId;
        private string objectName = "";
        internal bool destroyed;
        internal bool dying;

        /// <summary>Creates an object with a fresh instance id.</summary>
        public Object()
        {
            instanceId = nextId++;
        }

        /// <summary>The object's name; a component shares its GameObject's name.</summary>
        public string name
        {
            get { return GetName(); }
            set { SetName(value); }
        }

        internal virtual string GetName()
        {
            return objectName;
        }

        internal virtual void SetName(string value)
        {
            objectName = value ?? "";
        }

        /// <summary>A number unique to this object for the run.</summary>
        public int GetInstanceID()
        {
            return instanceId;
        }

        /// <summary>A memberwise copy with its own instance id (used to copy assets such as materials).</summary>
        internal Object CloneShallow()
        {
            Object copy = (Object)MemberwiseClone();
            copy.instanceId = nextId++;
            copy.destroyed = false;
            copy.dying = false;
            return copy;
        }

        private static bool Alive(Object o)
        {
            return (object)o != null && !o.destroyed;
        }

        /// <summary>Engine equality: two live references to the same object, or both null/destroyed.</summary>
        public static bool operator ==(Object x, Object y)
        {
            bool xa = Alive(x);
            bool ya = Alive(y);
            if (!xa || !ya)
            {
                if ((object)x != null && (object)y != null)
                {
                    return ReferenceEquals(x, y);
                }
                return !xa && !ya;
            }
            return ReferenceEquals(x, y);
        }

        /// <summary>The negation of ==.</summary>
        public static bool operator !=(Object x, Object y)
        {
            return !(x == y);
        }

        /// <summary>True when the object exists and has not been destroyed.</summary>
        public static implicit operator bool(Object exists)
        {
            return Alive(exists);
        }

        /// <summary>Engine equality, as ==: a destroyed object equals null.</summary>
        public override bool Equals(object other)
        {
            Object o = other as Object;
            if (o == null && other != null && !(other is Object))
            {
                return false;
            }
            return this == o;
        }

        /// <summary>The instance id.</summary>
        public override int GetHashCode()
        {
            return instanceId;
        }

        /// <summary>"name (Type)", as the engine prints objects.</summary>
        public override string ToString()
        {
            return name + " (" + GetType().FullName + ")";
        }

        /// <summary>Destroys the object at the end of the current frame.</summary>
        public static void Destroy(Object obj)
        {
            Destroy(obj, 0f);
        }

        /// <summary>Destroys the object after t seconds of scaled time (at the end of that frame).</summary>
        public static void Destroy(Object obj, float t)
        {
            if (Alive(obj))
            {
                Scene.QueueDestroy(obj, t);
            }
        }

        /// <summary>Destroys the object at once.</summary>
        public static void DestroyImmediate(Object obj)
        {
            if (Alive(obj))
            {
                Scene.DestroyNow(obj);
            }
        }

        /// <summary>Keeps a root object (and its children) alive when a level is loaded.</summary>
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject;
            if (go == null && target is Component)
            {
                go = ((Component)target).gameObject;
            }
            if (go != null)
            {
                go.transform.root.gameObject.keepOnLoad = true;
            }
        }

        /// <summary>Copies a GameObject (or a component's whole GameObject) with its children and components.</summary>
        public static Object Instantiate(Object original)
        {
            return Cloner.Instantiate(original, false, Vector3.zero, Quaternion.identity);
        }

        /// <summary>Copies an object and places the copy at a world position and rotation.</summary>
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            return Cloner.Instantiate(original, true, position, rotation);
        }

        /// <summary>The first live object of the type (components of active GameObjects only).</summary>
        public static Object FindObjectOfType(Type type)
        {
            foreach (Object o in Scene.FindAll(type))
            {
                return o;
            }
            return null;
        }

        /// <summary>Generic form of FindObjectOfType.</summary>
        public static T FindObjectOfType<T>() where T : Object
        {
            return (T)FindObjectOfType(typeof(T));
        }

        /// <summary>All live objects of the type (components of active GameObjects only).</summary>
        public static Object[] FindObjectsOfType(Type type)
        {
            List<Object> found = new List<Object>(Scene.FindAll(type));
            return found.ToArray();
        }

        /// <summary>Generic form of FindObjectsOfType.</summary>
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            List<T> found = new List<T>();
            foreach (Object o in Scene.FindAll(typeof(T)))
            {
                found.Add((T)o);
            }
            return found.ToArray();
        }
    }
}
