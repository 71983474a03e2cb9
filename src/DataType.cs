/*
 * Shared enums for game modes, scenes, body parts, weapons, sounds, music, popups, achievements
 * and store products. Many of these values serve as array indexes, database column values or
 * product ids. Reordering members or changing explicit numbers therefore changes what stored data
 * and lookups mean. ToneId is the most fragile: its runs must stay contiguous and start exactly at
 * their stated values.
 */
using UnityEngine;

public enum HomeEntryType
{
	Normal, Victory, Fail
}

internal enum AdsState
{
}

public enum ProductType
{
}

public enum ShopItemKind
{
}

public enum ConfigMode
{
}

// Numbers matter: GunManager and PlayerController play tones by arithmetic on these values,
// and the runs spurt_head_1.., spurt_chest_1.., bullet1.., eat_0.. are picked by offset.
public enum ToneId
{
	/// <summary>
	/// The runs chain without gaps: smg takes 0 to 3 and sniper starts at 4, and so on. A tone is
	/// therefore a run's first value plus an offset, for example sniper_shot_0 + 2 = 6, which is
	/// sniper_shot_2.
	/// </summary>
	smg_shot_0 = 0, smg_shot_1, smg_shot_2, smg_shot_3,
	sniper_shot_0 = 4, sniper_shot_1, sniper_shot_2, sniper_shot_3, sniper_shot_4, sniper_shot_5,
	shotgun_shot_0 = 10, shotgun_shot_1, shotgun_shot_2,
	arlmg_shot_0 = 13, arlmg_shot_1, arlmg_shot_2, arlmg_shot_3, arlmg_shot_4, arlmg_shot_5,
	other_shot_0 = 19, other_shot_1, other_shot_2, other_shot_3, other_shot_4, other_shot_5, other_shot_6, other_shot_7,
	other_shot_8, other_shot_9, other_shot_10, other_shot_11, other_shot_12, other_shot_13, other_shot_14, other_shot_15,
	gatling_shot_0 = 35, gatling_shot_1,
	spurt_head_1 = 37, spurt_head_2, spurt_head_3,
	spurt_chest_1 = 40, spurt_chest_2, spurt_chest_3, spurt_chest_4, spurt_chest_5, spurt_chest_6, spurt_chest_7, spurt_chest_8, spurt_chest_9,
	/// <summary>
	/// bulletN equals 48 + N, so bullet10 is 58, one below eat_0.
	/// </summary>
	bullet1 = 49, bullet2, bullet3, bullet4, bullet5, bullet6, bullet7, bullet8, bullet9, bullet10,
	eat_0 = 59, eat_1, eat_2, eat_3,
	/// <summary>
	/// Implicit numbering from reload = 63 ends with knifehitvoice1 = 78, right before male_yell_1;
	/// one more member here would give two names the value 79.
	/// </summary>
	reload = 63,
	bodydown,
	man5yellpain4,
	ClickButton,
	click1, click2, click3, click4, click5, click6, click7,
	close_pop,
	money_click,
	knifeFail1,
	knifeGameStart,
	knifehitvoice1,
	// Male yells: 9 voices x 4 (79 + voice * 4 + r).
	male_yell_1 = 79, male_yell_2, male_yell_3, male_yell_4, male_yell_5, male_yell_6, male_yell_7, male_yell_8, male_yell_9,
	/// <summary>
	/// For example, voice 2 with r 3 gives 79 + 8 + 3 = 90, which is male_yell_12; voice 8 with r 3
	/// reaches 114, the last male yell.
	/// </summary>
	male_yell_10, male_yell_11, male_yell_12, male_yell_13, male_yell_14, male_yell_15, male_yell_16, male_yell_17, male_yell_18,
	male_yell_19, male_yell_20, male_yell_21, male_yell_22, male_yell_23, male_yell_24, male_yell_25, male_yell_26, male_yell_27,
	male_yell_28, male_yell_29, male_yell_30, male_yell_31, male_yell_32, male_yell_33, male_yell_34, male_yell_35, male_yell_36,
	// Female yells: 2 voices x 4 (115 + voice * 4 + r).
	female_yell_1 = 115, female_yell_2, female_yell_3, female_yell_4, female_yell_5, female_yell_6, female_yell_7, female_yell_8,
	/// <summary>
	/// female_yell_8 is 115 + 1 * 4 + 3 = 122, so genericButton1 = 123 resumes the sequence with no
	/// gap or overlap.
	/// </summary>
	genericButton1 = 123,
	genericButton2,
	genericButton3,
	genericButton6,
	genericButton12,
	genericButton14,
	A95_2,
	G100_1,
	G100_3,
	H101_1,
	H102_3,
	H104_3,
	H105_4,
	H110_2,
	M100_4,
	M101_1,
	M101_2,
	M105_3
}

public enum MusicId
{
	Home, Fight, Victory, Fail,
	// "Keep the current track"; above every real id.
	Max
}

public enum GameMode
{
	HomeSceneMode, HomeScene, FastMode, CareerMode, ChallengeMode, SwingBottleMode, ShotThrowBottleMode, ShotAppleMode, ShotBirdMode, ShotKnifeMode
}

// Index into GameData.skeletonPhysicsInfoArray.
public enum SkeletonRig
{
	man, woman, boy, Hayley, gingerman, monkey, penguin, strickman, trunkman
}

public enum BodyPartType
{
	hat, head, trunk, front_bigarm, front_forearm, back_bigarm, back_forearm, front_thigh, front_shank, front_shose, back_thigh, back_shank, back_shose
}

public enum BodyState
{
	/// <summary>
	/// NoShot = 0 is the default value, so an unassigned BodyState field reads as NoShot.
	/// </summary>
	NoShot = 0, TrunkUpShot, TrunkDownShot, ThighShot, PhysicsEnable, CanNotMove
}

public enum DownPose
{
	FaceLeftUp, FaceRightUp, FaceLeftDown, FaceRightDown
}

public enum AnimationEventType
{
	HeadShot, HeadShotBack, TrunkUpShot, TrunkDownShot, TrunkShotDown, TrunkShotDownBack, ThighShot, ShankShot, ShankShotBack,
	KneelShot, KneelShotBack, StandUp, ThrowWeapenStart, ThrowWeapenOut, CharactorOut, ShotthrowMode_Start
}

public enum Direction
{
	Left, Right
}

public enum PlayerRole
{
	Player, Opponent
}

public enum GunType
{
	OTHER, SMG, SNIPER, SHOTGUN, ARLMG, GATLIN, MAGICGUN, Uzis, UzisSniper
}

public enum BulletType
{
	Normal, Pellet, Heavy
}

public enum ProjectileType
{
	Bullet, Knife, Bottle, Ground
}

// Stored in the object_unlock.type column.
public enum UnlockType
{
	Player = 0, Gun = 1
}

// Index into GameData.achievementArray and the achievement.aid column.
public enum AchievementType
{
	/// <summary>
	/// Values run from 0 to 5, so the indexed array needs six entries in this order.
	/// </summary>
	CoinReward = 0, GiftBox, HeadShot, WatchAds, Victory, Collector
}

public enum PurchaseType
{
	Coin, Gun, Player, SpecialReward
}

public enum SceneName
{
	start_scene, home_scene, fight_scene, loading_scene
}

public enum PlayerAnimation
{
	Victory, Fail, ShowGun, Special
}

public enum ClaimType
{
	DailyGift, FreeChest, SpecialReward1
}

public enum DailyGiftType
{
	CoinOnly, CoinAndGift
}

// Names are the prefab names under Resources/Prefab/UI/Popup/.
public enum PopupType
{
	DailyReward, DailyGift, DailyGiftBigbox, FreeChest, SpecialReward, Achievement, Careermode, StartNewCareer, Setup,
	CurrentRoundVictoryPopup, CurrentRoundFailPopup, GameVictoryPopup
}

public enum RewardType
{
	PurchaseSuccessTips, PurchaseFailTips
}

public enum FreeChestItemType
{
	Coin, Player, Gun
}

public enum Group
{
	temporaryView
}

// Index into GameData.fightTipsArray.
public enum FightTipsType
{
	HeadShot, ChestShot
}

public enum GamePhase
{
	Home, Fight, RoundEnd
}

// Index of a product in GameData.iabProductInfoArray.
public enum ActorSlot
{
	SpecialPack0, SpecialPack1, UnlockGun, UnlockPlayer
}

// 0 means no store product; the other names are the lower-case product ids.
public enum IabProduct
{
	/// <summary>
	/// Because none holds 0, each name sits one above the ActorSlot name it matches, for example
	/// unlock_gun is 3 where ActorSlot.UnlockGun is 2.
	/// </summary>
	none = 0, special_pack_0, special_pack_1, unlock_gun, unlock_player
}

// Index into GameData.woundObjectUnionArray.
public enum WoundType
{
	Human, Cookie
}
