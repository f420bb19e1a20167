// Stand-in for the Unity engine's player loop: the host that runs frames, feeds input and holds the settings.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    /// <summary>
    /// What the engine's player does, driven by a test or the start program. One Frame():
    /// time advances; pending Start calls; fixed steps (FixedUpdate, Physics.Simulate, WaitForFixedUpdate);
    /// Update; NavMeshAgents walk; coroutines (null, WaitForSeconds, nested) and Invoke; frameHooks;
    /// LateUpdate; OnGUI; end of frame: pending Destroy and level load; the "this frame" input flags clear.
    /// Objects created during a frame get Start at the next one.
    /// </summary>
    public static class Host
    {
        private const int MaxFixedSteps = 8;
        private static float fixedAccumulator;
        private static string prefsFile;
        internal static bool inFrame;

        /// <summary>Real seconds per frame (default 0.02).</summary>
        public static float frameTime = 0.02f;

        /// <summary>Per-frame work of plug-ins, run after the coroutines and before LateUpdate.</summary>
        public static readonly List<Action> frameHooks = new List<Action>();

        /// <summary>The last exception thrown by a message, coroutine or hook (null when none).</summary>
        public static Exception lastException;

        /// <summary>Debug.Log/LogWarning/LogError lines.</summary>
        public static readonly List<string> log = new List<string>();

        /// <summary>When true, log lines are also written to stdout.</summary>
        public static bool echoLog;

        /// <summary>The mouse position in pixels that Input.mousePosition reports.</summary>
        public static Vector3 mousePosition;

        /// <summary>The touches that Input.touches reports.</summary>
        public static Touch[] touches = new Touch[0];

        /// <summary>The texts of the GUI.Label calls of the last OnGUI pass.</summary>
        public static readonly List<string> guiLabels = new List<string>();

        /// <summary>Screen width in pixels (default 1280).</summary>
        public static int screenWidth = 1280;

        /// <summary>Screen height in pixels (default 720).</summary>
        public static int screenHeight = 720;

        /// <summary>Folders that Resources.Load searches (default: "Resources" beside the program).</summary>
        public static readonly List<string> resourceFolders = new List<string> { DefaultResourceFolder() };

        /// <summary>Builders of named levels, run by Application.LoadLevel.</summary>
        public static readonly Dictionary<string, Action> levelLoaders = new Dictionary<string, Action>();

        /// <summary>The clips given to AudioSource.PlayClipAtPoint, in order.</summary>
        public static readonly List<AudioClip> playedClips = new List<AudioClip>();

        /// <summary>
        /// The file PlayerPrefs keeps its values in (null: memory only). The first PlayerPrefs access after
        /// setting it loads the file; PlayerPrefs.Save writes it.
        /// </summary>
        public static string playerPrefsFile
        {
            get { return prefsFile; }
            set
            {
                prefsFile = value;
                PlayerPrefs.fileLoaded = false;
            }
        }

        private static string DefaultResourceFolder()
        {
            return Path.Combine(AppContext.BaseDirectory, "Resources");
        }

        /// <summary>
        /// Back to a blank start: every object destroyed (without messages), input, time, PlayerPrefs (memory,
        /// and no file), level, resources, logs and settings reset. The Random seed is left as it is.
        /// </summary>
        public static void Reset()
        {
            if (inFrame)
            {
                throw new InvalidOperationException("Host.Reset cannot be called during a frame.");
            }
            Scene.Clear();
            Coroutine.Clear();
            Invocation.Clear();
            NavMeshAgent.Reset();
            Shader.Reset();
            Resources.Reset();
            Application.Reset();
            Input.Reset();
            Time.Reset();
            PlayerPrefs.Reset();
            prefsFile = null;
            fixedAccumulator = 0f;
            frameTime = 0.02f;
            frameHooks.Clear();
            lastException = null;
            log.Clear();
            echoLog = false;
            mousePosition = Vector3.zero;
            touches = new Touch[0];
            guiLabels.Clear();
            GUI.pendingClick = null;
            GUI.activeClick = null;
            screenWidth = 1280;
            screenHeight = 720;
            Screen.cursorShown = true;
            resourceFolders.Clear();
            resourceFolders.Add(DefaultResourceFolder());
            levelLoaders.Clear();
            playedClips.Clear();
            AudioListener.globalVolume = 1f;
        }

        /// <summary>Runs n frames.</summary>
        public static void Frames(int n)
        {
            for (int i = 0; i < n; i++)
            {
                Frame();
            }
        }

        /// <summary>Runs frames for s seconds of real time (rounded up to whole frames).</summary>
        public static void Seconds(float s)
        {
            int n = (int)Math.Ceiling(s / frameTime - 1e-4);
            Frames(n);
        }

        /// <summary>Runs one frame (see the class summary).</summary>
        public static void Frame()
        {
            if (inFrame)
            {
                throw new InvalidOperationException("Host.Frame cannot be called during a frame.");
            }
            inFrame = true;
            try
            {
                RunFrame();
            }
            finally
            {
                inFrame = false;
            }
        }

        private static void RunFrame()
        {
            Time.frames++;
            Time.realTime += frameTime;
            Time.unscaledDelta = frameTime;
            Time.frameDelta = frameTime * Time.timeScale;
            Time.gameTime += Time.frameDelta;

            foreach (MonoBehaviour mb in Scene.behaviours.ToArray())
            {
                if (!mb.started && mb.awoken && mb.isActiveAndEnabled)
                {
                    mb.started = true;
                    Messages.Send(mb, "Start", null);
                }
            }

            fixedAccumulator += Time.frameDelta;
            int steps = 0;
            while (fixedAccumulator >= Time.fixedDeltaTime - 1e-6f && steps < MaxFixedSteps)
            {
                fixedAccumulator -= Time.fixedDeltaTime;
                steps++;
                Time.inFixedStep = true;
                try
                {
                    Broadcast("FixedUpdate");
                    try
                    {
                        Physics.Simulate(Time.fixedDeltaTime);
                    }
                    catch (Exception e)
                    {
                        Debug.LogException(e);
                    }
                    Coroutine.ResumeFixed();
                }
                finally
                {
                    Time.inFixedStep = false;
                }
            }
            if (steps == MaxFixedSteps && fixedAccumulator > Time.fixedDeltaTime)
            {
                fixedAccumulator = 0f;
            }

            Broadcast("Update");
            NavMeshAgent.WalkAll(Time.deltaTime);
            Coroutine.ResumeFrame();
            Invocation.RunDue();
            foreach (Action hook in frameHooks.ToArray())
            {
                try
                {
                    hook();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
            Broadcast("LateUpdate");

            guiLabels.Clear();
            GUI.activeClick = GUI.pendingClick;
            GUI.pendingClick = null;
            Broadcast("OnGUI");
            GUI.activeClick = null;

            Scene.ProcessDestroys();
            if (Application.pendingLevel != null)
            {
                Application.LoadNow(Application.pendingLevel);
            }
            Input.EndFrame();
        }

        /// <summary>Calls a per-frame message on every started, enabled script of an active object.</summary>
        private static void Broadcast(string message)
        {
            foreach (MonoBehaviour mb in Scene.behaviours.ToArray())
            {
                if (mb.started && mb.isActiveAndEnabled)
                {
                    Messages.Send(mb, message, null);
                }
            }
        }

        /// <summary>Presses (held true) or releases a key; the change shows in GetKeyDown/Up next frame.</summary>
        public static void SetKey(KeyCode k, bool held)
        {
            Input.SetKey(k, held);
        }

        /// <summary>Presses or releases a named button (GetButton, GetButtonDown/Up).</summary>
        public static void SetButton(string name, bool held)
        {
            Input.SetButton(name, held);
        }

        /// <summary>Sets a named axis (GetAxis/GetAxisRaw).</summary>
        public static void SetAxis(string name, float value)
        {
            Input.axes[name] = value;
        }

        /// <summary>Presses or releases a mouse button (0 left, 1 right, 2 middle).</summary>
        public static void SetMouseButton(int b, bool held)
        {
            Input.SetKey(KeyCode.Mouse0 + b, held);
        }

        /// <summary>Makes the next OnGUI pass's GUI.Button with this text return true.</summary>
        public static void ClickGUIButton(string text)
        {
            GUI.pendingClick = text;
        }

        /// <summary>
        /// Calls a method by name: on every script of a GameObject (GameObject.SendMessage), or on one
        /// MonoBehaviour only; another component stands for its GameObject. A missing method is not an error.
        /// </summary>
        public static void SendMessage(Object target, string method, object arg)
        {
            if (target == null || string.IsNullOrEmpty(method))
            {
                return;
            }
            MonoBehaviour mb = target as MonoBehaviour;
            if (mb != null)
            {
                if (!mb.destroyed)
                {
                    Messages.Send(mb, method, arg);
                }
                return;
            }
            GameObject go = target as GameObject;
            if (go == null && target is Component)
            {
                go = ((Component)target).gameObject;
            }
            if (go != null)
            {
                go.SendMessage(method, arg, SendMessageOptions.DontRequireReceiver);
            }
        }

        /// <summary>
        /// Registers an object for Resources.Load(path). A GameObject (or a component's GameObject) becomes an
        /// asset template: hidden from Find and the frame loop, copied by Instantiate.
        /// </summary>
        public static void AddResource(string path, Object obj)
        {
            string key = path.Replace('\\', '/').Trim('/');
            Resources.registered[key] = obj;
            GameObject go = obj as GameObject;
            if (go == null && obj is Component)
            {
                go = ((Component)obj).gameObject;
            }
            if (go != null)
            {
                go.transform.DetachRaw();
                Scene.MakeAsset(go);
            }
        }
    }
}
