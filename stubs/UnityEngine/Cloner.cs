// Stand-in for the Unity engine's Instantiate: deep copies of GameObject hierarchies with references re-pointed.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Copies a GameObject with its children and components. Field values are copied (see Serialization);
    /// references to objects inside the copied hierarchy point to their copies. The copy is a scene object
    /// (even when the original is an asset template) and gets Awake/OnEnable at once when active.
    /// </summary>
    internal static class Cloner
    {
        internal static Object Instantiate(Object original, bool place, Vector3 position, Quaternion rotation)
        {
            if (original == null)
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            GameObject source = original as GameObject;
            if (source == null && original is Component)
            {
                source = ((Component)original).gameObject;
            }
            if (source == null)
            {
                Object copy = original.CloneShallow();
                copy.name = original.name + "(Clone)";
                return copy;
            }
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            List<Component> pairs = new List<Component>();
            Vector3 worldPos = source.transform.position;
            Quaternion worldRot = source.transform.rotation;
            GameObject root = CopyTree(source.transform, null, map, pairs);
            root.name = source.name + "(Clone)";
            root.transform.localPosition = place ? position : worldPos;
            root.transform.localRotation = place ? rotation : worldRot;
            foreach (Component c in pairs)
            {
                Component copy = (Component)map[c];
                Serialization.CopyFields(c, copy, map, 0);
                if (c is Behaviour)
                {
                    ((Behaviour)copy).enabledFlag = ((Behaviour)c).enabledFlag;
                }
            }
            foreach (Component c in pairs)
            {
                MonoBehaviour mb = map[c] as MonoBehaviour;
                if (mb != null)
                {
                    Scene.behaviours.Add(mb);
                }
            }
            Scene.SyncTree(root.transform);
            return original is GameObject ? root : map[original];
        }

        private static GameObject CopyTree(Transform source, Transform parentCopy, Dictionary<Object, Object> map, List<Component> pairs)
        {
            GameObject from = source.gameObject;
            GameObject go = new GameObject(from.name, false);
            go.tag = from.tag;
            go.layer = from.layer;
            go.activeFlag = from.activeFlag;
            map[from] = go;
            map[source] = go.transform;
            go.transform.CopyLocal(source);
            if (parentCopy != null)
            {
                parentCopy.AttachRaw(go.transform);
            }
            foreach (Component c in from.components)
            {
                if (c is Transform || c.destroyed)
                {
                    continue;
                }
                Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.owner = go;
                go.components.Add(copy);
                map[c] = copy;
                pairs.Add(c);
            }
            foreach (Transform child in source.children)
            {
                CopyTree(child, go.transform, map, pairs);
            }
            return go;
        }
    }
}
