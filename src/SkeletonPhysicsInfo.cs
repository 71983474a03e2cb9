/// <summary>
/// Physics values of one skeleton rig, one entry per SkeletonRig in enum order.
/// </summary>
[System.Serializable]
public class SkeletonPhysicsInfo
{
    public BodyComponentPhysicsInfo hatPhysicsInfo;
    public BodyComponentPhysicsInfo headPhysicsInfo;
    public BodyComponentPhysicsInfo trunkPhysicsInfo;
    public BodyComponentPhysicsInfo bigarmPhysicsInfo;
    public BodyComponentPhysicsInfo forearmPhysicsInfo;
    public BodyComponentPhysicsInfo thighPhysicsInfo;
    public BodyComponentPhysicsInfo shankPhysicsInfo;
    public BodyComponentPhysicsInfo shosePhysicsInfo;
}
