// Stand-in for Unity's UnityEngine.SceneManagement: headless there is one scene. Loading a scene records the active
// scene's name and, in the next frame, destroys the root objects that DontDestroyOnLoad did not keep (the previous scene's) and
// raises sceneLoaded (no objects are made: the host's handler places what the scene holds); the program starts in a scene
// named "Main".
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public static partial class SceneManager
    {
        const string StartScene = "Main";
        static Scene active = new Scene(StartScene);

        static SceneManager() { EngineLoop.ResetHooks += () => { active = new Scene(StartScene); sceneLoaded = null; }; }

        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene() => active;
        public static void LoadScene(string sceneName)
        {
            // Any name is taken here; Unity refuses a scene that is not in the build.
            active = new Scene(sceneName);
            // as in Unity, the scene's objects are there in the next frame
            EngineLoop.Post(() =>
            {
                foreach (var root in EngineLoop.Roots()) if (!root.keptOnLoad) EngineLoop.DestroyNow(root);
                sceneLoaded?.Invoke(new Scene(sceneName), LoadSceneMode.Single);
            });
        }
    }

    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        internal Scene(string name) { this.name = name; }
        public string name { get; }
    }
}
