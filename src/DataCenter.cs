/*
 * Central singleton that keeps the loaded game data, the player's profile and a SQLite profile
 * database, and persists unlocks, achievements and a few PlayerPrefs flags. Awake must run first:
 * it opens the database that Init and PlayerProfile read from. Init then builds the profile, marks
 * unlocked players and guns, loads achievement counts, sets the ad and rate-us flags, and
 * subscribes to purchase results. Purchases and gameplay then route through UnlockObject,
 * AddAchievement and the profile's setters, which write back to the database at once. A per-group
 * action queue lets callers spread work across frames.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Mono.Data.Sqlite;
using UnityEngine;

public class DataCenter : MonoBehaviour
{
	public static DataCenter Instance;

	private GameData gameData;

	private ProfileDatabase profileDbAccess;

	public static GameMode CurentGameMode;

	private PlayerProfile currentProfile;

	public static string KEY_REMOVE_ADS = "remove_ads";

	public static string KEY_DOUBLE_COIN = "double_coin";

	public static string KEY_ALLOW_RATE_US = "allow_rate_us";

	private bool doubleCoin;

	private bool allowRateusPopup;

	[HideInInspector]
	public bool playerTouchDisable;

	[HideInInspector]
	public bool allowFire;

	[HideInInspector]
	public int fastGameEnemyId;

	/// <summary>
	/// One FIFO queue per group, created on first use by EnqueueService and drained one action at a
	/// time by Update.
	/// </summary>
	private Dictionary<Group, Queue<Action>> serviceQueues = new Dictionary<Group, Queue<Action>>();

	public GameData CurrentGameData
	{
		get
		{
			return gameData;
		}
	}

	public ProfileDatabase ProfileDb
	{
		get
		{
			return profileDbAccess;
		}
	}

	public PlayerProfile CurrentProfile
	{
		get
		{
			return currentProfile;
		}
	}

	public bool DoubleCoin
	{
		get
		{
			return doubleCoin;
		}
		set
		{
			// PlayerPrefs is written before the field changes, so InitGlobalValue sees the key on
			// the next launch.
			PlayerPrefs.SetInt(KEY_DOUBLE_COIN, 1);
			doubleCoin = value;
		}
	}

	public bool AllowRatePopup
	{
		get
		{
			return allowRateusPopup;
		}
		set
		{
			if (value)
			{
				PlayerPrefs.SetInt(KEY_ALLOW_RATE_US, 1);
			}
			else
			{
				PlayerPrefs.SetInt(KEY_ALLOW_RATE_US, 0);
			}
			allowRateusPopup = value;
		}
	}

	/// <summary>
	/// Wraps a value in single quotes and doubles any inner quote, so O'Neil becomes 'O''Neil'. A
	/// null value is treated as empty.
	/// </summary>
	internal static string QuoteSqlValue(string value)
	{
		return "'" + (value ?? string.Empty).Replace("'", "''") + "'";
	}

	private void Awake()
	{
		Instance = this;
		global::UnityEngine.Object.DontDestroyOnLoad(base.gameObject);
		Application.targetFrameRate = 60;
		string profilePath = Application.persistentDataPath + "/profile.db";
		Debug.Log(profilePath);
		// On first run the database shipped as a resource is copied to persistent storage, so the
		// file exists before ProfileDatabase opens it.
		if (!File.Exists(profilePath))
		{
			TextAsset bundledDatabase = Resources.Load("Database/profile", typeof(TextAsset)) as TextAsset;
			File.WriteAllBytes(profilePath, bundledDatabase.bytes);
		}
		profileDbAccess = new ProfileDatabase("Data Source=" + profilePath);
	}

	private void OnDestroy()
	{
		Instance = null;
	}

	/// <summary>
	/// Queues an action for its group; each frame Update runs the oldest action of every group.
	/// </summary>
	public void EnqueueService(Group group, Action action)
	{
		if (!serviceQueues.ContainsKey(group))
		{
			serviceQueues[group] = new Queue<Action>();
		}
		serviceQueues[group].Enqueue(action);
	}

	private void Update()
	{
		// Runs at most one action per group per frame. For example, if group A holds three actions
		// and B holds one, frame one runs A1 and B1, and the next two frames run A2 and then A3.
		foreach (Queue<Action> queue in serviceQueues.Values)
		{
			if (queue.Count > 0)
			{
				queue.Dequeue()();
			}
		}
	}

	/// <summary>
	/// Needs Awake to have run, because the PlayerProfile constructor reads through
	/// Instance.ProfileDb. Each stored type and id is used directly as an index into the game data
	/// arrays.
	/// </summary>
	public void Init(string userid, GameData gd)
	{
		gameData = gd;
		currentProfile = new PlayerProfile(userid);
		using (SqliteDataReader unlockReader = profileDbAccess.ReadFullTable("object_unlock", "where userid=" + QuoteSqlValue(userid)))
		{
			while (unlockReader.Read())
			{
				switch ((UnlockType)unlockReader.GetInt32(unlockReader.GetOrdinal("type")))
				{
				case UnlockType.Player:
				{
					int playerId = unlockReader.GetInt32(unlockReader.GetOrdinal("eid"));
					gameData.playerInfoArray[playerId].unlock = true;
					break;
				}
				case UnlockType.Gun:
				{
					int gunId = unlockReader.GetInt32(unlockReader.GetOrdinal("eid"));
					gameData.gunInfoArray[gunId].unlock = true;
					break;
				}
				}
			}
		}
		using (SqliteDataReader achievementReader = profileDbAccess.ReadFullTable("achievement", "where userid=" + QuoteSqlValue(userid)))
		{
			while (achievementReader.Read())
			{
				int achievementId = achievementReader.GetInt32(achievementReader.GetOrdinal("aid"));
				gameData.achievementArray[achievementId].count = achievementReader.GetInt32(achievementReader.GetOrdinal("count"));
			}
		}
		InitGlobalValue();
		PluginManager.Instance.InitIab();
		PluginManager.Instance.purchaseEndDelegate += OnPurchaseEnd;
	}

	private void OnPurchaseEnd(bool result, PurchaseObject purchaseObject)
	{
		// Failed purchases and missing purchase objects are ignored.
		if (!result || purchaseObject == null)
		{
			return;
		}
		switch (purchaseObject.purchaseType)
		{
		case PurchaseType.Coin:
			// Goes through the CoinCount setter, so the achievement, the refresh event and the
			// database write all follow.
			Instance.CurrentProfile.CoinCount += purchaseObject.coinCost;
			break;
		case PurchaseType.Gun:
			purchaseObject.unlock = true;
			UnlockObject(UnlockType.Gun, purchaseObject.id);
			break;
		case PurchaseType.Player:
			purchaseObject.unlock = true;
			UnlockObject(UnlockType.Player, purchaseObject.id);
			break;
		case PurchaseType.SpecialReward:
		{
			SpecialRewardPack specialRewardPack = (SpecialRewardPack)purchaseObject;
			// Pack 0 grants coins, turns off ads and enables double coins. Pack 1 grants coins
			// plus an optional player and gun, where -1 means none. Any other id grants nothing.
			if (specialRewardPack.id == 0)
			{
				currentProfile.CoinCount += specialRewardPack.coinCost;
				PluginManager.Instance.SetDontShowAds();
				DoubleCoin = true;
			}
			else if (specialRewardPack.id == 1)
			{
				currentProfile.CoinCount += specialRewardPack.coinCost;
				if (specialRewardPack.playerId != -1)
				{
					gameData.playerInfoArray[specialRewardPack.playerId].unlock = true;
					UnlockObject(UnlockType.Player, specialRewardPack.playerId);
				}
				if (specialRewardPack.gunId != -1)
				{
					gameData.gunInfoArray[specialRewardPack.gunId].unlock = true;
					UnlockObject(UnlockType.Gun, specialRewardPack.gunId);
				}
			}
			break;
		}
		}
	}

	public void UpdateAchievement()
	{
		// Counts are collected in array order, so each list position matches the achievement index
		// used by AddAchievement.
		List<int> counts = new List<int>();
		for (int i = 0; i < gameData.achievementArray.Length; i++)
		{
			counts.Add(gameData.achievementArray[i].count);
		}
		profileDbAccess.TransactionUpdateInto("achievement", counts, "userid", currentProfile.userid);
	}

	public void AddAchievement(AchievementType type, int count)
	{
		// The enum value is used directly as the array index.
		gameData.achievementArray[(int)type].count += count;
		UpdateAchievement();
	}

	public void UnlockObject(UnlockType type, int eid)
	{
		switch (type)
		{
		case UnlockType.Player:
			// The flag is set in memory first, then a row is inserted so that Init restores it on
			// the next load.
			gameData.playerInfoArray[eid].unlock = true;
			break;
		case UnlockType.Gun:
			gameData.gunInfoArray[eid].unlock = true;
			break;
		}
		// The empty using block disposes the returned object right away.
		using (profileDbAccess.InsertIntoSpecific("object_unlock", new string[3] { "eid", "type", "userid" }, new string[3] { eid + string.Empty, (int)type + string.Empty, currentProfile.userid }))
		{
		}
	}

	public void UpdateProfile()
	{
		currentProfile.SaveAllToDatabase();
	}

	public void InitGlobalValue()
	{
		// Only the key's presence matters, not its stored value.
		if (PlayerPrefs.HasKey(KEY_DOUBLE_COIN))
		{
			doubleCoin = true;
		}
		else
		{
			doubleCoin = false;
		}
		if (!PlayerPrefs.HasKey(KEY_ALLOW_RATE_US))
		{
			// A missing key defaults to allowed.
			PlayerPrefs.SetInt(KEY_ALLOW_RATE_US, 1);
		}
		if (PlayerPrefs.GetInt(KEY_ALLOW_RATE_US) == 0)
		{
			allowRateusPopup = false;
			return;
		}
		ClaimTimer claimTimer = ClaimTimerHelper.Instance.GetClaimTimer(ClaimType.DailyGift);
		// The popup is enabled once the daily gift has four or more continued periods. With three,
		// allowRateusPopup keeps its current value.
		if (claimTimer.ContinuePeriods >= 4)
		{
			allowRateusPopup = true;
		}
	}
}
