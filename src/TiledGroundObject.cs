using UnityEngine;

/// <summary>
/// Ground tiles laid side by side, tileWidth apart.
/// </summary>
[System.Serializable]
public class TiledGroundObject
{
    public Transform[] tiles;
    public float tileWidth;
}
