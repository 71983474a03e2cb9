/*
 * Builds each gun and player chooser twice: once as an in-game screen (ChoseGun, ChosePlayer) and
 * once as a panel (GunSelectionPanel, PlayerSelectionPanel). All four share one gun item prefab
 * and one player item prefab. Chooser makes the root, its carousel helper and the buttons every
 * chooser has, and the loop then adds the stat bars and texts each screen type needs. Every field
 * is filled by name through ChooserSet, so each string here must match a public field of the
 * screen or helper type.
 */
using UnityEngine;
using UnityEngine.UI;

// The gun and character choosers, registered under Prefab/UI/Chooser/<name> as their prefabs hold them: a
// carousel (a 600-wide ScrollRect with its content and two arrows, three items to a view), the unlock buttons
// (coin, ads, in-app, each with its price text) at the bottom, the choose button and the reward notice.
public static partial class Scenes
{
    static partial void RegisterChooserPrefabs()
    {
        // Both item prefabs are made once, before the loop, so both gun choosers hold the same
        // gunItem and both player choosers the same playerItem.
        GameObject gunItem = Host.NewPrefab("gun_item", typeof(RectTransform), typeof(Image));
        PlayerItemManager playerItem = Host.NewPrefab("player_item", typeof(RectTransform)).AddComponent<PlayerItemManager>();
        Ui<Image>("lock", playerItem.transform);
        foreach (bool panel in new[] { false, true })
        {
            MonoBehaviour gunChooser = Chooser(panel ? "GunSelectionPanel" : "ChoseGun", panel ? typeof(GunSelectionPanel) : typeof(ChoseGunUIManager), typeof(GunScrollRectHelper), gunItem);
            // Each bar name becomes a field name by adding a suffix. For example, fireRate fills
            // fireRateProgressBar with an Image named fireRate.
            foreach (string bar in new[] { "damage", "recoil", "weight", "capability", "fireRate" })
                ChooserSet(gunChooser, bar + "ProgressBar", Ui<Image>(bar, gunChooser.transform));
            ChooserSet(gunChooser, "gunNameText", Ui<Text>("name", gunChooser.transform));
            MonoBehaviour playerChooser = Chooser(panel ? "PlayerSelectionPanel" : "ChosePlayer", panel ? typeof(PlayerSelectionPanel) : typeof(ChosePlayerUIManager), typeof(PlayerScrollRectHelper), playerItem);
            ChooserSet(playerChooser, "playerNameText", Ui<Text>("name", playerChooser.transform));
            ChooserSet(playerChooser, "playerDescriptionText", Ui<Text>("description", playerChooser.transform));
        }
    }

    // A chooser screen: its carousel and the buttons every chooser has, under the inspector names they share.
    static MonoBehaviour Chooser(string name, System.Type type, System.Type helperType, Object item)
    {
        GameObject root = Host.NewPrefab(name, typeof(RectTransform));
        // The cast requires type to be a MonoBehaviour subclass, or it throws
        // InvalidCastException. The screen exists first so the helper and buttons can be wired
        // into it below.
        MonoBehaviour screen = (MonoBehaviour)root.AddComponent(type);
        GameObject scroll = Obj("scroll", root.transform, typeof(RectTransform), typeof(ScrollRect), helperType);
        scroll.GetComponent<RectTransform>().sizeDelta = new Vector2(600f, 300f);
        // The content child becomes both the ScrollRect's content and, below, the helper's
        // scrollPanelRt, so both refer to the same RectTransform.
        RectTransform content = scroll.GetComponent<ScrollRect>().content = Obj("content", scroll.transform, typeof(RectTransform)).GetComponent<RectTransform>();
        Component helper = scroll.GetComponent(helperType);
        ChooserSet(helper, "scrollPanelRt", content);
        ChooserSet(helper, "leftArrowRt", Ui<Button>("left", scroll.transform).GetComponent<RectTransform>());
        ChooserSet(helper, "rightArrowRt", Ui<Button>("right", scroll.transform).GetComponent<RectTransform>());
        // The item field's name follows the helper type: GunScrollRectHelper takes gunItemPrefab,
        // and any other helper takes playerItemPrefab.
        ChooserSet(helper, helperType == typeof(GunScrollRectHelper) ? "gunItemPrefab" : "playerItemPrefab", item);
        ChooserSet(helper, "itemCountInContainer", 3);
        ChooserSet(helper, "scrollingTime", 0.3f);
        ChooserSet(helper, "itemScaleScope", 0.5f);
        ChooserSet(helper, "baseScale", 1f);
        // The helper goes in as a plain Component, and SetValue throws if the screen's
        // scrollRectHelper field cannot hold its type.
        ChooserSet(screen, "scrollRectHelper", helper);
        ChooserSet(screen, "buttonCoin", ChooserButton<ButtonCoin>("coin", root.transform));
        ChooserSet(screen, "buttonAds", ChooserButton<ButtonAdsProgress>("ads", root.transform));
        ChooserSet(screen, "buttonIab", ChooserButton<ButtonIab>("iab", root.transform));
        ChooserSet(screen, "buttonChose", ChooserButton<Button>("chose", root.transform));
        ChooserSet(screen, "noticeReward", Ui<Text>("notice_reward", root.transform).gameObject);
        Host.Register("Prefab/UI/Chooser/" + name, root);
        return screen;
    }

    static T ChooserButton<T>(string name, Transform parent) where T : Component
    {
        Button b = Button(name, parent);
        b.transform.localPosition = new Vector3(0f, -250f, 0f);
        // For T = Button the Button found is returned itself. For the coin, ads and iab types a
        // new component is added beside the Button, so each of these objects is still a Button
        // whatever T is.
        return b.GetComponent<T>() ?? b.gameObject.AddComponent<T>();
    }

    /// <summary>
    /// GetField without binding flags finds public fields only. A name with no such field gives
    /// null, so SetValue throws NullReferenceException, and a value the field's type cannot take
    /// throws ArgumentException.
    /// </summary>
    static void ChooserSet(object target, string field, object value) { target.GetType().GetField(field).SetValue(target, value); }
}
