// Part of the plain stand-in for the Unity engine: scene loading at the end of the frame.
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        static Scene active;
        internal static string pending;

        /// <summary>The host builds the scene's objects in its handler.</summary>
        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        public static void LoadScene(string sceneName) => pending = sceneName;

        public static Scene GetActiveScene() => active;

        internal static void Finish()
        {
            if (pending == null) return;
            string name = pending;
            pending = null;
            EngineHost.DestroyAll(keepKept: true);
            active = new Scene { name = name };
            sceneLoaded?.Invoke(active, LoadSceneMode.Single);
        }

        internal static void Reset()
        {
            pending = null;
            active = default;
            sceneLoaded = null;
        }
    }
}
