// Stand-in for Unity's player loop, time, scene loading and application: not Unity. Host is the
// part a Unity player plays itself: it registers and builds scenes, runs frames (Awake, Start,
// Update, coroutines) and takes the player's input.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        public static float frameLength = 1 / 60f;
        /// <summary>The loaded scene's objects, in the order they were made.</summary>
        public static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<string> sceneNames = new List<string>();
        static readonly List<Action> sceneBuilders = new List<Action>();
        static readonly List<Routine> routines = new List<Routine>();
        internal static int loaded = -1;
        static object pending;
        static bool building;
        static double time;
        static int frame;

        class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public double until;
            public int frame;
        }

        /// <summary>Scenes take build indexes in the order they are registered.</summary>
        public static void Register(string name, Action build)
        {
            sceneNames.Add(name);
            sceneBuilders.Add(build);
        }

        public static string scene { get { return loaded < 0 ? null : sceneNames[loaded]; } }

        /// <summary>An object kept out of the scene, as a prefab asset is: not found, not run.</summary>
        public static GameObject Prefab(string name)
        {
            GameObject prefab = new GameObject(name);
            objects.Remove(prefab);
            return prefab;
        }

        /// <summary>Loads a scene by build index or name now; the scripts asked for a load next frame.</summary>
        public static void Load(object scene)
        {
            pending = scene;
            LoadPending();
        }

        internal static void Request(object scene)
        {
            pending = scene;
        }

        static void LoadPending()
        {
            while (pending != null)
            {
                object wanted = pending;
                pending = null;
                int index = wanted is int i ? i : sceneNames.IndexOf((string)wanted);
                if (index < 0 || index >= sceneBuilders.Count)
                {
                    Debug.LogError("Scene '" + wanted + "' couldn't be loaded because it has not been added to the build settings");
                    continue;
                }
                foreach (GameObject g in objects.ToArray())
                {
                    g.Remove();
                }
                routines.Clear();
                loaded = index;
                building = true;
                sceneBuilders[index]();
                building = false;
                foreach (GameObject g in objects.ToArray())
                {
                    Wake(g);
                }
            }
        }

        /// <summary>Awake runs once, when a scene object is first active outside the scene build.</summary>
        internal static void Wake(GameObject g)
        {
            if (building || !g.activeSelf || !objects.Contains(g))
            {
                return;
            }
            foreach (MonoBehaviour script in g.GetComponents<MonoBehaviour>())
            {
                if (!script.awoken)
                {
                    script.awoken = true;
                    Call(script, "Awake");
                }
            }
        }

        /// <summary>Runs the named method without arguments if the script has one; an exception is logged, as Unity does.</summary>
        internal static bool Call(MonoBehaviour script, string method)
        {
            MethodInfo info = script.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            if (info == null)
            {
                return false;
            }
            try
            {
                info.Invoke(script, null);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException);
            }
            return true;
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator body)
        {
            Step(new Routine { owner = owner, body = body });
        }

        static void Step(Routine routine)
        {
            routines.Remove(routine);
            try
            {
                if (!routine.body.MoveNext())
                {
                    return;
                }
            }
            catch (Exception e)
            {
                Debug.LogError(e);
                return;
            }
            WaitForSeconds wait = routine.body.Current as WaitForSeconds;
            routine.until = time + (wait == null ? 0 : wait.seconds);
            routine.frame = frame;
            routines.Add(routine);
        }

        static bool Running(MonoBehaviour script)
        {
            return !script.destroyed && script.gameObject.activeSelf;
        }

        /// <summary>
        /// One frame: a load asked for is done, time moves on by frameLength times Time.timeScale,
        /// Start runs for new scripts, Update for all active ones, then the coroutines whose wait is over.
        /// </summary>
        public static void Frame()
        {
            LoadPending();
            frame++;
            Time.deltaTime = frameLength * Time.timeScale;
            time += Time.deltaTime;
            MonoBehaviour[] scripts = objects.SelectMany(g => g.GetComponents<MonoBehaviour>()).ToArray();
            foreach (MonoBehaviour script in scripts)
            {
                if (Running(script) && !script.started)
                {
                    script.started = true;
                    Call(script, "Start");
                }
            }
            foreach (MonoBehaviour script in scripts)
            {
                if (Running(script) && script.started)
                {
                    Call(script, "Update");
                }
            }
            foreach (Routine routine in routines.ToArray())
            {
                if (!Running(routine.owner))
                {
                    routines.Remove(routine);
                }
                else if (routine.frame < frame && time >= routine.until - 1e-6)
                {
                    Step(routine);
                }
            }
        }

        public static void Run(float seconds)
        {
            for (float t = 0; t < seconds - 1e-4f; t += frameLength)
            {
                Frame();
            }
        }

        /// <summary>
        /// One frame with the pointer at a screen point, pressed there or moved there; a mouse that
        /// moved there lets go there. A touch also moves and presses the mouse, as Unity's
        /// simulateMouseWithTouches does.
        /// </summary>
        public static void Pointer(Vector3 screen, bool press, bool touch)
        {
            Input.mousePosition = screen;
            Input.mouseButtonDown = press;
            Input.mouseButtonUp = !press && !touch;
            if (touch)
            {
                Input.touches.Add(new Touch { position = new Vector2(screen.x, screen.y), phase = press ? TouchPhase.Began : TouchPhase.Moved });
            }
            Frame();
            Input.mouseButtonDown = false;
            Input.mouseButtonUp = false;
            Input.touches.Clear();
        }
    }

    public static class Time
    {
        public static float deltaTime;
        public static float timeScale = 1;
    }

    /// <summary>Waits in scaled time, so a time scale of 0 holds it.</summary>
    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public enum RuntimePlatform
    {
        OSXPlayer,
        WindowsPlayer,
        IPhonePlayer,
        LinuxPlayer
    }

    public enum LogType
    {
        Error,
        Log
    }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        /// <summary>With no listener, Debug's messages go to the console.</summary>
        public static event LogCallback logMessageReceived;

        public static int loadedLevel { get { return Host.loaded; } }

        public static RuntimePlatform platform
        {
            get { return OperatingSystem.IsWindows() ? RuntimePlatform.WindowsPlayer : OperatingSystem.IsMacOS() ? RuntimePlatform.OSXPlayer : RuntimePlatform.LinuxPlayer; }
        }

        public static void LoadLevel(int index)
        {
            Host.Request(index);
        }

        internal static void Log(object message, LogType type)
        {
            if (logMessageReceived != null)
            {
                logMessageReceived("" + message, "", type);
            }
            else
            {
                Console.WriteLine((type == LogType.Error ? "error: " : "") + message);
            }
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Application.Log(message, LogType.Log);
        }

        public static void LogError(object message)
        {
            Application.Log(message, LogType.Error);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(int sceneBuildIndex)
        {
            Host.Request(sceneBuildIndex);
        }

        public static void LoadScene(string sceneName)
        {
            Host.Request(sceneName);
        }
    }
}
