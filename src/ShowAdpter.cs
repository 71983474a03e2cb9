using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the short tip after a purchase through the pay activity.
/// </summary>
public class ShowAdpter
{
    public static float TipsShowTime = 2f;

    public static void ShowSuccessTips(RewardType type)
    {
        // The tip text is keyed by the tip's name in the localization table.
        string tip = Localization.GetText(type.ToString());
        GameObject prefab = Resources.Load<GameObject>("Prefab/UI/Common/tips");
        if (prefab == null)
        {
            Debug.Log(tip);
            return;
        }
        GameObject uiRoot = GameObject.Find("UIRoot");
        GameObject tips = uiRoot != null ? Object.Instantiate<GameObject>(prefab, uiRoot.transform) : Object.Instantiate<GameObject>(prefab);
        tips.GetComponentInChildren<Text>().text = tip;
        Object.Destroy(tips, TipsShowTime);
    }
}
