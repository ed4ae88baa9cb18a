/*
 * Plays a transition animation, waits transitionTime seconds, then loads a scene by its build
 * index.
 */
using UnityEngine;
using UnityEngine.SceneManagement; 
using System.Collections;

public class LevelLoader : MonoBehaviour
{
    public Animator transition;
    public float transitionTime = 1f;
    public static LevelLoader instance;
    void Awake() 
    {
        // Each LevelLoader that wakes replaces the static instance, so the most recently woken one
        // is used.
        instance = this;
    }
    void Update() {}
    public void OpenLevel(int sceneNo)
    {
        StartCoroutine(LoadLevel(sceneNo));
    }

    IEnumerator LoadLevel(int sceneNo) 
    {
        transition.SetTrigger("Start");

        // Gives the animation set off by the "Start" trigger time to play before the scene
        // switches.
        yield return new WaitForSeconds(transitionTime);

        SceneManager.LoadScene(sceneNo);
    }
}
