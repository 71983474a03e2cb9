/// <summary>
/// Serializable physics settings, defaulting to mass 1, gravity scale 1, friction 0.4.
/// </summary>
[System.Serializable]
public class BodyComponentPhysicsInfo
{
    public float mass = 1f;
    public float linearDrag;
    public float angularDrag = 0.05f;
    public float gravityScale = 1f;
    public float friction = 0.4f;
    public float bounciness;
}
