using UnityEngine;

/// <summary>
/// A background particle shown now and then, every minInterval to maxInterval seconds.
/// </summary>
[System.Serializable]
public class RandomParticleObject
{
    public GameObject particle;
    public float minInterval;
    public float maxInterval;
}
