// Stand-in for the Unity engine: the engine player's frame loop, scene loading and quitting, and
// the static services the scripts call (Application, Time, Screen, Input, Debug, Random).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Runs the scenes that the player registers by name. Messages (Start, Update, OnGUI,
    /// OnApplicationQuit) are private methods found by name, as the engine does.
    /// </summary>
    public static class Engine
    {
        public static TextWriter Out = Console.Out;

        public static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();

        public static string Scene { get; private set; }

        public static bool Running { get; private set; }

        public static IReadOnlyList<GameObject> Objects => objects;

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<GameObject> destroyed = new List<GameObject>();
        internal static string levelToLoad;
        internal static bool quitRequested;

        /// <summary>
        /// Starts a run: PlayerPrefs are read from their file and the named scene is built.
        /// </summary>
        public static void Open(string scene)
        {
            destroyed.Clear();
            levelToLoad = null;
            quitRequested = false;
            PlayerPrefs.Load();
            Running = true;
            Load(scene);
            GUI.Begin(scene);
        }

        /// <summary>
        /// A prefab: a GameObject kept out of the scene, which never starts or updates until it is
        /// instantiated.
        /// </summary>
        public static GameObject Prefab(string name)
        {
            return new GameObject(name, false);
        }

        static void Load(string scene)
        {
            objects.Clear();
            Scene = scene;
            Scenes[scene]();
        }

        /// <summary>
        /// One frame: Start on behaviours that have not started, Update on all, OnGUI once, then
        /// the frame's destroys, then a pending quit or scene load.
        /// </summary>
        public static void Frame()
        {
            foreach (MonoBehaviour behaviour in Behaviours().Where(b => !b.started).ToList())
            {
                behaviour.started = true;
                Send(behaviour, "Start");
            }

            List<MonoBehaviour> live = Behaviours().Where(b => b.started).ToList();
            foreach (MonoBehaviour behaviour in live)
            {
                Send(behaviour, "Update");
            }

            GUI.Begin(Scene);
            foreach (MonoBehaviour behaviour in live)
            {
                Send(behaviour, "OnGUI");
            }
            GUI.click = null;
            Input.key = null;

            objects.RemoveAll(o => destroyed.Any(d => Under(o, d)));
            destroyed.Clear();

            if (quitRequested)
            {
                Quit();
            }
            else if (levelToLoad != null)
            {
                string scene = levelToLoad;
                levelToLoad = null;
                Load(scene);
            }
        }

        /// <summary>
        /// A tap at a screen point, then one frame.
        /// </summary>
        public static void Click(float x, float y)
        {
            GUI.click = new Vector2(x, y);
            Frame();
        }

        /// <summary>
        /// A key press and release, then one frame.
        /// </summary>
        public static void Key(KeyCode key)
        {
            Input.key = key;
            Frame();
        }

        /// <summary>
        /// OnApplicationQuit on every behaviour, PlayerPrefs written, the run ends.
        /// </summary>
        public static void Quit()
        {
            foreach (MonoBehaviour behaviour in Behaviours().ToList())
            {
                Send(behaviour, "OnApplicationQuit");
            }
            PlayerPrefs.Save();
            quitRequested = false;
            Running = false;
        }

        static IEnumerable<MonoBehaviour> Behaviours()
        {
            return objects.SelectMany(o => o.components).OfType<MonoBehaviour>();
        }

        static bool Under(GameObject gameObject, GameObject root)
        {
            for (Transform t = gameObject.transform; t != null; t = t.parent)
            {
                if (t.gameObject == root)
                {
                    return true;
                }
            }
            return false;
        }

        static void Send(MonoBehaviour behaviour, string message)
        {
            MethodInfo method = behaviour.GetType().GetMethod(message,
                BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            try
            {
                method?.Invoke(behaviour, null);
            }
            catch (TargetInvocationException e)
            {
                // As the engine does, a script's exception is logged and the frame goes on.
                Debug.Log(e.InnerException);
            }
        }
    }

    public static class Application
    {
        /// <summary>
        /// The PERSISTENT_DATA_PATH environment variable names the folder, else one under the
        /// home folder.
        /// </summary>
        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH");
                return string.IsNullOrEmpty(path)
                    ? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".config", "unity3d")
                    : path;
            }
        }

        /// <summary>
        /// The named scene replaces the running one at the end of the frame.
        /// </summary>
        public static void LoadLevel(string name)
        {
            Engine.levelToLoad = name;
        }

        public static void Quit()
        {
            Engine.quitRequested = true;
        }

        /// <summary>
        /// No browser and no network: the address is written out.
        /// </summary>
        public static void OpenURL(string url)
        {
            Engine.Out.WriteLine("open " + url);
        }
    }

    public static class Time
    {
        public static float deltaTime => 1f / 60f;
    }

    public static class Screen
    {
        public static int width => 720;

        public static int height => 1280;
    }

    public static class Input
    {
        internal static KeyCode? key;

        public static bool GetKeyDown(KeyCode key)
        {
            return Input.key == key;
        }

        public static bool GetKeyUp(KeyCode key)
        {
            return Input.key == key;
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Engine.Out.WriteLine(message);
        }
    }

    public static class Random
    {
        static readonly System.Random s_Random = new System.Random();

        /// <summary>
        /// The top bound is left out.
        /// </summary>
        public static int Range(int min, int max)
        {
            return max <= min ? min : s_Random.Next(min, max);
        }
    }

    public enum KeyCode
    {
        Tab,
        Escape,
        Space,
        Alpha1,
        Alpha2,
        Alpha3,
        A,
        D,
        UpArrow,
        DownArrow
    }

    public struct Vector2
    {
        public float x;
        public float y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }
    }

    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }
    }
}
