/// <summary>
/// A store pack. Pack 1 may also unlock a character and a gun; -1 means none.
/// </summary>
[System.Serializable]
public class SpecialRewardPack : PurchaseObject
{
    public int playerId = -1;
    public int gunId = -1;
}
