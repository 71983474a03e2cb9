/*
 * Shows one reusable fight tip with an icon, localized text and a coin reward, and hides it after
 * a timed countdown.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public partial class FightTipView : MonoBehaviour
{
    public Image icon;
    public Text textTip;
    public Text coinText;

    private static float SHOW_TIME = 1.5f;

    private float tipsShowTime;

    public void Init(FightTipsType type, int coinCount)
    {
        FightTipsObject tipsObject = DataCenter.Instance.CurrentGameData.fightTipsArray[(int)type];

        icon.sprite = tipsObject.icon;
        textTip.text = Localization.GetText(tipsObject.textTips);
        coinText.text = "+" + coinCount;
    }

    /// <summary>
    /// 创建战斗提示
    /// </summary>
    /// <param name="type">战斗提示类型</param>
    /// <param name="coinCount">该战斗提示奖励的金币数量</param>
    public static void Create(FightTipsType type, int coinCount)
    {
        // If the tip is already showing, 1.5 s is added to what remains, so 0.5 s left becomes 2.0
        // s. Otherwise activation runs OnEnable, which restarts the timer. Init then refreshes the
        // contents in both cases.
        var tipView = FightSceneUIManager.Instance.fightTipsManager;
        if (tipView != null && tipView.gameObject.activeSelf)
        {
            tipView.tipsShowTime += SHOW_TIME;
        }
        else if (tipView != null)
        {
            tipView.gameObject.SetActive(true);
        }
        if (tipView != null)
        {
            tipView.Init(type, coinCount);
        }
    }

    void OnEnable()
    {
        this.tipsShowTime = SHOW_TIME;
        this.StartCoroutine(this.Show());
    }

    private IEnumerator Show()
    {
        // Scaled deltaTime pauses the countdown while Time.timeScale is 0, as it is while the
        // settings menu is enabled.
        while (tipsShowTime > 0)
        {
            tipsShowTime -= Time.deltaTime;
            yield return null;
        }
        gameObject.SetActive(false);
    }
}
