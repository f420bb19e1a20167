// Stand-in for the Unity engine's Behaviour: a component that can be enabled and disabled.
namespace UnityEngine
{
    /// <summary>
    /// A component with an enabled flag. For a MonoBehaviour on an active object, changing it sends
    /// OnEnable or OnDisable.
    /// </summary>
    public class Behaviour : Component
    {
        internal bool enabledFlag = true;

        /// <summary>Whether the behaviour is enabled (disabled behaviours get no Update).</summary>
        public bool enabled
        {
            get { return enabledFlag; }
            set
            {
                if (enabledFlag != value)
                {
                    enabledFlag = value;
                    Scene.EnabledChanged(this);
                }
            }
        }

        /// <summary>Enabled and on an object that is active in the hierarchy.</summary>
        public bool isActiveAndEnabled
        {
            get { return enabledFlag && !destroyed && owner != null && !owner.isAsset && owner.activeInHierarchy; }
        }
    }
}
