// Stand-in for Unity's UnityEngine.SceneManagement: a scene is a root object carrying the script Engine.Scenes names.
namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene() => new Scene { name = Engine.activeScene };

        public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single) => Engine.LoadScene(sceneName, mode, null);

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
        {
            var op = new AsyncOperation();
            Engine.LoadScene(sceneName, mode, op);
            return op;
        }

        public static AsyncOperation UnloadSceneAsync(string sceneName)
        {
            var op = new AsyncOperation();
            // The scene is unloaded and the operation finished at once; Unity completes it over
            // later frames.
            Engine.UnloadScene(sceneName);
            op.Finish();
            return op;
        }
    }
}
