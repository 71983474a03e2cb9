/*
 * Keeps one game-wide object that persists across scenes and owns the profile database connection,
 * the current profile, the game data and a few flags stored in PlayerPrefs. Awake sets the static
 * Instance and keeps the object alive across scene loads. On first launch only, it copies the
 * bundled profile database into persistent storage before opening it. OnPurchaseEnd applies
 * purchase results to the profile or the unlock data, and UpdateProfile writes the profile back.
 */
using System.IO;
using UnityEngine;

public partial class GameCenter : MonoBehaviour
{
	#region variable statement

	/// <summary>
	/// Set in Awake and cleared in OnDestroy, so it is null before the first Awake and after this
	/// object is destroyed.
	/// </summary>
	public static GameCenter Instance;
	private GameData gameData;
	private ProfileDatabase profileDbAccess;

	public static GameMode CurentGameMode;
	private PlayerProfile currentProfile;
	private bool doubleCoin;
	private bool allowRateusPopup;

	public bool playerTouchDisable;
	public bool allowFire = false;
	public int fastGameEnemyId;

	#endregion
	public void AddAchievement(AchievementType type, int count)
	{
		// The enum value is the array index, so type must fall within achievementArray.
		gameData.achievementArray [(int)type].count += count;
	}

	public ProfileDatabase ProfileDbAccess
	{
		get { return profileDbAccess; }
	}

	public PlayerProfile CurrentProfile
	{
		get { return currentProfile; }
	}

	public static string KEY_REMOVE_ADS = "remove_ads";
	public static string KEY_DOUBLE_COIN = "double_coin";
	public static string KEY_ALLOW_RATE_US = "allow_rate_us";

	public bool DoubleCoin
	{
		get { return doubleCoin; }
		// Stores the key in PlayerPrefs so InitGlobalValue, which only checks that the key exists,
		// restores the flag on the next launch.
		set { PlayerPrefs.SetInt (KEY_DOUBLE_COIN, 1); doubleCoin = value; }
	}

	private void OnDestroy()
	{
		Instance = null;
	}

	private void Awake()
	{
		Instance = this;
		DontDestroyOnLoad (gameObject);
		Application.targetFrameRate = 58;
		var profilePath = Application.persistentDataPath + "/profile.db";
		Debug.Log (profilePath);
		// An existing file is left in place, so saved progress survives restarts.
		if (File.Exists (profilePath) == false)
		{
			var data = (Resources.Load("Database/profile", typeof(TextAsset)) as TextAsset).bytes;
			File.WriteAllBytes(profilePath, data);
		}
		profileDbAccess = new ProfileDatabase("Data Source=" + profilePath);
	}

	private void OnPurchaseEnd(bool result, PurchaseObject purchaseObject)
	{
		if (result == false || purchaseObject == null)
			return;
		switch (purchaseObject.purchaseType) {
		case PurchaseType.Coin:
			Instance.CurrentProfile.CoinCount += purchaseObject.coinCost;
			break;
		case PurchaseType.Gun:
			purchaseObject.unlock = true;
			DataCenter.Instance.UnlockObject (UnlockType.Gun, purchaseObject.id);
			break;
		case PurchaseType.Player:
			purchaseObject.unlock = true;
			DataCenter.Instance.UnlockObject (UnlockType.Player, purchaseObject.id);
			break;
		case PurchaseType.SpecialReward:
			{
				// The cast throws if a SpecialReward purchase is not a SpecialRewardPack, and only
				// pack id 0 grants anything.
				SpecialRewardPack pack = (SpecialRewardPack)purchaseObject;
				if (pack.id == 0)
				{
					currentProfile.CoinCount += pack.coinCost;
					PluginManager.Instance.SetDontShowAds ();
					DoubleCoin = true;
				}
			}
			break;
		}
	}

	public GameData GameData
	{
		get { return gameData; }
	}

	public void UpdateProfile()
	{
		currentProfile.SaveAllToDatabase ();
	}

	public void InitGlobalValue()
	{
		if (PlayerPrefs.HasKey(KEY_DOUBLE_COIN))
			doubleCoin = true;
	}

	public bool AllowRateUsPopup
	{
		get
		{ 
			return allowRateusPopup; 
		}
		set
		{
			PlayerPrefs.SetInt(KEY_ALLOW_RATE_US, value ? 1 : 0);
			allowRateusPopup = value;
		}
	}

	public void UpdateAchievement()
	{
	}
}
