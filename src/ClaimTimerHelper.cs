using System;
using System.Collections.Generic;

/// <summary>
/// One ClaimTimer per ClaimType, each with its own period. The timers keep their state in
/// PlayerPrefs, so this static instance stays correct across restarts.
/// </summary>
public class ClaimTimerHelper
{
    public static ClaimTimerHelper Instance = new ClaimTimerHelper();

    private Dictionary<ClaimType, ClaimTimer> claimTimers = new Dictionary<ClaimType, ClaimTimer>
    {
        { ClaimType.DailyGift, new ClaimTimer(ClaimType.DailyGift, TimeSpan.FromDays(1)) },
        { ClaimType.FreeChest, new ClaimTimer(ClaimType.FreeChest, TimeSpan.FromHours(4)) },
        { ClaimType.SpecialReward1, new ClaimTimer(ClaimType.SpecialReward1, TimeSpan.FromDays(1)) },
    };

    public ClaimTimer GetClaimTimer(ClaimType type)
    {
        return claimTimers[type];
    }
}
