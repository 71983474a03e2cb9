/*
 * Builds the objects of each scene whenever the engine loads it, and registers every prefab the
 * game loads by path. Boot attaches Build to the scene-loaded event, registers the prefabs, then
 * loads the start scene. Build chooses a scene builder by name. The start scene first creates the
 * kept object with the data, loader, plugin, audio, effect and store components, then the start
 * UI. Obj, Ui and Button make every object, including the gun and fighter rigs; those rigs use a
 * scale scheme that lets each body part's own frame be in world units.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

// Plays the host's part for the game: builds what each scene and prefab of the game would hold (the scenes and
// prefabs themselves are engine files that are not rebuilt here), with the game's own components and the child
// names and inspector fields its code looks up. Art is left blank.
public static partial class Scenes
{
    /// <summary>
    /// These counts fix the registered ids: guns gun0 to gun6 and players player0 to player5, each
    /// one prefab per id.
    /// </summary>
    public const int GunCount = 7;
    public const int PlayerCount = 6;

    // Fresh program start: the scene builders answer scene loads, the prefabs are registered and the start
    // scene is loaded (it appears at the end of the next frame).
    public static void Boot()
    {
        Host.Reset();
        // The handler runs on every load, so a scene that is loaded again is rebuilt from scratch
        // rather than reused.
        SceneManager.sceneLoaded += (scene, mode) => Build(scene.name);
        // Registration happens before the first load so that builders which instantiate prefabs,
        // such as HomeScreen loading Prefab/UI/CoinShop, find them already registered.
        RegisterPrefabs();
        SceneManager.LoadScene("start_scene");
        Host.Step();
    }

    static void Build(string scene)
    {
        // A scene name not listed here loads with nothing built in it.
        switch (scene)
        {
            case "start_scene": StartScene(); break;
            case "loading_scene": Obj("loader", null, typeof(LoadingSceneLoader)); break;
            case "home_scene": HomeScene(); break;
            case "fight_scene": FightScene(); break;
        }
    }

    static void RegisterPrefabs()
    {
        // Id i maps straight to its path, e.g. gun 3 is registered as Prefab/Gun/gun3.
        for (int i = 0; i < GunCount; i++) Host.Register("Prefab/Gun/gun" + i, GunPrefab(i));
        for (int i = 0; i < PlayerCount; i++) Host.Register("Prefab/Player/player" + i, PlayerPrefab(i));
        // The home scene builds no coin display of its own; the game instantiates this one, and
        // its Text child is named coin, the name Program finds.
        GameObject coin = Host.NewPrefab("coin_display", typeof(RectTransform));
        CoinDisplay display = coin.AddComponent<CoinDisplay>();
        display.coinText = Ui<Text>("coin", coin.transform);
        display.coinImageTransform = Obj("icon", coin.transform, typeof(RectTransform), typeof(Image)).transform;
        Host.Register("Prefab/UI/Common/coin_display", coin);
        RegisterPopupPrefabs();
        RegisterHomePrefabs();
        RegisterRewardPrefabs();
        RegisterChooserPrefabs();
        RegisterFightPrefabs();
        RegisterDialogPrefabs();
        RegisterStorePrefabs();
        RegisterSettingsPrefabs();
    }

    // Each area's prefabs are built in its own Scenes.<Area>.cs.
    static partial void RegisterPopupPrefabs();
    static partial void RegisterHomePrefabs();
    static partial void RegisterRewardPrefabs();
    static partial void RegisterChooserPrefabs();
    static partial void RegisterFightPrefabs();
    static partial void RegisterDialogPrefabs();
    static partial void RegisterStorePrefabs();
    static partial void RegisterSettingsPrefabs();

    /// <summary>
    /// Declared partial so that Build can call it while its body lives in Scenes.Fight.cs.
    /// </summary>
    static partial void FightScene();

    // The object the start scene keeps for the whole run (DataCenter marks it DontDestroyOnLoad).
    static void KeptObject()
    {
        // The object stays inactive while components are added and their fields set; Unity delays
        // Awake on an inactive hierarchy, so every component, including AdsManager on a child,
        // wakes only at SetActive(true) with its fields already filled.
        GameObject kept = new GameObject("GameManager");
        kept.SetActive(false);
        kept.AddComponent<DataCenter>();
        kept.AddComponent<SceneLoader>();
        PluginManager plugin = kept.AddComponent<PluginManager>();
        plugin.iabKey = "iab-public-key";
        plugin.leaderBoardKey = "leaderboard";
        plugin.email = "support@example.com";
        kept.AddComponent<AudioManager2>();
        kept.AddComponent<EffectManager>();
        // StoreObjects reads the PluginManager with GetComponent, so it must come after that
        // component is added.
        StoreObjects(kept);
        kept.SetActive(true);
    }

    static void StartScene()
    {
        // The kept object comes first, so its data and loader components exist before the start UI
        // is built.
        KeptObject();
        Camera();
        Transform root = UiRoot();
        StartSceneUI ui = Obj("StartSceneUI", root, typeof(RectTransform)).AddComponent<StartSceneUI>();
        ui.txt = Ui<Text>("tap_text", ui.transform);
        // The tap text starts hidden; its turning active is what Program waits for (up to 5
        // seconds) before reading the start screen.
        ui.txt.gameObject.SetActive(false);
        ui.load = Ui<Image>("loading", ui.transform);
        ui.finger = Ui<Image>("finger", ui.transform);
        ui.finger.gameObject.SetActive(false);
        // Made with Ui rather than Button, so this button has no Text child.
        ui.playButton = Ui<Button>("play", ui.transform);
    }

    static Camera Camera()
    {
        // At z = -10 the camera sits in front of objects placed at z = 0.
        Camera cam = Obj("Main Camera", null, typeof(Camera)).GetComponent<Camera>();
        cam.transform.position = new Vector3(0f, 0f, -10f);
        return cam;
    }

    static Transform UiRoot() { return Obj("UIRoot", null, typeof(RectTransform)).transform; }

    // ---- building blocks ----

    public static GameObject Obj(string name, Transform parent, params Type[] components)
    {
        // A RectTransform must be given when the object is created, so it is pulled out of the
        // list; every other type is added afterwards in list order. With no RectTransform listed,
        // the object keeps a plain Transform.
        GameObject go = new GameObject(name, Array.Exists(components, t => t == typeof(RectTransform)) ? new[] { typeof(RectTransform) } : new Type[0]);
        // Passing false keeps local values, so a new child sits at its parent's origin instead of
        // keeping a world position.
        if (parent != null) go.transform.SetParent(parent, false);
        foreach (Type t in components)
        {
            if (t != typeof(RectTransform)) go.AddComponent(t);
        }
        return go;
    }

    public static T Ui<T>(string name, Transform parent) where T : Component
    {
        return Obj(name, parent, typeof(RectTransform), typeof(T)).GetComponent<T>();
    }

    public static Button Button(string name, Transform parent)
    {
        // The child is named Text because HomeLabel finds the label by that name.
        Button b = Ui<Button>(name, parent);
        Ui<Text>("Text", b.transform);
        return b;
    }

    static SpriteRenderer Sprite(string name, Transform parent, Vector3 localPosition)
    {
        SpriteRenderer r = Obj(name, parent, typeof(SpriteRenderer)).GetComponent<SpriteRenderer>();
        r.transform.localPosition = localPosition;
        // A sprite with a name only; no art is loaded.
        r.sprite = new Sprite { name = name };
        return r;
    }

    /// <summary>
    /// A bare pivot: its angle turns it about z in degrees.
    /// </summary>
    static Transform Node(string name, Transform parent, Vector3 localPosition, float angle = 0f)
    {
        Transform t = Obj(name, parent).transform;
        t.localPosition = localPosition;
        t.localRotation = Quaternion.Euler(0f, 0f, angle);
        return t;
    }

    // ---- prefabs ----

    // A gun: the muzzle ("point") and the rear ("trail") lie on the barrel line 0.2 above the grip.
    static GameObject GunPrefab(int id)
    {
        GameObject gun = Host.NewPrefab("gun" + id);
        gun.AddComponent<Animator>();
        GunManager gm = gun.AddComponent<GunManager>();
        gm.handleTransform = Node("handle", gun.transform, new Vector3(0f, -0.1f, 0f));
        // From trail at x = -0.3 to point at x = 0.6, the barrel spans 0.9 units along x.
        gm.gunTrailTransform = Node("trail", gun.transform, new Vector3(-0.3f, 0.1f, 0f));
        gm.gunPointTransform = Node("point", gun.transform, new Vector3(0.6f, 0.1f, 0f));
        gm.cartridgeTransform = Node("cartridge", gun.transform, new Vector3(0f, 0.15f, 0f));
        gm.clipGameObject = Sprite("clip", gun.transform, new Vector3(0f, -0.2f, 0f)).gameObject;
        gm.cartridgeSprite = new Sprite { name = "cartridge" };
        Sprite("body", gun.transform, Vector3.zero);
        return gun;
    }

    static BodyComponent Part(string name, Transform parent, BodyPartType type, Vector3 localPosition)
    {
        GameObject go = Obj(name, parent, typeof(SpriteRenderer), typeof(PolygonCollider2D));
        go.transform.localPosition = localPosition;
        go.transform.localScale = Vector3.one * 100f;
        go.GetComponent<SpriteRenderer>().sprite = new Sprite { name = name };
        BodyComponent bc = go.AddComponent<BodyComponent>();
        bc.bodyType = type;
        return bc;
    }

    // A fighter as the character prefabs hold it: the body under "player" (with its animator and animation
    // events), the aiming front arm beside it (the arm keeps its own mirroring), wound overlays and their
    // configuration. The character stands with its feet near y = 0. The rig is in hundredths of a unit (root scale
    // 0.01: the home scene lifts "player" by 202, the stand-up puts trunkRoot at the origin) and each body part is
    // scaled 100 (the ragdoll flip sets -100), so a part's own frame (its overlays, joint anchors, stuck knives) is
    // in world units; a pivot under a part scales back by 0.01.
    static GameObject PlayerPrefab(int id)
    {
        GameObject root = Host.NewPrefab("player" + id);
        root.transform.localScale = Vector3.one * 0.01f;
        PlayerController pc = root.AddComponent<PlayerController>();
        pc.charactorId = id;
        // Rigs cycle through the enum by id; wound types alternate, even ids getting (WoundType)0
        // and odd ids (WoundType)1.
        pc.skeleton = (SkeletonRig)(id % Enum.GetValues(typeof(SkeletonRig)).Length);
        WoundConfigObject wc = pc.woundConfig = new WoundConfigObject { woundType = (WoundType)(id % 2), HeadShootBullet = 1, TrunkShootBullet = 2, ThighShootBullet = 1, ShankShootBullet = 1 };

        GameObject body = Obj("player", root.transform, typeof(Animator), typeof(PlayerAnimatorRoot));
        pc.bodyRootTransform = body.transform;
        pc.trunkRootTransform = Node("trunkRoot", body.transform, Vector3.zero);
        // With root scale 0.01, 110 here puts the trunk 1.1 world units above trunkRoot; likewise
        // the shoulder at 145 is 1.45 and the head root at 170 is 1.7.
        BodyComponent trunk = Part("trunk", pc.trunkRootTransform, BodyPartType.trunk, new Vector3(0f, 110f, 0f));
        wc.trunkSpriteRender0 = Sprite("trunk_wound0", trunk.transform, new Vector3(0.1f, 0.2f, 0f));
        wc.trunkSpriteRender1 = Sprite("trunk_wound1", trunk.transform, new Vector3(-0.1f, 0.2f, 0f));
        wc.trunkSpriteRender2 = Sprite("trunk_wound2", trunk.transform, new Vector3(-0.1f, -0.2f, 0f));
        wc.trunkSpriteRender3 = Sprite("trunk_wound3", trunk.transform, new Vector3(0.1f, -0.2f, 0f));
        wc.trunkSpriteRender4 = Sprite("trunk_wound4", trunk.transform, Vector3.zero);
        pc.armPositionTransform = Node("shoulder", pc.trunkRootTransform, new Vector3(0f, 145f, 0f));

        pc.headRootTransform = wc.headRootTransform = Node("headRoot", pc.trunkRootTransform, new Vector3(0f, 170f, 0f));
        BodyComponent head = Part("head", pc.headRootTransform, BodyPartType.head, new Vector3(0f, 25f, 0f));
        wc.headBaseSpriteRender = Sprite("headBase", head.transform, Vector3.zero);
        wc.skullBaseSpriteRender = Sprite("skullBase", head.transform, Vector3.zero);
        wc.eyeballSpriteRender = Sprite("eyeball", head.transform, new Vector3(0.08f, 0.05f, 0f));
        wc.headSpriteRender0 = Sprite("head_wound0", head.transform, new Vector3(0.1f, 0.1f, 0f));
        wc.headSpriteRender1 = Sprite("head_wound1", head.transform, new Vector3(-0.1f, 0.1f, 0f));
        wc.headSpriteRender2 = Sprite("head_wound2", head.transform, new Vector3(-0.1f, -0.1f, 0f));
        wc.headSpriteRender3 = Sprite("head_wound3", head.transform, new Vector3(0.1f, -0.1f, 0f));
        // The hat sits under the head, whose world scale is already 1 (0.01 × 100), so its scale
        // is reset to 1 and 0.25 puts it 0.25 world units above the head's center.
        Part("hat", head.transform, BodyPartType.hat, new Vector3(0f, 0.25f, 0f)).transform.localScale = Vector3.one;
        pc.headWoundBaseSprite = new[] { new Sprite { name = "head_wound_base0" }, new Sprite { name = "head_wound_base1" }, new Sprite { name = "head_wound_base2" }, new Sprite { name = "head_wound_base3" } };

        pc.backBigarmRootTransform = Node("backBigarmRoot", pc.trunkRootTransform, new Vector3(0f, 145f, 0f), 176f);
        BodyComponent backBigarm = Part("backBigarm", pc.backBigarmRootTransform, BodyPartType.back_bigarm, Vector3.zero);
        // The back bigarm's frame is in world units, so 0.3 lies 0.3 units along the arm; the 0.01
        // on the next line turns the forearm's 100 back into world scale.
        pc.backForearmRootTransform = Node("backForearmRoot", backBigarm.transform, new Vector3(0.3f, 0f, 0f), 75f);
        pc.backForearmRootTransform.localScale = Vector3.one * 0.01f;
        Part("backForearm", pc.backForearmRootTransform, BodyPartType.back_forearm, Vector3.zero);

        foreach (bool front in new[] { true, false })
        {
            string side = front ? "front" : "back";
            // Hips at x = ±8 and y = 70 lie 0.08 and 0.7 world units from trunkRoot; the two legs
            // differ only in side offset and joint angles.
            Transform thighRoot = Node(side + "ThighRoot", pc.trunkRootTransform, new Vector3(front ? 8f : -8f, 70f, 0f), front ? 212.5f : 163.93f);
            BodyComponent thigh = Part(side + "Thigh", thighRoot, front ? BodyPartType.front_thigh : BodyPartType.back_thigh, Vector3.zero);
            // Shank and shoe pivots lie 0.35 units along their parent part's frame.
            Transform shankRoot = Node(side + "ShankRoot", thigh.transform, new Vector3(0.35f, 0f, 0f), front ? 327.84f : 327.46f);
            BodyComponent shank = Part(side + "Shank", shankRoot, front ? BodyPartType.front_shank : BodyPartType.back_shank, Vector3.zero);
            Transform shoseRoot = Node(side + "ShoseRoot", shank.transform, new Vector3(0.35f, 0f, 0f), front ? 74.23f : 98.99f);
            Part(side + "Shose", shoseRoot, front ? BodyPartType.front_shose : BodyPartType.back_shose, Vector3.zero);
            // Like the back forearm root, these pivots sit under a scaled part and scale back by
            // 0.01.
            shankRoot.localScale = shoseRoot.localScale = Vector3.one * 0.01f;
            SpriteRenderer thighWound = Sprite(side + "ThighWound", thigh.transform, Vector3.zero);
            SpriteRenderer shankWound = Sprite(side + "ShankWound", shank.transform, Vector3.zero);
            if (front)
            {
                pc.frontThighRootTransform = thighRoot;
                pc.frontShankRootTransform = shankRoot;
                pc.frontShoseRootTransform = shoseRoot;
                wc.frontThighWoundSpriteRender = thighWound;
                wc.frontShankWoundSpriteRender = shankWound;
            }
            else
            {
                pc.backThighRootTransform = thighRoot;
                pc.backShankRootTransform = shankRoot;
                pc.backShoseRootTransform = shoseRoot;
                wc.backThighWoundSpriteRender = thighWound;
                wc.backShankWoundSpriteRender = shankWound;
            }
        }

        // The front arm: its pivot is the shoulder; the gun root sits at the hand, 0.6 along the arm, scaled back to
        // world units for the gun.
        GameObject arm = Obj("frontArm", root.transform);
        // The arm's pivot matches the shoulder height, 145, set on the trunk.
        arm.transform.localPosition = new Vector3(0f, 145f, 0f);
        ArmController ac = arm.AddComponent<ArmController>();
        ac.bigarmTransform = Part("frontBigarm", arm.transform, BodyPartType.front_bigarm, Vector3.zero).transform;
        // 30 in rig units is 0.3 world units; the gun root adds another 30, giving the hand at
        // 0.6.
        Transform forearmRoot = Node("frontForearmRoot", arm.transform, new Vector3(30f, 0f, 0f));
        ac.forearmTransform = Part("frontForearm", forearmRoot, BodyPartType.front_forearm, Vector3.zero).transform;
        ac.gunRootTransform = Node("gunRoot", forearmRoot, new Vector3(30f, 0f, 0f));
        // 0.01 from the root times 100 here gives the gun a world scale of 1, so the gun's offsets
        // are world units.
        ac.gunRootTransform.localScale = Vector3.one * 100f;
        pc.frontArmController = ac;
        // Both the root field and the under-trunk field of each front arm joint point to the same
        // transform.
        pc.frontBigarmRootTransform = pc.frontBigarmUnderTrunk = arm.transform;
        pc.frontForearmRootTransform = pc.frontForearmUnderTrunk = forearmRoot;
        // The head gets an empty array rather than null; the trunk gets one entry holding one
        // sprite.
        pc.headExtraSplaterArray = new ExtraSplaterObject[0];
        pc.trunkExtraSplaterArray = new[] { new ExtraSplaterObject { splaterSprites = new[] { new Sprite { name = "trunk_splater" } } } };
        return root;
    }
}
