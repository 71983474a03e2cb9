using UnityEngine;
using UnityEngine.UI;

// The fight scene: the camera that zooms onto a dead fighter, the scene's UI manager (it creates the fighters)
// with the fight tip and the opponent's gun and AI settings.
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

        managerObject.SetActive(true);
    }
}
