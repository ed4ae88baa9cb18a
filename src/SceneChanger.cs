/*
 * Turns a scene name into its build index using its path under Assets/Scenes, then opens it
 * through LevelLoader's transition.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneChanger : MonoBehaviour
{
    public void ChangeScene(string sceneName)
    {
        int sceneIndex = SceneUtility.GetBuildIndexByScenePath("Assets/Scenes/" + sceneName + ".unity");
        LevelLoader.instance.OpenLevel(sceneIndex); 
    }
}
