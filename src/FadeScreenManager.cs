/*
 * CreateFadeOut loads the fade_screen prefab and instantiates it under UIRoot when that object
 * exists, or at scene root otherwise. Without the prefab it makes a bare object instead. Update
 * then raises the Image alpha each frame and, once FadeTime has passed, calls the action and
 * destroys the cover.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A screen cover that fades in over FadeTime and then calls its action once (the caller loads
/// the next scene there).
/// </summary>
public class FadeScreenManager : MonoBehaviour
{
    public static float FadeTime = 0.3f;

    private Action onFadeOutDone;
    private float elapsed;
    private Image image;

    public static void CreateFadeOut(Action onFadeOutDone)
    {
        GameObject prefab = Resources.Load<GameObject>("Prefab/UI/Common/fade_screen");
        GameObject fade;
        if (prefab != null)
        {
            GameObject uiRoot = GameObject.Find("UIRoot");
            fade = uiRoot != null ? Instantiate<GameObject>(prefab, uiRoot.transform) : Instantiate<GameObject>(prefab);
        }
        else
        {
            // A bare object has no Image, so image stays null and the action still runs after
            // FadeTime with nothing drawn.
            fade = new GameObject("fade_screen");
        }
        FadeScreenManager manager = fade.GetComponent<FadeScreenManager>();
        if (manager == null)
        {
            manager = fade.AddComponent<FadeScreenManager>();
        }
        manager.onFadeOutDone = onFadeOutDone;
    }

    void Awake()
    {
        image = GetComponent<Image>();
    }

    void Update()
    {
        if (onFadeOutDone == null)
        {
            return;
        }
        elapsed += Time.deltaTime;
        if (image != null)
        {
            Color color = image.color;
            // Alpha is elapsed / FadeTime, so 0.15 s of 0.3 gives 0.5. The clamp caps it at 1 on
            // the last frame.
            image.color = new Color(color.r, color.g, color.b, Mathf.Clamp(elapsed / FadeTime, 0f, 1f));
        }
        if (elapsed >= FadeTime)
        {
            Action done = onFadeOutDone;
            // The action is cleared before the call so it runs only once, even if it throws.
            onFadeOutDone = null;
            done();
            Destroy(gameObject);
        }
    }
}
