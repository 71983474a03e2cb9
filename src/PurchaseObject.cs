/// <summary>
/// Something the player can buy or unlock: a gun, a character or a special pack.
/// </summary>
[System.Serializable]
public class PurchaseObject
{
    public PurchaseType purchaseType;
    public int id;
    public int coinCost;
    public bool unlock;
    public IabProduct iabProduct;
}
