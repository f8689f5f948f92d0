// Stand-in for Unity's engine (UnityEngine.SceneManagement): scenes the start registers by name.
namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public enum LoadSceneMode { Single, Additive }

    public static class SceneManager
    {
    }
}
