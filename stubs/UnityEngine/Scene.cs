// Stand-in for the Unity engine's scene bookkeeping: the live objects, activation, destruction and lookups.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Keeps every GameObject and MonoBehaviour, sends the activation messages (Awake, OnEnable, OnDisable),
    /// destroys objects (OnDestroy) and answers the Find family. Asset templates (prefabs loaded or
    /// registered as resources) are kept apart: no messages, not found.
    /// </summary>
    internal static class Scene
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        private static readonly List<PendingDestroy> destroyQueue = new List<PendingDestroy>();

        private struct PendingDestroy
        {
            public Object target;
            public double due;
        }

        internal static void Register(GameObject go)
        {
            objects.Add(go);
        }

        /// <summary>The GameObjects of the scene (not destroyed, not assets), in creation order.</summary>
        internal static IEnumerable<GameObject> LiveObjects()
        {
            foreach (GameObject go in objects.ToArray())
            {
                if (!go.destroyed && !go.isAsset)
                {
                    yield return go;
                }
            }
        }

        internal static bool IsLive(GameObject go)
        {
            return go != null && !go.isAsset && go.activeInHierarchy;
        }

        /// <summary>A component was added: fill the script's serialized fields, then Awake/OnEnable if live.</summary>
        internal static void ComponentAdded(Component c)
        {
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null)
            {
                Serialization.FillDefaults(mb);
                behaviours.Add(mb);
            }
            if (IsLive(c.owner))
            {
                Wake(c);
            }
        }

        /// <summary>Brings a component of a live object up: Awake once, OnEnable when enabled.</summary>
        private static void Wake(Component c)
        {
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb == null)
            {
                if (!c.engineAwoken)
                {
                    c.engineAwoken = true;
                    c.EngineAwake();
                }
                return;
            }
            if (!mb.awoken)
            {
                mb.awoken = true;
                Messages.Send(mb, "Awake", null);
            }
            if (!mb.destroyed && mb.enabledFlag && !mb.enableSent && IsLive(mb.owner))
            {
                mb.enableSent = true;
                Messages.Send(mb, "OnEnable", null);
            }
        }

        /// <summary>Takes a component of an object that is no longer live down: OnDisable, coroutines stop.</summary>
        private static void Sleep(Component c)
        {
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb == null)
            {
                return;
            }
            if (mb.enableSent)
            {
                mb.enableSent = false;
                Messages.Send(mb, "OnDisable", null);
            }
            Coroutine.StopOwned(mb, null, null);
        }

        /// <summary>Applies a change to active flags or parents, then brings the subtree's messages in line.</summary>
        internal static void ChangeActive(GameObject root, Action mutate)
        {
            mutate();
            if (!root.destroyed)
            {
                SyncTree(root.transform);
            }
        }

        /// <summary>Sends whatever Awake/OnEnable/OnDisable the subtree's objects are owed, parents first.</summary>
        internal static void SyncTree(Transform t)
        {
            GameObject go = t.owner;
            foreach (Component c in go.components.ToArray())
            {
                if (c.destroyed || go.destroyed)
                {
                    continue;
                }
                if (IsLive(go))
                {
                    Wake(c);
                }
                else
                {
                    Sleep(c);
                }
            }
            foreach (Transform child in t.children.ToArray())
            {
                SyncTree(child);
            }
        }

        /// <summary>A Behaviour's enabled flag changed: OnEnable/OnDisable for a script of a live object.</summary>
        internal static void EnabledChanged(Behaviour b)
        {
            MonoBehaviour mb = b as MonoBehaviour;
            if (mb == null || !mb.awoken || mb.destroyed || !IsLive(mb.owner))
            {
                return;
            }
            if (mb.enabledFlag && !mb.enableSent)
            {
                mb.enableSent = true;
                Messages.Send(mb, "OnEnable", null);
            }
            else if (!mb.enabledFlag && mb.enableSent)
            {
                mb.enableSent = false;
                Messages.Send(mb, "OnDisable", null);
            }
        }

        /// <summary>Turns a GameObject hierarchy into an asset template: hidden, no messages.</summary>
        internal static void MakeAsset(GameObject go)
        {
            foreach (GameObject node in Subtree(go))
            {
                foreach (Component c in node.components)
                {
                    Sleep(c);
                }
                node.isAsset = true;
            }
        }

        internal static void QueueDestroy(Object target, float delay)
        {
            PendingDestroy p = new PendingDestroy();
            p.target = target;
            p.due = delay > 0f ? Time.gameTime + delay : double.NegativeInfinity;
            destroyQueue.Add(p);
        }

        /// <summary>End of frame: destroys what is due (including what OnDestroy itself destroys).</summary>
        internal static void ProcessDestroys()
        {
            for (int round = 0; round < 16; round++)
            {
                List<Object> due = new List<Object>();
                for (int i = destroyQueue.Count - 1; i >= 0; i--)
                {
                    if (destroyQueue[i].target.destroyed)
                    {
                        destroyQueue.RemoveAt(i);
                    }
                    else if (Time.Reached(destroyQueue[i].due))
                    {
                        due.Insert(0, destroyQueue[i].target);
                        destroyQueue.RemoveAt(i);
                    }
                }
                if (due.Count == 0)
                {
                    return;
                }
                foreach (Object o in due)
                {
                    DestroyNow(o);
                }
            }
        }

        /// <summary>Destroys an object now, with OnDisable/OnDestroy for the scripts involved.</summary>
        internal static void DestroyNow(Object target)
        {
            if (target.destroyed || target.dying)
            {
                return;
            }
            GameObject go = target as GameObject;
            Component c = target as Component;
            if (go != null)
            {
                DestroyGameObject(go);
            }
            else if (c is Transform)
            {
                Debug.LogError("Destroying the Transform component is not permitted; destroy the GameObject instead.");
            }
            else if (c != null)
            {
                DestroyComponent(c);
            }
            else
            {
                target.destroyed = true;
            }
        }

        private static void DestroyGameObject(GameObject go)
        {
            List<GameObject> nodes = Subtree(go);
            foreach (GameObject node in nodes)
            {
                node.dying = true;
            }
            foreach (GameObject node in nodes)
            {
                foreach (Component c in node.components.ToArray())
                {
                    MonoBehaviour mb = c as MonoBehaviour;
                    if (mb != null && mb.enableSent)
                    {
                        mb.enableSent = false;
                        Messages.Send(mb, "OnDisable", null);
                    }
                }
            }
            foreach (GameObject node in nodes)
            {
                foreach (Component c in node.components.ToArray())
                {
                    MonoBehaviour mb = c as MonoBehaviour;
                    if (mb != null && mb.awoken && !mb.destroyed)
                    {
                        Messages.Send(mb, "OnDestroy", null);
                    }
                }
            }
            foreach (GameObject node in nodes)
            {
                foreach (Component c in node.components)
                {
                    Bury(c);
                }
                node.destroyed = true;
                objects.Remove(node);
            }
            go.transform.DetachRaw();
        }

        private static void DestroyComponent(Component c)
        {
            c.dying = true;
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null)
            {
                if (mb.enableSent)
                {
                    mb.enableSent = false;
                    Messages.Send(mb, "OnDisable", null);
                }
                if (mb.awoken)
                {
                    Messages.Send(mb, "OnDestroy", null);
                }
            }
            Bury(c);
            c.owner.components.Remove(c);
        }

        private static void Bury(Component c)
        {
            c.destroyed = true;
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null)
            {
                Coroutine.StopOwned(mb, null, null);
                Invocation.Cancel(mb, null);
                behaviours.Remove(mb);
            }
        }

        /// <summary>The object and all its descendants, parents first.</summary>
        internal static List<GameObject> Subtree(GameObject go)
        {
            List<GameObject> nodes = new List<GameObject>();
            AddSubtree(go.transform, nodes);
            return nodes;
        }

        private static void AddSubtree(Transform t, List<GameObject> nodes)
        {
            nodes.Add(t.owner);
            foreach (Transform child in t.children)
            {
                AddSubtree(child, nodes);
            }
        }

        /// <summary>Destroys every scene object whose root is not kept on load (level change).</summary>
        internal static void DestroyForLevelLoad()
        {
            foreach (GameObject go in LiveObjects())
            {
                if (!go.destroyed && go.transform.parent == null && !go.keepOnLoad)
                {
                    DestroyNow(go);
                }
            }
        }

        /// <summary>Forgets everything without messages (host reset).</summary>
        internal static void Clear()
        {
            foreach (GameObject go in objects)
            {
                foreach (Component c in go.components)
                {
                    c.destroyed = true;
                }
                go.destroyed = true;
            }
            objects.Clear();
            behaviours.Clear();
            destroyQueue.Clear();
        }

        /// <summary>The first active scene object with the name, or reached by a path from a root.</summary>
        internal static GameObject FindByName(string name)
        {
            if (name == null)
            {
                return null;
            }
            if (name.IndexOf('/') < 0)
            {
                foreach (GameObject go in LiveObjects())
                {
                    if (go.name == name && go.activeInHierarchy)
                    {
                        return go;
                    }
                }
                return null;
            }
            bool fromRoot = name.StartsWith("/");
            string path = name.TrimStart('/');
            int slash = path.IndexOf('/');
            string first = slash < 0 ? path : path.Substring(0, slash);
            string rest = slash < 0 ? "" : path.Substring(slash + 1);
            foreach (GameObject go in LiveObjects())
            {
                if (go.name != first || (fromRoot && go.transform.parent != null))
                {
                    continue;
                }
                Transform found = rest.Length == 0 ? go.transform : go.transform.Find(rest);
                if (found != null && found.owner.activeInHierarchy)
                {
                    return found.owner;
                }
            }
            return null;
        }

        /// <summary>Scene objects (or components of active scene objects) assignable to the type.</summary>
        internal static IEnumerable<Object> FindAll(Type type)
        {
            bool wantObjects = type.IsAssignableFrom(typeof(GameObject));
            bool wantComponents = typeof(Component).IsAssignableFrom(type) || type == typeof(Object);
            foreach (GameObject go in LiveObjects())
            {
                if (!go.activeInHierarchy)
                {
                    continue;
                }
                if (wantObjects)
                {
                    yield return go;
                }
                if (wantComponents)
                {
                    foreach (Component c in go.components.ToArray())
                    {
                        if (!c.destroyed && type.IsInstanceOfType(c))
                        {
                            yield return c;
                        }
                    }
                }
            }
        }
    }
}
