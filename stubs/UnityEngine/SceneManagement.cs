// Stand-in for UnityEngine.SceneManagement: loading scenes (at the end of the frame) and the active scene.
namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
        public int buildIndex { get; internal set; }
    }

    public static class SceneManager
    {
        public static void LoadScene(string sceneName)
        {
            EngineHost.RequestLoad(-1, sceneName);
        }

        public static void LoadScene(int sceneBuildIndex)
        {
            EngineHost.RequestLoad(sceneBuildIndex, null);
        }

        public static Scene GetActiveScene()
        {
            return new Scene { name = EngineHost.ActiveSceneName, buildIndex = EngineHost.ActiveSceneIndex };
        }
    }
}
