using UnityEngine;

/// <summary>
/// Extra wound marks added to a body part at one wound level.
/// </summary>
[System.Serializable]
public class ExtraSplaterObject
{
    public Sprite[] splaterSprites = new Sprite[0];
    public float radius = 0.2f;

    /// <summary>
    /// Sticks each sprite onto the parent at a random spot within radius, drawn just above the
    /// parent's own sprite.
    /// </summary>
    public void Splater(Transform parent)
    {
        SpriteRenderer parentRenderer = parent.GetComponent<SpriteRenderer>();
        foreach (Sprite sprite in splaterSprites)
        {
            GameObject splater = new GameObject(sprite.name);
            splater.layer = parent.gameObject.layer;
            splater.transform.SetParent(parent);
            splater.transform.localPosition = new Vector3(Random.Range(-radius, radius), Random.Range(-radius, radius), 0f);
            splater.transform.localRotation = Quaternion.Euler(0f, 0f, Random.Range(0f, 360f));
            splater.transform.localScale = Vector3.one;
            SpriteRenderer spriteRenderer = splater.AddComponent<SpriteRenderer>();
            spriteRenderer.sprite = sprite;
            if (parentRenderer != null)
            {
                spriteRenderer.sortingLayerID = parentRenderer.sortingLayerID;
                spriteRenderer.sortingOrder = parentRenderer.sortingOrder + 1;
            }
        }
    }
}
