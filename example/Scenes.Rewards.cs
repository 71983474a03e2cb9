/*
 * Builds the two daily-calendar popups, the big-box popup and the special reward offer on Popup
 * frames, assigning their fields directly. Both calendars lay out seven days in a row: DailyGift's
 * days are plain nodes, while DailyReward's are buttons. RewardItem gives each reward a name text
 * and, for characters and guns, a profile image.
 */
using UnityEngine;
using UnityEngine.UI;

// The reward popups: the seven-day calendar in both its forms (DailyGift from the corner offer, DailyReward), the
// big box of the calendar's days 6 and 7, and the special reward offer (a popup frame holding the reward pack).
public static partial class Scenes
{
    static partial void RegisterRewardPrefabs()
    {
        DailyRewardPopup daily = Popup<DailyRewardPopup>("DailyGift");
        daily.claimButton = Obj("claim", daily.transform, typeof(RectTransform), typeof(Image), typeof(Button)).GetComponent<Button>();
        daily.xuanZhongKuangTransform = Obj("frame", daily.transform, typeof(RectTransform), typeof(Animator)).transform;
        // The array is sized seven, indices 0 to 6, to match the loop bound below.
        daily.daysTransformArray = new Transform[7];
        for (int i = 0; i < 7; i++)
        {
            // x = -450 + 150·i spaces the days 150 apart: day0 at -450, day3 at 0 and day6 at 450,
            // centred on the popup.
            Transform day = daily.daysTransformArray[i] = Node("day" + i, daily.transform, new Vector3(-450f + 150f * i, 0f, 0f));
            Ui<Text>("claimtxt", day);
            Ui<Image>("tickday", day).gameObject.SetActive(false);
            Ui<Text>("count", day);
        }

        DailyRewardPopup2 calendar = Popup<DailyRewardPopup2>("DailyReward");
        calendar.claimButton = Obj("claim", calendar.transform, typeof(RectTransform), typeof(Image), typeof(Button)).GetComponent<Button>();
        calendar.xuanZhongKuangTransform = Obj("frame", calendar.transform, typeof(RectTransform), typeof(Animator)).transform;
        calendar.daysTransformArray = new Transform[7];
        for (int i = 0; i < 7; i++)
        {
            // DailyReward's days are buttons, so their position is set after creation, using the
            // same spacing as DailyGift.
            Transform day = calendar.daysTransformArray[i] = Button("day" + i, calendar.transform).transform;
            day.localPosition = new Vector3(-450f + 150f * i, 0f, 0f);
            // On every day, daxuan starts inactive and xiaoxuan(Clone) starts active.
            Ui<Image>("daxuan", day).gameObject.SetActive(false);
            Ui<Image>("xiaoxuan(Clone)", day);
        }

        DailyRewardBigboxPopup box = Popup<DailyRewardBigboxPopup>("DailyGiftBigbox");
        box.bgTransform = Ui<Image>("bg", box.transform).transform;
        // The coin reward gets no profile image, while the player and gun rewards do.
        box.coinTransform = RewardItem("coin", box.transform, false);
        box.unlockPlayerTransform = RewardItem("player", box.transform, true);
        box.unlockGunTransform = RewardItem("gun", box.transform, true);
        box.plus1Transform = Ui<Text>("plus1", box.transform).transform;
        box.plus2Transform = Ui<Text>("plus2", box.transform).transform;
        box.cliamButton = Button("claim", box.transform);

        PopupBase special = Popup<PopupBase>("SpecialReward");
        RewardPackPanel pack = Obj("pack", special.transform, typeof(RectTransform)).AddComponent<RewardPackPanel>();
        pack.coinTransform = Obj("coin", pack.transform, typeof(RectTransform)).transform;
        // The pack's coin is not a RewardItem: its Text sits one level deeper, under a name child.
        Ui<Text>("Text", Obj("name", pack.coinTransform, typeof(RectTransform)).transform);
        pack.removeAdsTransform = RewardItem("remove_ads", pack.transform, false);
        pack.doubleCoinTransform = RewardItem("double_coin", pack.transform, false);
        pack.unlockPlayerTransform = RewardItem("player", pack.transform, true);
        pack.unlockGunTransform = RewardItem("gun", pack.transform, true);
        pack.plus1Transform = Ui<Text>("plus1", pack.transform).transform;
        pack.plus2Transform = Ui<Text>("plus2", pack.transform).transform;
        pack.timeLimitText = Ui<Text>("time_limit", pack.transform);
        // ButtonIab is added beside the Button on the buy object.
        pack.iabButton = Button("buy", pack.transform).gameObject.AddComponent<ButtonIab>();
    }

    // A reward shown in a box or pack: its name, and its picture for a character or gun.
    static Transform RewardItem(string name, Transform parent, bool profile)
    {
        Transform item = Obj(name, parent, typeof(RectTransform)).transform;
        Ui<Text>("name", item);
        // The name text is always made, and the profile image only when profile is true.
        if (profile) Ui<Image>("profile", item);
        return item;
    }
}
