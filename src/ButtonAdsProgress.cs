using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A button that unlocks something after a number of reward ads: it shows "watched/needed" and
/// counts an ad only when the ad has finished.
/// </summary>
public class ButtonAdsProgress : MonoBehaviour
{
    public int adsNeedCount;

    public Action successDelegate;

    private Text progressText;

    void Awake()
    {
        GetComponent<Button>().onClick.AddListener(OnClick);
    }

    void OnEnable()
    {
        Refresh();
    }

    void Refresh()
    {
        if (progressText == null)
        {
            progressText = GetComponentInChildren<Text>();
        }
        if (progressText != null)
        {
            progressText.text = DataCenter.Instance.CurrentProfile.AdsWatchedCount + "/" + adsNeedCount;
        }
    }

    void OnClick()
    {
        PluginManager.Instance.ShowRewardAds(OnAdsFinished);
    }

    void OnAdsFinished()
    {
        DataCenter.Instance.CurrentProfile.AdsWatchedCount += 1;
        Refresh();
        if (successDelegate != null)
        {
            successDelegate();
        }
    }
}
