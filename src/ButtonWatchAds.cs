using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A button that shows a reward ad; its callback runs only when the ad has finished.
/// </summary>
public class ButtonWatchAds : MonoBehaviour
{
    private Action successCallback;

    void Awake()
    {
        GetComponent<Button>().onClick.AddListener(OnClick);
    }

    public void Init(string text, Action successCallback)
    {
        this.successCallback = successCallback;
        Text label = GetComponentInChildren<Text>();
        if (label != null)
        {
            label.text = text;
        }
    }

    void OnClick()
    {
        PluginManager.Instance.ShowRewardAds(OnAdsFinished);
    }

    void OnAdsFinished()
    {
        if (successCallback != null)
        {
            successCallback();
        }
    }
}
