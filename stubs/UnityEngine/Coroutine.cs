// Stand-in for the Unity engine's coroutine types: YieldInstruction, Coroutine, WaitForSeconds, WaitForFixedUpdate.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>Base of the objects a coroutine can yield to wait for something.</summary>
    public class YieldInstruction
    {
    }

    /// <summary>Waits the given seconds of scaled game time.</summary>
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        /// <summary>Waits the given seconds of scaled time.</summary>
        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    /// <summary>Waits until the next fixed (physics) step has run.</summary>
    public sealed class WaitForFixedUpdate : YieldInstruction
    {
    }

    /// <summary>
    /// A running coroutine of a MonoBehaviour. Yielding it from another coroutine waits until it ends.
    /// </summary>
    public sealed class Coroutine : YieldInstruction
    {
        private enum Wait { Frame, Time, Fixed, Nested }

        private static readonly List<Coroutine> running = new List<Coroutine>();
        private static int fixedPass;

        internal readonly MonoBehaviour owner;
        internal readonly IEnumerator routine;
        internal readonly string methodName;
        internal bool done;
        private Wait wait;
        private int yieldFrame;
        private int yieldFixedPass;
        private double until;
        private readonly List<Coroutine> waiters = new List<Coroutine>();

        private Coroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            this.owner = owner;
            this.routine = routine;
            this.methodName = methodName;
        }

        /// <summary>Starts a coroutine: it runs at once up to its first yield.</summary>
        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            Coroutine c = new Coroutine(owner, routine, methodName);
            running.Add(c);
            c.Step();
            return c;
        }

        /// <summary>Stops the coroutine; anything waiting on it keeps waiting, as in the engine.</summary>
        internal void Stop()
        {
            done = true;
            running.Remove(this);
        }

        private void Step()
        {
            if (done)
            {
                return;
            }
            bool more;
            try
            {
                more = routine.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                Stop();
                return;
            }
            if (done)
            {
                return;
            }
            if (!more)
            {
                Stop();
                foreach (Coroutine w in waiters.ToArray())
                {
                    w.Step();
                }
                waiters.Clear();
                return;
            }
            object y = routine.Current;
            yieldFrame = Time.frameCount;
            yieldFixedPass = fixedPass;
            wait = Wait.Frame;
            if (y is WaitForSeconds)
            {
                wait = Wait.Time;
                until = Time.gameTime + ((WaitForSeconds)y).seconds;
            }
            else if (y is WaitForFixedUpdate)
            {
                wait = Wait.Fixed;
            }
            else if (y is Coroutine || y is IEnumerator)
            {
                Coroutine inner = y as Coroutine;
                if (inner == null)
                {
                    inner = Start(owner, (IEnumerator)y, null);
                }
                if (!inner.done)
                {
                    wait = Wait.Nested;
                    inner.waiters.Add(this);
                }
            }
        }

        /// <summary>Resumes the coroutines waiting on a frame or on scaled time (after Update).</summary>
        internal static void ResumeFrame()
        {
            int frame = Time.frameCount;
            foreach (Coroutine c in running.ToArray())
            {
                if (c.done || c.yieldFrame >= frame)
                {
                    continue;
                }
                if (c.wait == Wait.Frame || (c.wait == Wait.Time && Time.Reached(c.until)))
                {
                    c.Step();
                }
            }
        }

        /// <summary>Resumes the coroutines waiting for the end of a fixed step.</summary>
        internal static void ResumeFixed()
        {
            fixedPass++;
            foreach (Coroutine c in running.ToArray())
            {
                if (!c.done && c.wait == Wait.Fixed && c.yieldFixedPass < fixedPass)
                {
                    c.Step();
                }
            }
        }

        /// <summary>Stops the owner's coroutines (all, or those started by the given name).</summary>
        internal static void StopOwned(MonoBehaviour owner, string methodName, IEnumerator routine)
        {
            foreach (Coroutine c in running.ToArray())
            {
                if (c.owner != owner)
                {
                    continue;
                }
                if (methodName != null && c.methodName != methodName)
                {
                    continue;
                }
                if (routine != null && c.routine != routine)
                {
                    continue;
                }
                c.Stop();
            }
        }

        /// <summary>Forgets every coroutine (host reset).</summary>
        internal static void Clear()
        {
            foreach (Coroutine c in running)
            {
                c.done = true;
            }
            running.Clear();
            fixedPass = 0;
        }
    }
}
