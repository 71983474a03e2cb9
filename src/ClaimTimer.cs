using System;
using UnityEngine;

/// <summary>
/// A reward that can be claimed once per period. All state lives in PlayerPrefs and is read each
/// time: the last claim time (UTC ticks) and ContinuePeriods, the streak of periods claimed one
/// after another (-1 before any claim or after the streak breaks, 0 after the first claim, +1 per
/// claim in the following period).
/// </summary>
public class ClaimTimer
{
    private string lastClaimKey;
    private string continuePeriodsKey;
    private TimeSpan period;

    public ClaimTimer(ClaimType type, TimeSpan period)
    {
        lastClaimKey = "claim_timer_" + type + "_last_claim";
        continuePeriodsKey = "claim_timer_" + type + "_continue_periods";
        this.period = period;
    }

    public int ContinuePeriods
    {
        get { return PlayerPrefs.GetInt(continuePeriodsKey, -1); }
    }

    public bool IsReady
    {
        get { return GetTimeToClaim() <= 0; }
    }

    /// <summary>
    /// One reward waits while the timer is ready; it stays waiting until Claim.
    /// </summary>
    public int NewClaimCount
    {
        get { return IsReady ? 1 : 0; }
    }

    public bool IsNew
    {
        get { return NewClaimCount > 0; }
    }

    /// <summary>
    /// Whole seconds until the next claim, 0 when ready (also before the first claim).
    /// </summary>
    public int GetTimeToClaim()
    {
        if (!PlayerPrefs.HasKey(lastClaimKey))
        {
            return 0;
        }
        double left = (LastClaimTime + period - DateTime.UtcNow).TotalSeconds;
        return left > 0 ? (int)Math.Ceiling(left) : 0;
    }

    /// <summary>
    /// Breaks the streak when a whole period went by without a claim after the timer became ready.
    /// </summary>
    public void Refresh()
    {
        if (PlayerPrefs.HasKey(lastClaimKey) && DateTime.UtcNow - LastClaimTime >= period + period)
        {
            PlayerPrefs.SetInt(continuePeriodsKey, -1);
            PlayerPrefs.Save();
        }
    }

    /// <summary>
    /// Starts a new period from now and extends the streak (or starts it at 0 if it was broken).
    /// </summary>
    public void Claim()
    {
        Refresh();
        PlayerPrefs.SetInt(continuePeriodsKey, ContinuePeriods + 1);
        PlayerPrefs.SetString(lastClaimKey, DateTime.UtcNow.Ticks.ToString());
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Grants the coins of the next day of the daily gift calendar. It does not claim: the popup
    /// claims when its frame moves on.
    /// </summary>
    public void GetReword()
    {
        Refresh();
        DailyGiftInfo[] dailyGiftInfoArray = DataCenter.Instance.CurrentGameData.dailyGiftInfoArray;
        int next = (ContinuePeriods + 1) % dailyGiftInfoArray.Length;
        DataCenter.Instance.CurrentProfile.CoinCount += dailyGiftInfoArray[next].coinCount;
    }

    private DateTime LastClaimTime
    {
        get { return new DateTime(long.Parse(PlayerPrefs.GetString(lastClaimKey)), DateTimeKind.Utc); }
    }
}
