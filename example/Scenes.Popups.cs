/*
 * Builds the home screen's popups on frames from Popup, which adds the back button and registers
 * each one. Setup holds a SettingsPanel with its toggles, links and three blood-colour buttons.
 * Achievement and Careermode each hold a list or panel with a parent transform and a separate item
 * prefab. StartNewCareer is the bare frame, and FreeChest holds a masked container with its own
 * roulette and player item prefabs.
 */
using UnityEngine;
using UnityEngine.UI;

// Popups more than one screen opens: the setup, achievement and career popups of the home screen (each a popup
// frame holding its panel), the new-career prompt, and the free-chest wheel (from the corner offer and the victory
// popup).
public static partial class Scenes
{
    static partial void RegisterPopupPrefabs()
    {
        PopupBase setup = Popup<PopupBase>("Setup");
        SettingsPanel settings = Obj("settings", setup.transform, typeof(RectTransform)).AddComponent<SettingsPanel>();
        settings.musicText = Ui<Text>("music_text", settings.transform);
        settings.soundText = Ui<Text>("sound_text", settings.transform);
        settings.notificationText = Ui<Text>("notification_text", settings.transform);
        settings.musicButton = Button("music", settings.transform);
        settings.soundButton = Button("sound", settings.transform);
        settings.notificationButton = Button("notification", settings.transform);
        settings.rateusButton = Button("rate_us", settings.transform);
        settings.emailButton = Button("email", settings.transform);
        settings.redBloodColourButton = Button("red", settings.transform);
        settings.yellowBloodColourButton = Button("yellow", settings.transform);
        settings.greenBloodColourButton = Button("green", settings.transform);
        // Each check image is a child of its colour button, so deactivating a button also hides
        // its check.
        settings.redCheckObject = Ui<Image>("check", settings.redBloodColourButton.transform).gameObject;
        settings.yellowCheckObject = Ui<Image>("check", settings.yellowBloodColourButton.transform).gameObject;
        settings.greenCheckObject = Ui<Image>("check", settings.greenBloodColourButton.transform).gameObject;

        PopupBase achievement = Popup<PopupBase>("Achievement");
        AchievementList list = Obj("list", achievement.transform, typeof(RectTransform)).AddComponent<AchievementList>();
        // list.parent points at the content child, while the row prefab built next stays a
        // separate prefab outside the popup.
        list.parent = Obj("content", list.transform, typeof(RectTransform)).transform;
        GameObject row = Host.NewPrefab("achievement_item", typeof(RectTransform));
        Ui<Image>("icon", row.transform);
        Ui<Text>("title", row.transform);
        Ui<Text>("explain", row.transform);
        // The counter is an Image named Image holding a Text named Text and a lock image that
        // starts inactive.
        Transform counter = Ui<Image>("Image", row.transform).transform;
        Ui<Text>("Text", counter);
        Ui<Image>("lock", counter).gameObject.SetActive(false);
        list.itemPrefab = row;

        PopupBase career = Popup<PopupBase>("Careermode");
        CareerPanel panel = Obj("career", career.transform, typeof(RectTransform)).AddComponent<CareerPanel>();
        // The score texts sit two levels down, under background then currentandtopscore, and no
        // CareerPanel field is assigned to them.
        Transform scores = Obj("currentandtopscore", Obj("background", panel.transform, typeof(RectTransform)).transform, typeof(RectTransform)).transform;
        Ui<Text>("topscore", scores);
        Ui<Text>("currentscore", scores);
        panel.newCareerButton = Button("new_career", panel.transform);
        panel.goGoogleButton = Button("leaderboard", panel.transform);
        panel.parent = Obj("rounds", panel.transform, typeof(RectTransform)).transform;
        panel.itemPrefab = Host.NewPrefab("career_item", typeof(RectTransform), typeof(Image));

        // StartNewCareer has nothing but the frame and its back button.
        Popup<PopupBase>("StartNewCareer");

        FreeChestPopup chest = Popup<FreeChestPopup>("FreeChest");
        chest.claimButton = Button("claim", chest.transform);
        // The container is nested inside a mask child, and the frame object, which carries an
        // Animator, goes in xuanzhongkuangTransform.
        chest.containerRT = Obj("container", Obj("mask", chest.transform, typeof(RectTransform)).transform, typeof(RectTransform)).GetComponent<RectTransform>();
        chest.xuanzhongkuangTransform = Obj("frame", chest.transform, typeof(RectTransform), typeof(Animator)).transform;
        chest.roulettePrefab = Host.NewPrefab("roulette_item", typeof(RectTransform));
        Ui<Image>("img", chest.roulettePrefab.transform);
        Ui<Text>("tag", chest.roulettePrefab.transform);
        // This is a second prefab named player_item, separate from the chooser's. It holds a
        // profile image under a mask and a tag text that starts inactive.
        chest.playerItemPrefab = Host.NewPrefab("player_item", typeof(RectTransform));
        Ui<Image>("profile", Obj("mask", chest.playerItemPrefab.transform, typeof(RectTransform)).transform);
        Ui<Text>("tag", chest.playerItemPrefab.transform).gameObject.SetActive(false);
    }

    // A popup frame registered under Prefab/UI/Popup/<type>, with its back button.
    static T Popup<T>(string type) where T : PopupBase
    {
        GameObject root = Host.NewPrefab(type, typeof(RectTransform));
        T popup = root.AddComponent<T>();
        // T is constrained to PopupBase so that every popup has goBackButton. Registration comes
        // last, after the button exists.
        popup.goBackButton = Button("back", root.transform);
        Host.Register("Prefab/UI/Popup/" + type, root);
        return popup;
    }
}
