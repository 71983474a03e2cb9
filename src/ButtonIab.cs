using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A button that buys its purchase object in the store. It grants nothing itself: the purchase
/// result comes back through PluginManager.purchaseEndDelegate.
/// </summary>
public class ButtonIab : MonoBehaviour
{
    // Shown while the store has given no price.
    public string priceLabel = "$ - -";

    private PurchaseObject purchaseObject;

    void Awake()
    {
        GetComponent<Button>().onClick.AddListener(OnClick);
    }

    public void Init(PurchaseObject po)
    {
        purchaseObject = po;
        Text priceText = GetComponentInChildren<Text>(true);
        if (priceText != null)
        {
            priceText.text = priceLabel;
        }
    }

    void OnClick()
    {
        PluginManager.Instance.BuyProduct(purchaseObject);
    }
}
