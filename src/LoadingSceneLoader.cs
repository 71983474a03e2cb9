/*
 * Two-step scene change: LoadScene stores the target in a static field and opens "loading_scene",
 * whose Start then loads the stored target.
 */
using UnityEngine.SceneManagement;
using UnityEngine;

public class LoadingSceneLoader : MonoBehaviour
{
    public static string targetSceneName;

    void Start()
    {
        SceneManager.LoadScene(targetSceneName);
    }

    public static void LoadScene(string name)
    {
        targetSceneName = name;
        SceneManager.LoadScene("loading_scene");
    }

}
