using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A button that buys something for coins: it shows the price and, when the profile holds enough
/// coins, spends them and calls successDelegate. With too few coins nothing is spent or called.
/// </summary>
public class ButtonCoin : MonoBehaviour
{
    public int coinNeedCount;

    public Action successDelegate;

    private Text priceText;

    void Awake()
    {
        GetComponent<Button>().onClick.AddListener(OnClick);
    }

    void OnEnable()
    {
        // Callers set coinNeedCount while the button is hidden, so the price is shown again when
        // it appears.
        Init();
    }

    public void Init()
    {
        if (priceText == null)
        {
            priceText = GetComponentInChildren<Text>();
        }
        if (priceText != null)
        {
            priceText.text = coinNeedCount.ToString();
        }
    }

    void OnClick()
    {
        PlayerProfile profile = DataCenter.Instance.CurrentProfile;
        if (profile.CoinCount < coinNeedCount)
        {
            return;
        }

        // Spent through CoinCount, so the coin displays refresh and the profile is saved.
        profile.CoinCount -= coinNeedCount;
        if (successDelegate != null)
        {
            successDelegate();
        }
    }
}
