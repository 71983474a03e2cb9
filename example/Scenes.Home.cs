using UnityEngine;
using UnityEngine.UI;

// The home scene: the main menu with its mode buttons, the gun and character choosers and the coin shop with the
// buttons that show them, the corner offer, the coin display (made by the game) and the home character.
public static partial class Scenes
{
    static void HomeScene()
    {
        Camera cam = Camera();
        cam.gameObject.AddComponent<CameraFollow>().playerToCenterDistance = 2f;
        Transform root = UiRoot();

        GameObject managerObject = Obj("HomeSceneUIManager", root, typeof(RectTransform));
        managerObject.SetActive(false);
        HomeSceneUIManager home = managerObject.AddComponent<HomeSceneUIManager>();
        home.mainRootTransform = Obj("main", root, typeof(RectTransform)).transform;
        Transform main = home.mainRootTransform;
        home.logoTransform = Ui<Image>("logo", main).transform;
        home.quickButton = Button("quick", main);
        home.customizeButton = Button("customize", main);
        home.challengeButton = Button("challenge", main);
        home.swingBottleButton = Button("swing_bottle", main);
        home.shootBirdButton = Button("shoot_bird", main);
        home.shootAppleButton = Button("shoot_apple", main);
        home.shootKnifeButton = Button("shoot_knife", main);
        home.careerModeButton = Button("career", main);
        home.throwBottleButto = Button("throw_bottle", main);
        home.setupButton = Button("setup", root);
        home.achievementButton = Button("achievement", root);
        HomeScreen("Prefab/UI/Chooser/ChoseGun", "chose_gun", root);
        HomeScreen("Prefab/UI/Chooser/ChosePlayer", "chose_player", root);
        HomeScreen("Prefab/UI/CoinShop", "coin_shop", root);

        GameObject corner = Obj("left_corner", root, typeof(RectTransform));
        corner.SetActive(false);
        home.leftCornerButton = corner;
        HomeSceneLeftCornerManager cm = corner.AddComponent<HomeSceneLeftCornerManager>();
        cm.boxAnimator = corner.AddComponent<Animator>();
        cm.dailyGiftTransform = Obj("daily_gift", corner.transform, typeof(RectTransform)).transform;
        cm.dailyGiftButton = Button("button", cm.dailyGiftTransform);
        HomeLabel(cm.dailyGiftButton, 53);
        cm.freeChestTransform = Obj("free_chest", corner.transform, typeof(RectTransform)).transform;
        cm.freeChestButton = Button("button", cm.freeChestTransform);
        HomeLabel(cm.freeChestButton, 98);
        cm.freeChestTimeText = Ui<Text>("time", cm.freeChestTransform);
        cm.specialRewardTransform = Obj("special_reward", corner.transform, typeof(RectTransform)).transform;
        cm.specialRewardButton = Button("button", cm.specialRewardTransform);

        GameObject roleObject = Obj("PlayerRoleController", null);
        roleObject.SetActive(false);
        PlayerRoleController role = roleObject.AddComponent<PlayerRoleController>();
        role.runtimeController = new RuntimeAnimatorController { name = "home" };
        role.specialTime = 2f;
        role.showGunTime = 1.5f;
        role.victoryAndFailTime = 2f;

        managerObject.SetActive(true);
        corner.SetActive(true);
        roleObject.SetActive(true);
    }

    // A screen the home scene holds, an inactive instance of its prefab: a home button shows it and its back
    // button hides it (calls set in the buttons' inspectors).
    static void HomeScreen(string prefab, string button, Transform root)
    {
        GameObject screen = Object.Instantiate(Resources.Load<GameObject>(prefab), root);
        screen.SetActive(false);
        Button(button, root).onClick.AddListener(() => screen.SetActive(true));
        Button("back", screen.transform).onClick.AddListener(() => screen.SetActive(false));
    }

    // A button label that takes its text from the text table.
    static void HomeLabel(Button button, int key)
    {
        button.transform.Find("Text").gameObject.AddComponent<LocalizedText>().txtKey = key;
    }
}
