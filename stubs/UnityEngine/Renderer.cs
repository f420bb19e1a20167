// Stand-in for the Unity engine's Renderer and MeshRenderer: enabled flag and materials, nothing drawn.
namespace UnityEngine
{
    /// <summary>
    /// Draws an object (not here): keeps enabled and the materials. As in the engine, reading material or
    /// materials gives this renderer its own copies the first time (sharedMaterial stays the shared one).
    /// </summary>
    public class Renderer : Component
    {
        private bool on = true;
        private Material[] shared = { new Material((Shader)null) { name = "Default-Material" } };
        [System.NonSerialized]
        private bool ownsMaterials;

        /// <summary>Whether the object is drawn.</summary>
        public bool enabled
        {
            get { return on; }
            set { on = value; }
        }

        /// <summary>True when enabled on an active object (there is no camera culling here).</summary>
        public bool isVisible
        {
            get { return on && owner != null && !owner.isAsset && owner.activeInHierarchy; }
        }

        /// <summary>The first material, shared with other renderers that use it.</summary>
        public Material sharedMaterial
        {
            get { return shared.Length > 0 ? shared[0] : null; }
            set
            {
                shared = (Material[])shared.Clone();
                if (shared.Length == 0)
                {
                    shared = new Material[1];
                }
                shared[0] = value;
                ownsMaterials = false;
            }
        }

        /// <summary>This renderer's own first material (copied from the shared one on first use).</summary>
        public Material material
        {
            get
            {
                Own();
                return shared.Length > 0 ? shared[0] : null;
            }
            set
            {
                sharedMaterial = value;
                ownsMaterials = true;
            }
        }

        /// <summary>This renderer's own materials (copied from the shared ones on first use).</summary>
        public Material[] materials
        {
            get
            {
                Own();
                return (Material[])shared.Clone();
            }
            set
            {
                shared = value != null ? (Material[])value.Clone() : new Material[0];
                ownsMaterials = true;
            }
        }

        private void Own()
        {
            if (ownsMaterials)
            {
                return;
            }
            ownsMaterials = true;
            Material[] own = new Material[shared.Length];
            for (int i = 0; i < shared.Length; i++)
            {
                own[i] = shared[i] != null ? shared[i].Copy(" (Instance)") : null;
            }
            shared = own;
        }
    }

    /// <summary>The renderer of a mesh.</summary>
    public class MeshRenderer : Renderer
    {
    }
}
