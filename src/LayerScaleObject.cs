using UnityEngine;

/// <summary>
/// A background layer that scales and moves by its own rates as the view zooms and pans.
/// </summary>
[System.Serializable]
public class LayerScaleObject
{
    public Transform layer;
    public float scaleRate;
    public float moveRate;
}
