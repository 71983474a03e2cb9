/*
 * Builds the round-end, continue, watch-ads, coin-counter and victory dialogs. Each is a root
 * carrying its dialog component, with buttons and texts assigned straight to public fields. Dialog
 * picks the registration folder by checking the name against PopupType. AdsButton and CoinButton
 * give every dialog the same watch_ads and pay_coin buttons.
 */
using UnityEngine;
using UnityEngine.UI;

// The round-end and offer dialogs. Those the game opens as popups (a PopupType of that name: the round's victory
// and fail dialogs, the home screen's victory) are registered under Prefab/UI/Popup/<name>; those nothing opens,
// under Prefab/UI/Dialog/<name>, for the host to reach them.
public static partial class Scenes
{
    // The pay-to-continue price the dialogs' coin buttons hold.
    public const int ContinueCoinCost = 100;

    static partial void RegisterDialogPrefabs()
    {
        CurrentRoundVictoryPopup victory = Dialog<CurrentRoundVictoryPopup>("CurrentRoundVictoryPopup");
        victory.coinText = Ui<Text>("coin", victory.transform);
        victory.nextButton = Button("next", victory.transform);
        victory.quitButton = Button("quit", victory.transform);

        CurrentRoundFailPopup fail = Dialog<CurrentRoundFailPopup>("CurrentRoundFailPopup");
        fail.quitButton = Button("quit", fail.transform);
        fail.adsButton = AdsButton(fail.transform);
        // The fail popup and ContinuePanel get identical quit, ads and pay-coin buttons, so both
        // charge ContinueCoinCost.
        fail.payCoinButton = CoinButton(fail.transform);

        ContinuePanel cont = Dialog<ContinuePanel>("ContinuePanel");
        cont.quitButton = Button("quit", cont.transform);
        cont.adsButton = AdsButton(cont.transform);
        cont.payCoinButton = CoinButton(cont.transform);

        WatchAdsDialog ads = Dialog<WatchAdsDialog>("WatchAdsDialog");
        ads.quitButton = Button("quit", ads.transform);
        ads.watchAdsButton = AdsButton(ads.transform);

        CoinCounterPanel counter = Dialog<CoinCounterPanel>("CoinCounterPanel");
        counter.coinText = Ui<Text>("coin", counter.transform);
        counter.nextButton = Button("next", counter.transform);
        counter.quitButton = Button("quit", counter.transform);

        RoundEndPanel end = Dialog<RoundEndPanel>("RoundEndPanel");
        end.coinCoutText = Ui<Text>("coin", end.transform);
        end.nextRoundButton = Button("next", end.transform);
        end.quitButton = Button("quit", end.transform);

        CareerVictoryPopup career = Dialog<CareerVictoryPopup>("CareerVictoryPopup");
        career.coinCoutText = Ui<Text>("coin", career.transform);
        career.nextRoundButton = Button("next", career.transform);
        career.quitButton = Button("quit", career.transform);

        GameVictoryPopup game = Dialog<GameVictoryPopup>("GameVictoryPopup");
        // Only the two game-victory popups get a box child with an Animator, and both variants are
        // built the same way.
        game.boxAnimator = Obj("box", game.transform, typeof(RectTransform), typeof(Animator)).GetComponent<Animator>();
        game.coinCountText = Ui<Text>("coin", game.transform);
        game.closeButton = Button("close", game.transform);
        game.watchAdsButton = AdsButton(game.transform);

        GameVictoryPopup2 game2 = Dialog<GameVictoryPopup2>("GameVictoryPopup2");
        game2.boxAnimator = Obj("box", game2.transform, typeof(RectTransform), typeof(Animator)).GetComponent<Animator>();
        game2.coinCountText = Ui<Text>("coin", game2.transform);
        game2.closeButton = Button("close", game2.transform);
        game2.watchAdsButton = AdsButton(game2.transform);
    }

    static T Dialog<T>(string name) where T : Component
    {
        GameObject root = Host.NewPrefab(name, typeof(RectTransform));
        // IsDefined compares the string with PopupType's member names exactly, case included. A
        // dialog whose name differs from every member by even one letter lands under
        // Prefab/UI/Dialog. The root is registered before T is added and before the caller adds
        // its children.
        Host.Register((System.Enum.IsDefined(typeof(PopupType), name) ? "Prefab/UI/Popup/" : "Prefab/UI/Dialog/") + name, root);
        return root.AddComponent<T>();
    }

    static ButtonWatchAds AdsButton(Transform parent)
    {
        // ButtonWatchAds is added beside the Button on the watch_ads object, not in its place.
        return Button("watch_ads", parent).gameObject.AddComponent<ButtonWatchAds>();
    }

    static ButtonCoin CoinButton(Transform parent)
    {
        ButtonCoin coin = Button("pay_coin", parent).gameObject.AddComponent<ButtonCoin>();
        // Every pay_coin button made here starts at ContinueCoinCost (100), so changing the
        // constant changes them all.
        coin.coinNeedCount = ContinueCoinCost;
        return coin;
    }
}
