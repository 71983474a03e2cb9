/// <summary>
/// Serializable daily-gift entry: a DailyGiftType and its coin count.
/// </summary>
[System.Serializable]
public class DailyGiftInfo
{
    public DailyGiftType type;
    public int coinCount;
}
