using UnityEngine;
using UnityEngine.UI;

// The fight scene: the camera that zooms onto a dead fighter, the scene's UI manager (it creates the fighters)
// with the fight tip and the opponent's gun and AI settings, and the pause menu its pause button opens.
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

        GameObject menuObject = Obj("pause_menu", root, typeof(RectTransform));
        menuObject.SetActive(false);
        SettingsMenu menu = menuObject.AddComponent<SettingsMenu>();
        menu.musicText = Ui<Text>("music_text", menuObject.transform);
        menu.soundText = Ui<Text>("sound_text", menuObject.transform);
        menu.resumeButton = Button("resume", menuObject.transform);
        menu.soundButton = Button("sound", menuObject.transform);
        menu.musicButton = Button("music", menuObject.transform);
        menu.mainMenuButton = Button("main_menu", menuObject.transform);
        // The scene's pause button shows the menu (a call set in the button's inspector, skipped once the
        // menu's close has destroyed it).
        Button("pause", root).onClick.AddListener(() => { if (menuObject) menuObject.SetActive(true); });

        managerObject.SetActive(true);
    }
}
