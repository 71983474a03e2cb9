/// <summary>
/// Plain class whose Init accepts player, gun and difficulty ids.
/// </summary>
public class GameSetupData
{
    public void Init(int playerid, int gunid, int difficulty)
    {
    }
}
