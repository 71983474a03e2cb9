using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Base of every popup. However the popup goes away (ClosePopup, Destroy in a subclass, a scene
/// change), OnDestroy counts it as closed and calls closeCallbackDelegate once.
/// </summary>
public class PopupBase : MonoBehaviour
{
    public Action closeCallbackDelegate;

    public Button goBackButton;

    protected virtual void Start()
    {
        if (goBackButton != null)
        {
            goBackButton.onClick.AddListener(ClosePopup);
        }
    }

    public void ClosePopup()
    {
        Destroy(gameObject);
    }

    protected virtual void OnDestroy()
    {
        Action callback = closeCallbackDelegate;
        closeCallbackDelegate = null;
        if (callback != null)
        {
            callback();
        }
    }
}
