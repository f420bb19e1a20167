// Stand-in for the Unity engine's Component: a part attached to a GameObject, forwarding lookups to it.
using System;

namespace UnityEngine
{
    /// <summary>
    /// Something attached to a GameObject. Name, tag and the GetComponent family are the GameObject's;
    /// the legacy accessors (audio, renderer, ...) are GetComponent of that type.
    /// </summary>
    public class Component : Object
    {
        internal GameObject owner;
        internal bool engineAwoken;

        /// <summary>The GameObject this component is attached to.</summary>
        public GameObject gameObject
        {
            get { return owner; }
        }

        /// <summary>The GameObject's Transform.</summary>
        public Transform transform
        {
            get { return owner != null ? owner.transform : null; }
        }

        internal override string GetName()
        {
            return owner != null ? owner.name : base.GetName();
        }

        internal override void SetName(string value)
        {
            if (owner != null)
            {
                owner.name = value;
            }
            else
            {
                base.SetName(value);
            }
        }

        /// <summary>The GameObject's tag.</summary>
        public string tag
        {
            get { return owner.tag; }
            set { owner.tag = value; }
        }

        /// <summary>True when the GameObject has the tag.</summary>
        public bool CompareTag(string tag)
        {
            return owner.CompareTag(tag);
        }

        /// <summary>The first component of type T on the GameObject.</summary>
        public T GetComponent<T>() where T : Component
        {
            return owner.GetComponent<T>();
        }

        /// <summary>The first component of the type on the GameObject.</summary>
        public Component GetComponent(Type type)
        {
            return owner.GetComponent(type);
        }

        /// <summary>The first component whose class has the name, on the GameObject.</summary>
        public Component GetComponent(string type)
        {
            return owner.GetComponent(type);
        }

        /// <summary>All components of type T on the GameObject.</summary>
        public T[] GetComponents<T>() where T : Component
        {
            return owner.GetComponents<T>();
        }

        /// <summary>The first T on the GameObject or a descendant (active objects only).</summary>
        public T GetComponentInChildren<T>() where T : Component
        {
            return owner.GetComponentInChildren<T>();
        }

        /// <summary>Every T on the GameObject and its descendants.</summary>
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) where T : Component
        {
            return owner.GetComponentsInChildren<T>(includeInactive);
        }

        /// <summary>Engine components do their own start-up here (e.g. play on awake).</summary>
        internal virtual void EngineAwake()
        {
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
