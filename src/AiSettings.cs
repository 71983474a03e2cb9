[System.Serializable]
public class AiSettings
{
    // 0..100; 100 aims without spread.
    public int accuracy;
    // 0..1 share of damage ignored.
    public float stamina;
    // Seconds before the opponent draws.
    public float drawGunTime;
}
