/// <summary>
/// Coins earned per hit on an opponent, by body region.
/// </summary>
[System.Serializable]
public class ValueInfoWrapper
{
    public int HeadShotValue;
    public int ChestShotValue;
    public int LimbShotValue;
}
