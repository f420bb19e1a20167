// Stand-in for the Unity engine's MonoBehaviour: the base of game scripts, with coroutines and Invoke.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// The base class of scripts. The host calls its messages (Awake, OnEnable, Start, FixedUpdate, Update,
    /// LateUpdate, OnGUI, OnDisable, OnDestroy, ...) by name through reflection, private ones included.
    /// </summary>
    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;
        internal bool enableSent;

        /// <summary>Starts a coroutine; it runs at once up to its first yield.</summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return StartRoutine(routine, null);
        }

        /// <summary>Starts the named coroutine method; only this form can be stopped by name.</summary>
        public Coroutine StartCoroutine(string methodName)
        {
            return StartCoroutine(methodName, null);
        }

        /// <summary>Starts the named coroutine method with one argument.</summary>
        public Coroutine StartCoroutine(string methodName, object value)
        {
            IEnumerator routine = Messages.CallForRoutine(this, methodName, value);
            if (routine == null)
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            return StartRoutine(routine, methodName);
        }

        internal Coroutine StartRoutine(IEnumerator routine, string methodName)
        {
            if (routine == null)
            {
                return null;
            }
            if (destroyed || owner == null || owner.isAsset || !owner.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            return Coroutine.Start(this, routine, methodName);
        }

        /// <summary>Stops the coroutines of this behaviour that were started by this name.</summary>
        public void StopCoroutine(string methodName)
        {
            if (methodName != null)
            {
                Coroutine.StopOwned(this, methodName, null);
            }
        }

        /// <summary>Stops the coroutine running this enumerator.</summary>
        public void StopCoroutine(IEnumerator routine)
        {
            if (routine != null)
            {
                Coroutine.StopOwned(this, null, routine);
            }
        }

        /// <summary>Stops every coroutine of this behaviour.</summary>
        public void StopAllCoroutines()
        {
            Coroutine.StopOwned(this, null, null);
        }

        /// <summary>Calls the named method after time seconds (scaled time).</summary>
        public void Invoke(string methodName, float time)
        {
            Invocation.Add(this, methodName, time, -1f);
        }

        /// <summary>Calls the named method after time seconds, then every repeatRate seconds.</summary>
        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            Invocation.Add(this, methodName, time, repeatRate);
        }

        /// <summary>Cancels every pending Invoke of this behaviour.</summary>
        public void CancelInvoke()
        {
            Invocation.Cancel(this, null);
        }

        /// <summary>Cancels the pending Invokes of the named method.</summary>
        public void CancelInvoke(string methodName)
        {
            Invocation.Cancel(this, methodName);
        }

        /// <summary>True when any Invoke of this behaviour is pending.</summary>
        public bool IsInvoking()
        {
            return Invocation.IsPending(this, null);
        }

        /// <summary>True when an Invoke of the named method is pending.</summary>
        public bool IsInvoking(string methodName)
        {
            return Invocation.IsPending(this, methodName);
        }
    }

    /// <summary>A pending Invoke / InvokeRepeating call.</summary>
    internal sealed class Invocation
    {
        private static readonly List<Invocation> pending = new List<Invocation>();

        private MonoBehaviour owner;
        private string method;
        private double next;
        private float rate;
        private bool cancelled;

        internal static void Add(MonoBehaviour owner, string method, float delay, float rate)
        {
            Invocation i = new Invocation();
            i.owner = owner;
            i.method = method;
            i.next = Time.gameTime + delay;
            i.rate = rate;
            pending.Add(i);
        }

        internal static void Cancel(MonoBehaviour owner, string method)
        {
            foreach (Invocation i in pending.ToArray())
            {
                if (i.owner == (object)owner && (method == null || i.method == method))
                {
                    i.cancelled = true;
                    pending.Remove(i);
                }
            }
        }

        internal static bool IsPending(MonoBehaviour owner, string method)
        {
            foreach (Invocation i in pending)
            {
                if (i.owner == (object)owner && (method == null || i.method == method))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>Calls the invocations that are due (each at most once a frame).</summary>
        internal static void RunDue()
        {
            foreach (Invocation i in pending.ToArray())
            {
                if (i.cancelled || !Time.Reached(i.next))
                {
                    continue;
                }
                if (i.owner.destroyed)
                {
                    pending.Remove(i);
                    continue;
                }
                if (i.rate > 0f)
                {
                    i.next += i.rate;
                }
                else
                {
                    pending.Remove(i);
                }
                Messages.Send(i.owner, i.method, null);
            }
        }

        internal static void Clear()
        {
            pending.Clear();
        }
    }
}
