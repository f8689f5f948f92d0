// Stand-in for Unity's engine (UnityEngine.SceneManagement): scenes the start registers by name. Loading unloads what is not DontDestroyOnLoad, then runs the scene's builder.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        internal Scene(string name, int index) { this.name = name; buildIndex = index; }

        public string name { get; internal set; }
        public int buildIndex { get; internal set; }
        public string path { get { return name == null ? "" : "Assets/Scenes/" + name + ".unity"; } }
        public bool isLoaded { get { return name != null; } }
        public bool IsValid() { return name != null; }
        public int rootCount { get { return GetRootGameObjects().Length; } }
        /// <summary>
        /// Every valid scene returns the same root list from SceneObjects, unlike Unity, where each
        /// scene returns only its own root objects.
        /// </summary>
        public GameObject[] GetRootGameObjects() { return name == null ? new GameObject[0] : SceneObjects.Roots().ToArray(); }

        public static bool operator ==(Scene a, Scene b) { return a.name == b.name && a.buildIndex == b.buildIndex; }
        public static bool operator !=(Scene a, Scene b) { return !(a == b); }
        public override bool Equals(object o) { return o is Scene s && s == this; }
        public override int GetHashCode() { return (name ?? "").GetHashCode() ^ buildIndex; }
    }

    public enum LoadSceneMode { Single, Additive }

    public static class SceneManager
    {
        static readonly List<(string name, Action build)> s_Scenes = new List<(string, Action)>();
        static Scene s_Active;

        // For the start and tests: the builder that makes a scene's objects; the build index is the order of registration.
        public static void Register(string sceneName, Action build)
        {
            int i = s_Scenes.FindIndex(s => s.name == sceneName);
            if (i >= 0) s_Scenes[i] = (sceneName, build);
            else s_Scenes.Add((sceneName, build));
        }

        /// <summary>
        /// This is never more than one, and additive loads never add a scene, unlike Unity, which
        /// counts every loaded scene.
        /// </summary>
        public static int sceneCount { get { return s_Active.isLoaded ? 1 : 0; } }
        public static int sceneCountInBuildSettings { get { return s_Scenes.Count; } }

        public static Scene GetActiveScene() { return s_Active; }
        public static Scene GetSceneByName(string name) { return s_Active.name == name ? s_Active : default(Scene); }

        static int IndexOf(string sceneName)
        {
            int i = s_Scenes.FindIndex(s => s.name == sceneName);
            if (i < 0) i = s_Scenes.FindIndex(s => string.Equals(s.name, sceneName, StringComparison.OrdinalIgnoreCase));
            if (i < 0) Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.");
            return i;
        }

        static AsyncOperation Queue(int index, LoadSceneMode mode)
        {
            if (index < 0 || index >= s_Scenes.Count)
            {
                if (index >= s_Scenes.Count) Debug.LogError("Scene with build index " + index + " couldn't be loaded because it has not been added to the build settings.");
                return null;
            }
            return AsyncOperation.Queue(new AsyncOperation(), () => Load(index, mode));
        }

        public static void LoadScene(string sceneName) { Queue(IndexOf(sceneName), LoadSceneMode.Single); }
        public static void LoadScene(string sceneName, LoadSceneMode mode) { Queue(IndexOf(sceneName), mode); }
        public static void LoadScene(int sceneBuildIndex) { Queue(sceneBuildIndex, LoadSceneMode.Single); }
        public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode) { Queue(sceneBuildIndex, mode); }
        public static AsyncOperation LoadSceneAsync(string sceneName) { return Queue(IndexOf(sceneName), LoadSceneMode.Single); }
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode) { return Queue(IndexOf(sceneName), mode); }
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) { return Queue(sceneBuildIndex, LoadSceneMode.Single); }
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex, LoadSceneMode mode) { return Queue(sceneBuildIndex, mode); }

        static void Load(int index, LoadSceneMode mode)
        {
            var (name, build) = s_Scenes[index];
            if (mode == LoadSceneMode.Single)
            {
                foreach (var go in SceneObjects.Roots())
                    if (!go.m_DontDestroyOnLoad) Lifecycle.DestroyNow(go);
                s_Active = new Scene(name, index);
                Time.s_LevelLoadTime = Time.s_Time;
            }
            build?.Invoke();
        }
    }
}
