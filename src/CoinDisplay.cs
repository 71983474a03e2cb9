/*
 * Keeps a label in step with the current profile's coin count by redrawing on enable and start and
 * listening to the profile's coin refresh event while enabled; Create builds one from a prefab.
 */
using UnityEngine;
using UnityEngine.UI;

public class CoinDisplay : MonoBehaviour
{
    public Text coinText;
    public Transform coinImageTransform;

    void OnEnable()
    {
        Refresh(0);
        DataCenter.Instance.CurrentProfile.coinRefreshEvent += Refresh;
    }

    void OnDisable()
    {
        // Skips unsubscribing when DataCenter.Instance is null.
        if(DataCenter.Instance != null)
            DataCenter.Instance.CurrentProfile.coinRefreshEvent -= Refresh;
    }

    void Start()
    {
        Refresh(0);
    }

    public void Refresh(int gap)
    {
        if(coinText != null) {
            coinText.text = DataCenter.Instance.CurrentProfile.CoinCount.ToString();
        }
        // Calls with zero, as from OnEnable and Start, only redraw the text; a positive gap also
        // plays the add-coin effect.
        if(gap > 0) {
            EffectManager.Instance.PlayEffect(EffectManager.EffectType.AddCoin, coinImageTransform.position, Quaternion.identity, coinImageTransform, false);
        }
    }

    static public GameObject Create(Transform parent = null)
    {
        //CoinText prefab
        GameObject prefab = Resources.Load("Prefab/UI/Common/coin_display") as GameObject;
        GameObject coinObject = Instantiate(prefab);
        RectTransform coinObjectRectTransform = coinObject.GetComponent<RectTransform>();
        //set parent
        if(parent == null) {
            // With no parent given, it attaches to the object named UIRoot.
            coinObjectRectTransform.SetParent(GameObject.Find("UIRoot").transform);
        } else {
            coinObjectRectTransform.SetParent(parent);
        }

        coinObjectRectTransform.localScale = Vector3.one;
        coinObjectRectTransform.anchorMin = new Vector2(1, 1);
        coinObjectRectTransform.anchorMax = new Vector2(1, 1);
        // Anchors at (1,1) are the parent's top-right corner, so this sits 60 units left of and 35
        // units below it.
        coinObjectRectTransform.anchoredPosition3D = new Vector3(-60, -35, 0);

        return coinObject;
    }
}
