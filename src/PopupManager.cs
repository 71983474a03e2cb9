using UnityEngine;

public class PopupManager
{
    /// <summary>
    /// Loads the popup prefab named after the type (e.g. Prefab/UI/Popup/DailyGift) and opens it
    /// under the UI root when the scene has one.
    /// </summary>
    public static PopupBase PopupCreatePopup(PopupType type)
    {
        GameObject prefab = Resources.Load("Prefab/UI/Popup/" + type) as GameObject;
        GameObject uiRoot = GameObject.Find("UIRoot");
        GameObject popupObject;
        if (uiRoot != null)
        {
            popupObject = Object.Instantiate(prefab, uiRoot.transform);
        }
        else
        {
            popupObject = Object.Instantiate(prefab);
        }
        return popupObject.GetComponent<PopupBase>();
    }
}
