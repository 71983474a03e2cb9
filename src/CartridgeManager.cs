using UnityEngine;

/// <summary>
/// Throws out the spent casings of one gun.
/// </summary>
public class CartridgeManager : MonoBehaviour
{
    // Seconds a casing stays in the scene.
    public float cartridgeLifeTime = 3f;

    private Sprite cartridgeSprite;

    public void Init(Sprite cartridgeSprite)
    {
        this.cartridgeSprite = cartridgeSprite;
    }

    public void AddCartridge(Vector3 position, Vector2 force)
    {
        GameObject cartridge = new GameObject("Cartridge");
        cartridge.transform.position = position;

        SpriteRenderer spriteRenderer = cartridge.AddComponent<SpriteRenderer>();
        spriteRenderer.sprite = cartridgeSprite;

        Rigidbody2D body = cartridge.AddComponent<Rigidbody2D>();
        body.AddForce(force);

        Destroy(cartridge, cartridgeLifeTime);
    }
}
