// A plain stand-in for the Unity engine's scene loading, UI and TextMeshPro.
namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // At the end of the frame.
        public static void LoadScene(int sceneBuildIndex)
        {
            if (sceneBuildIndex >= 0 && sceneBuildIndex < Engine.buildSettings.Count)
                Engine.sceneToLoad = sceneBuildIndex;
            else
                System.Console.Error.WriteLine("Scene " + sceneBuildIndex + " is not in the build settings.");
        }
    }

    public static class SceneUtility
    {
        public static int GetBuildIndexByScenePath(string scenePath) => Engine.buildSettings.FindIndex(s => s.path == scenePath);
    }
}

namespace UnityEngine.UI
{
    public class Button : Component
    {
        public bool interactable;
    }
}

namespace TMPro
{
    public class TMP_Text : UnityEngine.Component
    {
        public string text;
    }
}
