using UnityEngine;
using UnityEngine.UI;

// The fight scene: the camera that zooms onto a dead fighter, the scene's UI manager (it creates the fighters)
// with the fight tip and the opponent's gun and AI settings, and the pause button that opens the pause menu prefab.
public static partial class Scenes
{
    static partial void FightScene()
    {
        Camera().gameObject.AddComponent<CameraMove>();
        Transform root = UiRoot();

        GameObject managerObject = Obj("FightSceneUIManager", root, typeof(RectTransform));
        managerObject.SetActive(false);
        FightSceneUIManager fight = managerObject.AddComponent<FightSceneUIManager>();
        fight.opponentGunId = 0;
        fight.opponentAiSettings = new AiSettings { accuracy = 70, stamina = 0.2f, drawGunTime = 0.5f };

        GameObject tipObject = Obj("fight_tip", root, typeof(RectTransform));
        tipObject.SetActive(false);
        FightTipView tip = tipObject.AddComponent<FightTipView>();
        tip.icon = Ui<Image>("icon", tipObject.transform);
        tip.textTip = Ui<Text>("text", tipObject.transform);
        tip.coinText = Ui<Text>("coin", tipObject.transform);
        fight.fightTipsManager = tip;

        // The scene's pause button opens a fresh menu each time (a call set in the button's inspector): the
        // menu's close destroys it.
        Button("pause", root).onClick.AddListener(() => Object.Instantiate(Resources.Load<GameObject>("Prefab/UI/SettingsMenu"), root));

        managerObject.SetActive(true);
    }

    static partial void RegisterFightPrefabs()
    {
        GameObject menuObject = Host.NewPrefab("pause_menu", typeof(RectTransform));
        SettingsMenu menu = menuObject.AddComponent<SettingsMenu>();
        menu.musicText = Ui<Text>("music_text", menuObject.transform);
        menu.soundText = Ui<Text>("sound_text", menuObject.transform);
        menu.resumeButton = Button("resume", menuObject.transform);
        menu.soundButton = Button("sound", menuObject.transform);
        menu.musicButton = Button("music", menuObject.transform);
        menu.mainMenuButton = Button("main_menu", menuObject.transform);
        Host.Register("Prefab/UI/SettingsMenu", menuObject);
    }
}
