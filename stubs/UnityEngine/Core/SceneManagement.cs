// Stand-in for UnityEngine.SceneManagement. Scenes are built by code: the host registers a builder per scene name
// (SceneManager.RegisterScene; build index = registration order), and loading a scene destroys the objects of the
// scenes it replaces and calls the builder; objects created meanwhile belong to that scene. Loads happen on the next frame.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single,
        Additive
    }

    public struct Scene : IEquatable<Scene>
    {
        internal int m_Handle;
        internal string m_Name;

        public string name
        {
            get { return m_Name; }
        }

        public bool Equals(Scene other)
        {
            return m_Handle == other.m_Handle;
        }

        public override bool Equals(object obj)
        {
            return obj is Scene s && Equals(s);
        }

        public override int GetHashCode()
        {
            return m_Handle;
        }

        public static bool operator ==(Scene a, Scene b)
        {
            return a.m_Handle == b.m_Handle;
        }

        public static bool operator !=(Scene a, Scene b)
        {
            return a.m_Handle != b.m_Handle;
        }
    }

    public static class SceneManager
    {
        class Pending
        {
            public string name;
            public LoadSceneMode mode;
            public AsyncOperation op;
            public bool unload;
            public bool immediate;
        }

        internal static readonly List<string> s_BuildOrder = new List<string>();
        static readonly Dictionary<string, Action> s_Builders = new Dictionary<string, Action>();
        internal static readonly List<Scene> s_Loaded = new List<Scene>();
        static readonly List<Pending> s_Pending = new List<Pending>();
        static int s_NextHandle;
        static Scene s_Active = NewScene("");
        static Scene? s_Building;
        internal static readonly Scene s_DontDestroyOnLoad = NewScene("DontDestroyOnLoad");

        /// <summary>
        /// This stub offers only activeSceneChanged; Unity's sceneLoaded and sceneUnloaded events
        /// are neither declared nor raised here.
        /// </summary>
        public static event Action<Scene, Scene> activeSceneChanged;

        // Host API: the code that builds a scene's objects, as the scene file would in Unity.
        public static void RegisterScene(string name, Action build)
        {
            if (!s_BuildOrder.Contains(name))
            {
                s_BuildOrder.Add(name);
            }
            s_Builders[name] = build;
        }

        static Scene NewScene(string name)
        {
            return new Scene { m_Handle = ++s_NextHandle, m_Name = name };
        }

        public static Scene GetActiveScene()
        {
            return s_Active;
        }

        // The scene new GameObjects go into.
        internal static Scene Target
        {
            get { return s_Building ?? s_Active; }
        }

        public static void LoadScene(string sceneName)
        {
            LoadScene(sceneName, LoadSceneMode.Single);
        }

        public static void LoadScene(string sceneName, LoadSceneMode mode)
        {
            Queue(sceneName, mode, false, true);
        }

        /// <summary>
        /// An index outside the registered range becomes a name that no builder has, so Queue logs
        /// its not-added error for that name, whereas Unity reports an invalid build index.
        /// </summary>
        public static void LoadScene(int sceneBuildIndex)
        {
            LoadScene(NameOf(sceneBuildIndex));
        }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            return LoadSceneAsync(sceneName, LoadSceneMode.Single);
        }

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            return Queue(sceneName, mode, false, false);
        }

        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
        {
            return LoadSceneAsync(NameOf(sceneBuildIndex));
        }

        public static AsyncOperation UnloadSceneAsync(string sceneName)
        {
            return Queue(sceneName, LoadSceneMode.Additive, true, false);
        }

        static string NameOf(int index)
        {
            return index >= 0 && index < s_BuildOrder.Count ? s_BuildOrder[index] : "#" + index;
        }

        static AsyncOperation Queue(string name, LoadSceneMode mode, bool unload, bool immediate)
        {
            if (!unload && !s_Builders.ContainsKey(name))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings.");
                return null;
            }
            var op = new AsyncOperation();
            s_Pending.Add(new Pending { name = name, mode = mode, op = op, unload = unload, immediate = immediate });
            return op;
        }

        // Called at the start of each frame: loads take two frames to reach 0.9, then activate when allowed.
        internal static void ProcessPending()
        {
            foreach (Pending p in s_Pending.ToArray())
            {
                if (p.unload)
                {
                    s_Pending.Remove(p);
                    Unload(p.name);
                    p.op.Complete();
                    continue;
                }
                if (p.op.progress < 0.9f && !p.immediate)
                {
                    // Progress rises by a fixed 0.45 per frame, so every async load reaches 0.9
                    // after two frames whatever the scene, whereas in Unity it follows the real
                    // loading work.
                    p.op.progress += 0.45f;
                    continue;
                }
                if (!p.op.allowSceneActivation && !p.immediate)
                {
                    continue;
                }
                s_Pending.Remove(p);
                Load(p.name, p.mode);
                p.op.Complete();
            }
        }

        static void Load(string name, LoadSceneMode mode)
        {
            Scene old = s_Active;
            Scene scene = NewScene(name);
            if (mode == LoadSceneMode.Single)
            {
                foreach (Scene s in s_Loaded.ToArray())
                {
                    DestroyObjects(s);
                }
                DestroyObjects(s_Active);
                s_Loaded.Clear();
                s_Active = scene;
            }
            s_Loaded.Add(scene);
            s_Building = scene;
            try
            {
                s_Builders[name]();
            }
            finally
            {
                s_Building = null;
            }
            if (mode == LoadSceneMode.Single)
            {
                activeSceneChanged?.Invoke(old, scene);
            }
        }

        /// <summary>
        /// The last loaded scene is unloaded here too, which leaves s_Loaded empty and s_Active
        /// still on the emptied scene, whereas Unity refuses to unload the last loaded scene.
        /// </summary>
        static void Unload(string name)
        {
            foreach (Scene s in s_Loaded.Where(s => s.m_Name == name).ToArray())
            {
                DestroyObjects(s);
                s_Loaded.Remove(s);
                if (s == s_Active && s_Loaded.Count > 0)
                {
                    s_Active = s_Loaded[0];
                    activeSceneChanged?.Invoke(s, s_Active);
                }
            }
        }

        static void DestroyObjects(Scene scene)
        {
            foreach (GameObject go in GameObject.Roots().ToArray())
            {
                if (go.m_Scene == scene)
                {
                    go.DestroyNow();
                }
            }
        }

        internal static void Reset()
        {
            s_Pending.Clear();
            s_Loaded.Clear();
            s_Active = NewScene("");
        }
    }
}
