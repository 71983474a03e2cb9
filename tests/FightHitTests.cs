/*
 * Drives fight hits the way the physics engine would deliver them. The player fires a real bullet
 * at a body part's screen position, and the test then sends OnCollisionEnter2D to that part
 * itself. Start disables the opponent's controller so that only the player's bullets exist.
 * Animation events such as HeadShotOver or StandUp are sent by hand to the body root, which lets
 * each test pace the clips. The assertions then check blood, score, wounds, ragdoll state and
 * camera, often with expected values computed from the numbers in the test.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Hits delivered as the physics engine would, on fighters the fight start created.
public class FightHitTests : GameTest
{
    PlayerController player, opponent;

    void Start(string mode = "quick")
    {
        FightSceneUIManager f = FightTests.Fight(mode);
        (player, opponent) = (f.playerController, f.opponentController);
        // With the opponent's controller disabled, every bullet found by name is the player's own
        // and nothing hits the player back.
        opponent.enabled = false;
    }

    // The player fires a real bullet; the host reports its contact with the given part.
    internal static GameObject Shoot(BodyComponent part)
    {
        // Time is let pass before pressing so the gun is able to fire when the mouse goes down.
        Host.Run(0.55f);
        Host.SetMouse(Camera.main.WorldToScreenPoint(part.transform.position), true);
        // The bullet is found by name, so the wait times out after one second rather than hanging
        // if no shot is fired.
        RunUntil(() => GameObject.Find("Player_OTHER_Bullet") != null, 1f);
        // Releasing the mouse keeps the next Shoot from counting as a drag of the same press.
        Host.SetMouse(Vector3.zero, false);
        return Hit(part, GameObject.Find("Player_OTHER_Bullet"));
    }

    internal static GameObject Hit(BodyComponent part, GameObject projectile)
    {
        // The collision is delivered by message instead of by physics contact, so the hit lands on
        // exactly this part whatever the bullet's path.
        part.SendMessage("OnCollisionEnter2D", new Collision2D(projectile));
        // The step lets the hit's Destroy and spawned effects take effect before the caller
        // asserts.
        Host.Step();
        return projectile;
    }

    static void Event(PlayerController pc, string name) { pc.bodyRootTransform.SendMessage(name); }

    /// <summary>
    /// CurrentState is the name of the clip the body animator is playing, and most assertions
    /// compare against it.
    /// </summary>
    static string State(PlayerController pc) { return pc.bodyRootTransform.GetComponent<Animator>().CurrentState; }

    [Fact]
    public void AHeadShotTakesBloodAddsItsValueAndShowsTheTipForItsTime()
    {
        Start();
        int headShots = Data.CurrentGameData.achievementArray[(int)AchievementType.HeadShot].count;
        // A GameObject converts to false once destroyed, so this asserts that the bullet was
        // consumed by the head hit.
        Assert.False(Shoot(opponent.head));
        // Blood is 100 − 1.3 × 20 × 0.8 = 100 − 20.8 = 79.2; the score gains 50 and the head-shot
        // achievement count rises by one.
        Assert.Equal((100f - 1.3f * 20f * 0.8f, 50, headShots + 1), (opponent.BloodCount, Profile.totalValue, Data.CurrentGameData.achievementArray[(int)AchievementType.HeadShot].count));
        Assert.NotNull(GameObject.Find("BloodSplaterHigh"));
        FightTipView tip = FightSceneUIManager.Instance.fightTipsManager;
        Assert.Equal((true, "Head shot!", "+50", "tip_head"), (tip.gameObject.activeSelf, tip.textTip.text, tip.coinText.text, tip.icon.sprite.name));
        // The tip is still up at 1.4 s and gone by 1.6 s, which brackets how long it stays on
        // screen.
        Host.Run(1.4f);
        Assert.True(tip.gameObject.activeSelf);
        Host.Run(0.2f);
        Assert.False(tip.gameObject.activeSelf);
    }

    [Fact]
    public void DamageIsTheRegionsShareOfTheProjectileLessStamina()
    {
        Start();
        Shoot(opponent.hat);
        Shoot(opponent.frontBigarm);
        // Hat and arm hits leave blood at the full 100, so those parts take no blood.
        Assert.Equal(100f, opponent.BloodCount);
        Shoot(opponent.trunk);
        Shoot(opponent.backShank);
        // Trunk and shank together take 1.3 × 15 × 0.8 = 15.6, leaving 84.4, and add 20 + 10 = 30
        // to the score.
        Assert.Equal((100f - 1.3f * (10f + 5f) * 0.8f, 20 + 10), (opponent.BloodCount, Profile.totalValue));
    }

    [Fact]
    public void AHeadHitKnocksBackFlipsIntoTheRagdollLosesTheHatAndStandsUpAfterThreeSeconds()
    {
        Start();
        BodyComponent hat = opponent.hat;
        Vector3 trunkAt = opponent.trunk.transform.position;
        Shoot(opponent.head);
        // The head shot plays "headshot" and detaches the hat, which loses its parent and its
        // reference and falls as a dynamic body.
        Assert.Equal(("headshot", null, null, RigidbodyType2D.Dynamic), (State(opponent), opponent.hat, hat.transform.parent, hat.PhysicsBody.bodyType));
        Host.Run(0.5f);
        // Half a second after the hit, the knockback has carried the opponent to x ≈ 7.01, checked
        // to two decimals.
        Assert.Equal(7.01f, opponent.transform.position.x, 2);
        Event(opponent, "HeadShotOver");
        // After HeadShotOver the root scale is 1 and the trunk is dynamic, so the physics ragdoll
        // now carries the body.
        Assert.Equal((1f, -100f, RigidbodyType2D.Dynamic), (opponent.bodyRootTransform.localScale.x, opponent.trunk.transform.localScale.x, opponent.trunk.PhysicsBody.bodyType));
        Assert.Equal(40f, opponent.headJoint.limits.min);
        // Every part stays within 2 units of the trunk, so the ragdoll joints hold the body
        // together.
        foreach (Transform t in opponent.bodyRootTransform.GetComponentsInChildren<Transform>()) Assert.InRange(Vector3.Distance(t.position, opponent.trunk.transform.position), 0f, 2f);
        // Still lying 2.9 s after the event but standing by 3.2 s, which brackets the delay of
        // roughly three seconds.
        Host.Run(2.9f);
        Assert.Equal("headshot", State(opponent));
        Host.Run(0.3f);
        Assert.Equal(("standup_faceup", -1f, 5f, RigidbodyType2D.Static), (State(opponent), opponent.bodyRootTransform.localScale.x, opponent.transform.position.x, opponent.trunk.PhysicsBody.bodyType));
        Event(opponent, "StandUp");
        // StandUp puts the trunk back within a thousandth of a unit of where it was before the
        // hit.
        Assert.InRange(Vector3.Distance(opponent.trunk.transform.position, trunkAt), 0f, 0.001f);
    }

    [Fact]
    public void TwoThighHitsFromBehindKneelBackAndTheFallEndsFaceDown()
    {
        PlayerController player = FightTests.Fight().playerController;
        // Tapping behind the player turns it to face left, so the opponent's bullets then strike
        // from behind.
        FightTests.Tap(player.transform.position + new Vector3(-4f, 1f, 0f), 0);
        for (int hit = 1; hit <= 2; hit++)
        {
            RunUntil(() => GameObject.Find("Opponent_OTHER_Bullet") != null, 2f);
            Hit(player.frontThigh, GameObject.Find("Opponent_OTHER_Bullet"));
            // Only the first hit needs its clip ended by hand, so the second hit arrives with the
            // player back in a state that can take it.
            if (hit == 1) Event(player, "ThighShot");
        }
        Assert.Equal("kneelshot_back", State(player));
        Event(player, "KneelShotBack");
        // KneelShotBack rotates the trunk root to 180° on z, which is the face-down fall.
        Assert.Equal(180f, player.trunkRootTransform.localEulerAngles.z, 1);
    }

    [Fact]
    public void HitsWhileLyingWoundTheHeadWithoutANewClipAndTheDeadNeverStandUp()
    {
        Start();
        WoundConfigObject w = opponent.woundConfig;
        Shoot(opponent.head);
        Event(opponent, "HeadShotOver");
        // The first hit while lying leaves the base head sprite, and the next one switches it to a
        // wound sprite.
        Shoot(opponent.head);
        Assert.Equal("headBase", w.headBaseSpriteRender.sprite.name);
        Shoot(opponent.head);
        Assert.StartsWith("head_wound_base", w.headBaseSpriteRender.sprite.name);
        Shoot(opponent.head);
        Assert.Null(GameObject.Find("human_brain"));
        Shoot(opponent.head);
        // The fifth head hit hides the head and spawns the brain, which the fourth hit had not yet
        // done.
        Assert.False(w.headRootTransform.gameObject.activeSelf);
        Assert.NotNull(GameObject.Find("human_brain"));
        Host.Run(1f);
        // A second later the state is still "headshot", so a dead fighter never moves on to a
        // stand-up clip.
        Assert.Equal("headshot", State(opponent));
    }

    [Fact]
    public void TrunkWoundsStepAfterTheirBulletCountsAndTheKillingHitBurstsItAndZooms()
    {
        Start();
        WoundConfigObject w = opponent.woundConfig;
        Shoot(opponent.trunk);
        // The splatter is parented to the trunk so that it moves with the body.
        Assert.Same(opponent.trunk.transform, GameObject.Find("trunk_splater").transform.parent);
        for (int hit = 2; hit <= 6; hit++) Shoot(opponent.trunk);
        Assert.True(w.trunkSpriteRender0.gameObject.activeSelf);
        Shoot(opponent.trunk);
        // The seventh trunk hit hides wound layer 0 and shows the human_trunk_4 sprite in layer 4.
        Assert.Equal((false, "human_trunk_4"), (w.trunkSpriteRender0.gameObject.activeSelf, w.trunkSpriteRender4.sprite.name));
        Shoot(opponent.trunk);
        Shoot(opponent.trunk);
        // Nine trunk hits at 1.3 × 10 × 0.8 = 10.4 each leave 100 − 93.6 = 6.4, still alive, so no
        // heart has spawned yet.
        Assert.Equal((6.4f, null), ((float)System.Math.Round(opponent.BloodCount, 3), GameObject.Find("human_heart")));
        Shoot(opponent.trunk);
        Assert.NotNull(GameObject.Find("human_heart"));
        // The killing hit frees the trunk's constraints and widens the head joint to ±40°.
        Assert.Equal((-40f, 40f, RigidbodyConstraints2D.None), (opponent.headJoint.limits.min, opponent.headJoint.limits.max, opponent.trunk.PhysicsBody.constraints));
        Host.Run(1f);
        // One second after the kill, the camera is centred on the opponent at an orthographic size
        // of 3.
        Assert.Equal((opponent.transform.position.x, 3f), (Camera.main.transform.position.x, Camera.main.orthographicSize));
    }

    [Fact]
    public void InTheBottleModesOpponentHitsAreAssistsAndThrownObjectsBreakOrStick()
    {
        Start("customize");
        Shoot(opponent.trunk);
        Event(opponent, "TrunkShotDown");
        // In this mode, hitting the opponent counts toward the bottle assistant and does not add
        // score, and TrunkShotDown leaves the trunk static.
        Assert.Equal((1, 0, RigidbodyType2D.Static), (FightSceneUIManager.Instance.bottleAssistantShotCount, Profile.totalValue, opponent.trunk.PhysicsBody.bodyType));

        GameObject bottle = Scenes.Obj("bottle", opponent.transform, typeof(Rigidbody2D));
        Scenes.Obj("Trail", bottle.transform).SetActive(false);
        Bottle b = bottle.AddComponent<Bottle>();
        (b.projectileType, b.damage) = (ProjectileType.Bottle, 5f);
        Host.Step();
        // After one frame, the thrown bottle is kinematic and has switched its trail on.
        Assert.True(b.isKinematic && bottle.transform.Find("Trail").gameObject.activeSelf);
        bottle.SendMessage("FallOnGround");
        // FallOnGround unparents the bottle and hands it to physics as a dynamic body.
        Assert.Equal((null, RigidbodyType2D.Dynamic), (bottle.transform.parent, b.RigidBody.bodyType));
        Assert.False(Hit(player.trunk, bottle));
        // The bottle breaks on the hit, taking the player from 100 to 85 and spawning the
        // broken-bottle particles.
        Assert.Equal((85f, true), (player.BloodCount, GameObject.Find("partical_bottle_broken") != null));

        GameObject knife = Scenes.Obj("knife", null, typeof(SpriteRenderer), typeof(PolygonCollider2D), typeof(Rigidbody2D));
        StuckProjectile k = knife.AddComponent<StuckProjectile>();
        (k.projectileType, k.trailObject) = (ProjectileType.Knife, Scenes.Obj("trail", knife.transform));
        Host.Step();
        Hit(player.head, knife);
        // The knife sticks instead: it is parented to the head, its body and collider are removed,
        // its trail is hidden, and the player drops a further 20 to 65.
        Assert.Equal((player.head.transform, null, null, false, 65f), (knife.transform.parent, knife.GetComponent<Rigidbody2D>(), knife.GetComponent<PolygonCollider2D>(), k.trailObject.activeSelf, player.BloodCount));
    }

    static SettingsMenu Pause()
    {
        Host.Click(Find<Button>("pause"));
        Host.Step();
        // Pausing stops time and also blocks player touches, which the resume step must undo.
        Assert.Equal((0f, true), (Time.timeScale, Data.playerTouchDisable));
        return Find<SettingsMenu>("pause_menu(Clone)");
    }

    [Fact]
    public void ThePauseMenuPausesTogglesSoundAndMusicResumesAndPausesAgainOrGoesHomeWhereTheCharacterWaitsForItsShootEvent()
    {
        Start();
        SettingsMenu menu = Pause();
        AudioManager audio = AudioManager.Instance;
        Host.Click(menu.soundButton);
        Host.Click(menu.musicButton);
        // Each click flips only its own flag and label, starting from sound on and music off.
        Assert.Equal((false, true, "Sound: off", "Music: on"), (audio.SoundOn, audio.MusicOn, menu.soundText.text, menu.musicText.text));
        Host.Click(menu.soundButton);
        Host.Click(menu.musicButton);
        Assert.Equal((true, false, "Sound: on", "Music: off"), (audio.SoundOn, audio.MusicOn, menu.soundText.text, menu.musicText.text));
        Host.Click(menu.resumeButton);
        Host.Step();
        // A destroyed menu converts to false, so resuming removes the menu and restores time and
        // touch.
        Assert.Equal((false, 1f, false), ((bool)menu, Time.timeScale, Data.playerTouchDisable));
        Host.Click(Pause().mainMenuButton);
        // Going to the main menu restores timeScale at once, before the scene load.
        Assert.Equal(1f, Time.timeScale);
        RunUntil(() => Host.ActiveScene == "home_scene");
        Host.Run(3f);
        // After three seconds at home no bullet exists, so the home character only fires on its
        // shoot event.
        Assert.Null(GameObject.Find("Player_OTHER_Bullet"));
        PlayerRoleController.Instance.playerTransform.Find("player").gameObject.SendMessage("HomeSceneShootStart");
        Host.Step();
        Assert.NotNull(GameObject.Find("Player_OTHER_Bullet"));
    }
}
