// Stand-in for UnityEngine.SceneManagement: loading a scene destroys the scene's objects (not those kept by DontDestroyOnLoad)
// and asks the host to build the new one through EngineLoop.BuildScene. Loads complete at the start of the next frame.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        internal string m_Name; internal int m_Index; internal bool m_Loaded; internal int m_Handle;
        public int handle => m_Handle;
        public string name => m_Name ?? "";
        /// <summary>
        /// Always builds the path under Assets/Scenes from the name; Unity gives the scene's real
        /// project path.
        /// </summary>
        public string path => "Assets/Scenes/" + name + ".unity";
        public int buildIndex => m_Index;
        public bool isLoaded => m_Loaded;
        public bool IsValid() => m_Name != null;
        public int rootCount => GetRootGameObjects().Length;
        public GameObject[] GetRootGameObjects() => GameObject.s_Live.Where(g => g.transform.parent == null && !g.m_DontDestroy).ToArray();
        /// <summary>
        /// Compares names only, so two loads of one scene are equal; Unity compares handles.
        /// </summary>
        public static bool operator ==(Scene a, Scene b) => a.m_Name == b.m_Name;
        public static bool operator !=(Scene a, Scene b) => !(a == b);
        public override bool Equals(object o) => o is Scene s && s == this;
        public override int GetHashCode() => name.GetHashCode();
    }

    public static class SceneManager
    {
        static Scene s_Active = new Scene { m_Name = "", m_Index = -1, m_Loaded = true };
        static int s_LastHandle;
        static readonly List<(string name, LoadSceneMode mode, AsyncOperation op)> s_Pending = new List<(string, LoadSceneMode, AsyncOperation)>();

        public static event Action<Scene, LoadSceneMode> sceneLoaded;
        public static event Action<Scene> sceneUnloaded;
        public static event Action<Scene, Scene> activeSceneChanged;
        /// <summary>
        /// Fixed at 1, even after additive loads, which Unity counts as further loaded scenes.
        /// </summary>
        public static int sceneCount => 1;
        public static int sceneCountInBuildSettings => EngineLoop.SceneNames.Length;

        public static Scene GetActiveScene() => s_Active;
        public static bool SetActiveScene(Scene scene) { var old = s_Active; s_Active = scene; activeSceneChanged?.Invoke(old, scene); return true; }
        public static Scene GetSceneByName(string name) => name == s_Active.name ? s_Active : default;
        /// <summary>
        /// Ignores the index and returns the active scene; Unity returns the scene at that index
        /// and throws when it is out of range.
        /// </summary>
        public static Scene GetSceneAt(int index) => s_Active;

        static string NameOf(int index) => index >= 0 && index < EngineLoop.SceneNames.Length ? EngineLoop.SceneNames[index] : index.ToString();

        public static void LoadScene(string sceneName) => LoadScene(sceneName, LoadSceneMode.Single);
        public static void LoadScene(string sceneName, LoadSceneMode mode) => s_Pending.Add((sceneName, mode, new AsyncOperation()));
        public static void LoadScene(int sceneBuildIndex) => LoadScene(NameOf(sceneBuildIndex));
        public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode) => LoadScene(NameOf(sceneBuildIndex), mode);
        public static AsyncOperation LoadSceneAsync(string sceneName) => LoadSceneAsync(sceneName, LoadSceneMode.Single);
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            var op = new AsyncOperation();
            s_Pending.Add((sceneName, mode, op));
            return op;
        }
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) => LoadSceneAsync(NameOf(sceneBuildIndex));
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex, LoadSceneMode mode) => LoadSceneAsync(NameOf(sceneBuildIndex), mode);
        /// <summary>
        /// Unloads nothing, raises no sceneUnloaded and completes at once; Unity destroys the
        /// scene's objects.
        /// </summary>
        public static AsyncOperation UnloadSceneAsync(string sceneName) { var op = new AsyncOperation(); op.Complete(); return op; }
        public static AsyncOperation UnloadSceneAsync(Scene scene) => UnloadSceneAsync(scene.name);

        internal static void ProcessLoads()
        {
            foreach (var p in s_Pending.ToArray())
            {
                if (!p.op.allowSceneActivation) { p.op.progress = 0.9f; continue; }
                s_Pending.Remove(p);
                var old = s_Active;
                if (p.mode == LoadSceneMode.Single)
                {
                    EngineLoop.DestroySceneObjects();
                    if (old.IsValid()) sceneUnloaded?.Invoke(old);
                }
                var index = Array.IndexOf(EngineLoop.SceneNames, p.name);
                var scene = new Scene { m_Name = p.name, m_Index = index, m_Loaded = true, m_Handle = ++s_LastHandle };
                if (p.mode == LoadSceneMode.Single) s_Active = scene;
                try
                {
                    if (EngineLoop.BuildScene != null) EngineLoop.BuildScene(p.name);
                    else Debug.LogWarning($"Scene '{p.name}': the host set no EngineLoop.BuildScene");
                }
                catch (Exception e) { Debug.LogException(e); }
                Time.LevelLoaded();
                if (p.mode == LoadSceneMode.Single) activeSceneChanged?.Invoke(old, scene);
                sceneLoaded?.Invoke(scene, p.mode);
                p.op.Complete();
            }
        }
    }
}
