// Stand-in for the Unity engine's GameObject: a named, tagged, activatable bag of components with a Transform.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// An object of the scene: name, tag, layer, active flag and components (the first is always its
    /// Transform). Adding a component to an active object sends it Awake and OnEnable at once.
    /// </summary>
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        private readonly Transform ownTransform;
        private string ownTag = "Untagged";
        internal bool activeFlag = true;
        internal bool isAsset;
        internal bool keepOnLoad;

        /// <summary>Creates an active object named "New Game Object" at the origin.</summary>
        public GameObject() : this("New Game Object")
        {
        }

        /// <summary>Creates an active object with the given name at the origin.</summary>
        public GameObject(string name) : this(name, false)
        {
        }

        /// <summary>Creates an active object and adds the given component types to it.</summary>
        public GameObject(string name, params Type[] components) : this(name, false)
        {
            if (components != null)
            {
                foreach (Type t in components)
                {
                    AddComponent(t);
                }
            }
        }

        internal GameObject(string name, bool asset)
        {
            this.name = name;
            isAsset = asset;
            ownTransform = new Transform();
            ownTransform.owner = this;
            this.components.Add(ownTransform);
            Scene.Register(this);
        }

        /// <summary>The object's Transform.</summary>
        public Transform transform
        {
            get { return ownTransform; }
        }

        /// <summary>The object itself (as components have it).</summary>
        public GameObject gameObject
        {
            get { return this; }
        }

        /// <summary>The tag; "Untagged" by default.</summary>
        public string tag
        {
            get { return ownTag; }
            set { ownTag = value ?? "Untagged"; }
        }

        /// <summary>The layer number (0..31).</summary>
        public int layer { get; set; }

        /// <summary>The object's own active flag.</summary>
        public bool activeSelf
        {
            get { return activeFlag; }
        }

        /// <summary>True when this object and all its parents are active.</summary>
        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = ownTransform; t != null; t = t.parent)
                {
                    if (!t.owner.activeFlag)
                    {
                        return false;
                    }
                }
                return true;
            }
        }

        /// <summary>Legacy form of activeSelf / SetActive.</summary>
        public bool active
        {
            get { return activeInHierarchy; }
            set { SetActive(value); }
        }

        /// <summary>Activates or deactivates the object (OnEnable/OnDisable, Awake on first activation).</summary>
        public void SetActive(bool value)
        {
            if (activeFlag == value)
            {
                return;
            }
            Scene.ChangeActive(this, () => activeFlag = value);
        }

        /// <summary>Legacy: sets the active flag of this object and of every descendant.</summary>
        public void SetActiveRecursively(bool state)
        {
            Scene.ChangeActive(this, () => SetFlagDeep(ownTransform, state));
        }

        private static void SetFlagDeep(Transform t, bool state)
        {
            t.owner.activeFlag = state;
            foreach (Transform child in t.children)
            {
                SetFlagDeep(child, state);
            }
        }

        /// <summary>True when the object has the tag.</summary>
        public bool CompareTag(string tag)
        {
            return ownTag == tag;
        }

        /// <summary>Adds a component of type T.</summary>
        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        /// <summary>Adds a component of the type (and first any RequireComponent types it lacks).</summary>
        public Component AddComponent(Type componentType)
        {
            if (componentType == typeof(Transform))
            {
                return ownTransform;
            }
            foreach (object attr in componentType.GetCustomAttributes(typeof(RequireComponent), true))
            {
                RequireComponent req = (RequireComponent)attr;
                foreach (Type needed in new[] { req.m_Type0, req.m_Type1, req.m_Type2 })
                {
                    if (needed != null && GetComponent(needed) == null)
                    {
                        AddComponent(needed);
                    }
                }
            }
            Component c = (Component)Activator.CreateInstance(componentType, true);
            c.owner = this;
            components.Add(c);
            Scene.ComponentAdded(c);
            return c;
        }

        /// <summary>The first component of type T, or null.</summary>
        public T GetComponent<T>() where T : Component
        {
            return (T)GetComponent(typeof(T));
        }

        /// <summary>The first component of the type, or null.</summary>
        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
            {
                if (type.IsInstanceOfType(c) && !c.destroyed)
                {
                    return c;
                }
            }
            return null;
        }

        /// <summary>The first component whose class has the given name, or null.</summary>
        public Component GetComponent(string type)
        {
            foreach (Component c in components)
            {
                for (Type t = c.GetType(); t != null && t != typeof(Component); t = t.BaseType)
                {
                    if ((t.Name == type || t.FullName == type) && !c.destroyed)
                    {
                        return c;
                    }
                }
            }
            return null;
        }

        /// <summary>All components of type T on this object.</summary>
        public T[] GetComponents<T>() where T : Component
        {
            List<T> found = new List<T>();
            foreach (Component c in components)
            {
                if (c is T && !c.destroyed)
                {
                    found.Add((T)c);
                }
            }
            return found.ToArray();
        }

        /// <summary>The first T on this object or a descendant, depth first, active objects only.</summary>
        public T GetComponentInChildren<T>() where T : Component
        {
            return (T)FindInChildren(ownTransform, typeof(T));
        }

        private static Component FindInChildren(Transform t, Type type)
        {
            if (!t.owner.activeInHierarchy)
            {
                return null;
            }
            Component c = t.owner.GetComponent(type);
            if (c != null)
            {
                return c;
            }
            foreach (Transform child in t.children)
            {
                c = FindInChildren(child, type);
                if (c != null)
                {
                    return c;
                }
            }
            return null;
        }

        /// <summary>Every T on this object and its descendants (inactive ones only when asked).</summary>
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) where T : Component
        {
            List<T> found = new List<T>();
            CollectInChildren(ownTransform, includeInactive, found);
            return found.ToArray();
        }

        private static void CollectInChildren<T>(Transform t, bool includeInactive, List<T> found) where T : Component
        {
            if (!includeInactive && !t.owner.activeInHierarchy)
            {
                return;
            }
            found.AddRange(t.owner.GetComponents<T>());
            foreach (Transform child in t.children)
            {
                CollectInChildren(child, includeInactive, found);
            }
        }

        /// <summary>Calls the named method (private ones too) on every MonoBehaviour of the object.</summary>
        public void SendMessage(string methodName)
        {
            SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
        }

        /// <summary>Calls the named method with the value on every MonoBehaviour of the object.</summary>
        public void SendMessage(string methodName, object value)
        {
            SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
        }

        /// <summary>As SendMessage; with DontRequireReceiver a missing method is not an error.</summary>
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            if (!activeInHierarchy || destroyed)
            {
                return;
            }
            bool received = false;
            foreach (Component c in components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null && !mb.destroyed && Messages.Send(mb, methodName, value))
                {
                    received = true;
                }
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
            {
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
            }
        }

        /// <summary>The first active object with the name (or a path "Root/Child").</summary>
        public static GameObject Find(string name)
        {
            return Scene.FindByName(name);
        }

        /// <summary>The first active object with the tag, or null.</summary>
        public static GameObject FindGameObjectWithTag(string tag)
        {
            foreach (GameObject go in Scene.LiveObjects())
            {
                if (go.ownTag == tag && go.activeInHierarchy)
                {
                    return go;
                }
            }
            return null;
        }

        /// <summary>Every active object with the tag.</summary>
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            List<GameObject> found = new List<GameObject>();
            foreach (GameObject go in Scene.LiveObjects())
            {
                if (go.ownTag == tag && go.activeInHierarchy)
                {
                    found.Add(go);
                }
            }
            return found.ToArray();
        }

        /// <summary>Legacy accessor: GetComponent&lt;Animation&gt;().</summary>
        public Animation animation { get { return GetComponent<Animation>(); } }

        /// <summary>Legacy accessor: GetComponent&lt;AudioSource&gt;().</summary>
        public AudioSource audio { get { return GetComponent<AudioSource>(); } }

        /// <summary>Legacy accessor: GetComponent&lt;Camera&gt;().</summary>
        public Camera camera { get { return GetComponent<Camera>(); } }

        /// <summary>Legacy accessor: GetComponent&lt;Collider&gt;().</summary>
        public Collider collider { get { return GetComponent<Collider>(); } }

        /// <summary>Legacy accessor: GetComponent&lt;Renderer&gt;().</summary>
        public Renderer renderer { get { return GetComponent<Renderer>(); } }

        /// <summary>Legacy accessor: GetComponent&lt;Rigidbody&gt;().</summary>
        public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }

        /// <summary>Legacy accessor: GetComponent&lt;GUITexture&gt;().</summary>
        public GUITexture guiTexture { get { return GetComponent<GUITexture>(); } }

        /// <summary>Legacy accessor: GetComponent&lt;ParticleEmitter&gt;().</summary>
        public ParticleEmitter particleEmitter { get { return GetComponent<ParticleEmitter>(); } }

        /// <summary>Legacy accessor: GetComponent&lt;ParticleSystem&gt;().</summary>
        public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }
    }
}
