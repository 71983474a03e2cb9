using UnityEngine;

/// <summary>
/// The game's static data, loaded from Resources/Data/GameData. Arrays indexed by an enum
/// (skeletons, wounds, achievements, fight tips) follow that enum's order.
/// </summary>
public class GameData : ScriptableObject
{
    public GunInfo[] gunInfoArray;
    public PlayerInfo[] playerInfoArray;
    public Achievement[] achievementArray;
    public DailyGiftInfo[] dailyGiftInfoArray;
    public IabCoinPack[] iabCoinPackArray;
    public SpecialRewardPack[] specialRewardPackArray;
    public FreeChestItem[] freeChestItemArray;
    public IabProductInfo[] iabProductInfoArray;
    public FightTipsObject[] fightTipsArray;
    public SkeletonPhysicsInfo[] skeletonPhysicsInfoArray;
    public WoundObjectUnion[] woundObjectUnionArray;
    public ValueInfoWrapper valueInfoWrapper;
}
