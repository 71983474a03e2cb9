using UnityEngine;

/// <summary>
/// Pieces thrown out when a head or trunk bursts.
/// </summary>
[System.Serializable]
public class OrganSplaterObject
{
    public Sprite[] organSprites = new Sprite[0];
    public float force = 150f;

    /// <summary>
    /// Spawns one loose, blood-tinted piece per sprite at the parent's position and pushes it
    /// up and outward. The pieces are not parented, so they stay when the body part is hidden.
    /// </summary>
    public void OrganSplater(Transform parent, Color color)
    {
        foreach (Sprite sprite in organSprites)
        {
            GameObject piece = new GameObject(sprite.name);
            piece.layer = Utility.LayerId_SplaterStuff;
            piece.transform.position = parent.position + new Vector3(Random.Range(-0.2f, 0.2f), Random.Range(-0.2f, 0.2f), 0f);
            piece.transform.rotation = Quaternion.Euler(0f, 0f, Random.Range(0f, 360f));
            SpriteRenderer spriteRenderer = piece.AddComponent<SpriteRenderer>();
            spriteRenderer.sprite = sprite;
            spriteRenderer.color = color;
            spriteRenderer.sortingLayerID = Utility.SortingLayerId_Piece;
            Rigidbody2D body = piece.AddComponent<Rigidbody2D>();
            body.AddForce(new Vector2(Random.Range(-1f, 1f), Random.Range(0.5f, 1.5f)) * force);
        }
    }
}
