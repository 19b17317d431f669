// Stand-in for Unity's SceneManager. Unity is the host and is not rebuilt here: scenes are built by
// whoever listens to sceneLoaded (the example), and a load takes effect at the end of the frame.
using System;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public enum LoadSceneMode { Single }

    public static class SceneManager
    {
        private static Scene activeScene;
        private static string pendingScene;

        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene() => activeScene;
        public static void LoadScene(string sceneName) => pendingScene = sceneName;

        internal static void FinishLoad()
        {
            if (pendingScene == null) return;
            string sceneName = pendingScene;
            pendingScene = null;
            Engine.Load(sceneName);
        }

        internal static void Open(string sceneName)
        {
            activeScene = new Scene { name = sceneName };
            sceneLoaded?.Invoke(activeScene, LoadSceneMode.Single);
        }
    }
}
