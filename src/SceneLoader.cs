/*
 * A singleton that fades the screen out, then goes through LoadingSceneLoader to one of three
 * scenes, recording which one in CurrentSceneType.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class SceneLoader : MonoBehaviour
{
    private SceneName currentSceneType;
    public SceneName CurrentSceneType { get { return currentSceneType; } }
    public static SceneLoader Instance;
    void Awake()
    {
        Instance = this;
    }

    public void LoadStartGameScene()
    {
        // currentSceneType is set only inside the fade-out callback, so it still names the
        // previous scene until that callback runs.
        FadeScreenManager.CreateFadeOut(() => { LoadingSceneLoader.LoadScene("start_scene"); currentSceneType = SceneName.start_scene; });
    }

    public void LoadHomeScene()
    {
        FadeScreenManager.CreateFadeOut(() => { LoadingSceneLoader.LoadScene("home_scene"); currentSceneType = SceneName.home_scene; });
    }
    public void LoadFightScene()
    {
        FadeScreenManager.CreateFadeOut(() => { LoadingSceneLoader.LoadScene("fight_scene"); currentSceneType = SceneName.fight_scene; });
    }
}
