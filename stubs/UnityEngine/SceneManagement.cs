// Stand-in for Unity's UnityEngine.SceneManagement: headless there is one scene. Loading a scene only records the
// active scene's name (no objects are destroyed or made); the program starts in a scene named "Main".
namespace UnityEngine.SceneManagement
{
    public static partial class SceneManager
    {
        const string StartScene = "Main";
        static Scene active = new Scene(StartScene);

        static SceneManager() { EngineLoop.ResetHooks += () => active = new Scene(StartScene); }

        public static Scene GetActiveScene() => active;
        /// Makes the named scene the active one (a test sets the scene a game runs in this way).
        public static void LoadScene(string sceneName) => active = new Scene(sceneName);
    }

    public struct Scene
    {
        internal Scene(string name) { this.name = name; }
        public string name { get; }
    }
}
