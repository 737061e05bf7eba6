// Stand-in for the Unity engine (not Unity itself): a scene load happens at the end of the frame;
// every object not kept by DontDestroyOnLoad goes and the host builds the named scene.
namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(string sceneName) => Engine.RequestScene(sceneName);
    }
}
