/// <summary>
/// Holds one user's profile row in memory and writes each change straight back to the profile
/// table. The constructor needs DataCenter.Instance and its ProfileDb, and reads every row matching
/// the user id; if there are several, the last one wins. If no row matches, userid stays null and
/// the numbers stay zero. Each persisted property setter updates its field, then saves that one
/// column for this userid. CoinCount and AdsWatchedCount also feed achievements and notify
/// listeners. SaveAllToDatabase writes all seven persisted columns at once. The totalValue, reward
/// and ticket fields are not read or written by any method here.
/// </summary>
public class PlayerProfile
{
	public string userid;

	private int playerid;

	private int weapenid;

	private int currentScore;

	private int highScore;

	private int careerRound;

	private int coinCount;

	public int adsWatched;

	public int totalValue;

	public int reward;

	public int ticket;

	public System.Action<int> coinRefreshEvent;

	public System.Action adsCountRefreshDelegate;

	public int PlayerId
	{
		get
		{
			return playerid;
		}
		set
		{
			playerid = value;
			SavePlayerId();
		}
	}

	public int WeaponId
	{
		get
		{
			return weapenid;
		}
		set
		{
			weapenid = value;
			SaveWeapenId();
		}
	}

	public int CurrentScore
	{
		get
		{
			return currentScore;
		}
		set
		{
			currentScore = value;
			SaveCurrentScore();
		}
	}

	public int HighScore
	{
		get
		{
			return highScore;
		}
		set
		{
			highScore = value;
			SaveHighScore();
		}
	}

	public int CareerRound
	{
		get
		{
			return careerRound;
		}
		set
		{
			careerRound = value;
			SaveCareerRound();
		}
	}

	public int CoinCount
	{
		get
		{
			return coinCount;
		}
		set
		{
			int coinChange = value - coinCount;
			if (coinChange > 0)
			{
				DataCenter.Instance.AddAchievement(AchievementType.CoinReward, value - coinCount);
			}
			coinCount = value;
			if (coinRefreshEvent != null)
			{
				coinRefreshEvent(coinChange);
			}
			SaveCoin();
		}
	}

	public int AdsWatchedCount
	{
		get
		{
			return adsWatched;
		}
		set
		{
			DataCenter.Instance.AddAchievement(AchievementType.WatchAds, value - adsWatched);
			adsWatched = value;
			if (adsCountRefreshDelegate != null)
			{
				adsCountRefreshDelegate();
			}
			SaveAdsCount();
		}
	}

	public PlayerProfile(string uid)
	{
		using (Mono.Data.Sqlite.SqliteDataReader sqliteDataReader = DataCenter.Instance.ProfileDb.ReadFullTable("profile", "where userid=" + DataCenter.QuoteSqlValue(uid)))
		{
			while (sqliteDataReader.Read())
			{
				userid = uid;
				playerid = sqliteDataReader.GetInt32(sqliteDataReader.GetOrdinal("playerid"));
				weapenid = sqliteDataReader.GetInt32(sqliteDataReader.GetOrdinal("weapenid"));
				currentScore = sqliteDataReader.GetInt32(sqliteDataReader.GetOrdinal("current_score"));
				highScore = sqliteDataReader.GetInt32(sqliteDataReader.GetOrdinal("high_score"));
				careerRound = sqliteDataReader.GetInt32(sqliteDataReader.GetOrdinal("career_round"));
				coinCount = sqliteDataReader.GetInt32(sqliteDataReader.GetOrdinal("coin_count"));
				adsWatched = sqliteDataReader.GetInt32(sqliteDataReader.GetOrdinal("ads_watched"));
			}
		}
	}

	private void SavePlayerId()
	{
		using (DataCenter.Instance.ProfileDb.UpdateInto("profile", new string[1] { "playerid" }, new int[1] { playerid }, "userid", userid))
		{
		}
	}

	private void SaveWeapenId()
	{
		using (DataCenter.Instance.ProfileDb.UpdateInto("profile", new string[1] { "weapenid" }, new int[1] { weapenid }, "userid", userid))
		{
		}
	}

	private void SaveCurrentScore()
	{
		using (DataCenter.Instance.ProfileDb.UpdateInto("profile", new string[1] { "current_score" }, new int[1] { currentScore }, "userid", userid))
		{
		}
	}

	private void SaveHighScore()
	{
		using (DataCenter.Instance.ProfileDb.UpdateInto("profile", new string[1] { "high_score" }, new int[1] { highScore }, "userid", userid))
		{
		}
	}

	private void SaveCareerRound()
	{
		using (DataCenter.Instance.ProfileDb.UpdateInto("profile", new string[1] { "career_round" }, new int[1] { careerRound }, "userid", userid))
		{
		}
	}

	private void SaveCoin()
	{
		using (DataCenter.Instance.ProfileDb.UpdateInto("profile", new string[1] { "coin_count" }, new int[1] { coinCount }, "userid", userid))
		{
		}
	}

	public void SaveAllToDatabase()
	{
		using (DataCenter.Instance.ProfileDb.UpdateInto("profile", new string[7] { "playerid", "weapenid", "current_score", "high_score", "career_round", "coin_count", "ads_watched" }, new int[7] { playerid, weapenid, currentScore, highScore, careerRound, coinCount, adsWatched }, "userid", userid))
		{
		}
	}

	private void SaveAdsCount()
	{
		using (DataCenter.Instance.ProfileDb.UpdateInto("profile", new string[1] { "ads_watched" }, new int[1] { adsWatched }, "userid", userid))
		{
		}
	}
}
