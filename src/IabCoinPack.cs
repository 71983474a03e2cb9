/// <summary>
/// Serializable coin pack: its coin count and its iabkey.
/// </summary>
[System.Serializable]
public class IabCoinPack
{
    public int coinCount;
    public string iabkey;
}
