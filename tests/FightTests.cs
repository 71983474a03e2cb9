using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Fight, part 1: the fight scene as a home-screen mode button reaches it.
public class FightTests : GameTest
{
    // Home, a mode button, the fight scene before its first frame (inspector fields may be set), started.
    internal static FightSceneUIManager Fight(string mode = "quick", System.Action<FightSceneUIManager> inspector = null)
    {
        GoHome();
        Host.Click(Find<Button>(mode));
        RunUntil(() => Host.ActiveScene == "fight_scene");
        inspector?.Invoke(FightSceneUIManager.Instance);
        Host.Frames(2);
        return FightSceneUIManager.Instance;
    }

    internal static void Tap(Vector3 world, int framesAfter = 30)
    {
        Host.SetMouse(Camera.main.WorldToScreenPoint(world), true);
        Host.Step();
        Host.SetMouse(Camera.main.WorldToScreenPoint(world), false);
        Host.Frames(framesAfter);
    }

    // Live objects of that name (bullets are named after side and gun type, casings "Cartridge").
    internal static int Count(string name)
    {
        List<GameObject> found = new List<GameObject>();
        for (GameObject g; (g = GameObject.Find(name)) != null; found.Add(g)) g.name = "#";
        found.ForEach(g => g.name = name);
        return found.Count;
    }

    static GunManager Gun(PlayerController pc) { return pc.frontArmController.GetComponentInChildren<GunManager>(); }

    [Fact]
    public void QuickFightCreatesTheChosenFightersFacingEachOtherAndAllowsFire()
    {
        FightSceneUIManager f = Fight();
        PlayerController player = f.playerController, opponent = f.opponentController;
        Assert.Equal(SceneName.fight_scene, SceneLoader.Instance.CurrentSceneType);
        Assert.Equal((Profile.PlayerId, Data.fastGameEnemyId), (player.charactorId, opponent.charactorId));
        Assert.Equal((PlayerRole.Player, PlayerRole.Opponent), (player.PlayerType, opponent.PlayerType));
        Assert.True(player.Opponent == opponent && opponent.Opponent == player && Data.allowFire);
        Assert.Equal((Direction.Right, Direction.Left), (player.FaceDirection, opponent.FaceDirection));
        Assert.Equal(-1f, opponent.bodyRootTransform.localScale.x);
        Assert.Equal(LayerMask.NameToLayer("body_enemy"), opponent.head.gameObject.layer);
        Assert.NotNull(Gun(player));
    }

    [Fact]
    public void EachModeStartsItsPoseArmAndClip()
    {
        foreach (var (button, mode, clip) in new[] { ("challenge", GameMode.ChallengeMode, null), ("swing_bottle", GameMode.SwingBottleMode, "bottle_shot"),
            ("customize", GameMode.ShotThrowBottleMode, "start"), ("shoot_bird", GameMode.ShotBirdMode, "start"),
            ("shoot_apple", GameMode.ShotAppleMode, "start"), ("shoot_knife", GameMode.ShotKnifeMode, "start") })
        {
            PlayerController player = Fight(button).playerController, opponent = player.Opponent;
            Animator animator = opponent.bodyRootTransform.GetComponent<Animator>();
            Assert.Equal(mode, DataCenter.CurentGameMode);
            Assert.Equal((clip != null, clip), (animator.enabled, animator.CurrentState));
            Assert.Equal(clip == null, Gun(opponent) != null);
            Assert.False(player.bodyRootTransform.GetComponent<Animator>().enabled);
            Assert.Equal(219f, player.frontBigarmRootTransform.localEulerAngles.z, 2);
            Restart();
        }
    }

    [Fact]
    public void MouseDownAimsTheArmAtThePointAndFiresDraggingOnlyAims()
    {
        FightSceneUIManager f = Fight();
        f.opponentController.enabled = false;
        PlayerController player = f.playerController;
        Vector3 head = f.opponentController.head.transform.position;
        Host.SetMouse(Camera.main.WorldToScreenPoint(head), true);
        Host.Frames(20);
        Bullet bullet = GameObject.Find("Player_OTHER_Bullet").GetComponent<Bullet>();
        Vector3 p = bullet.transform.position, v = bullet.Velocity;
        Assert.InRange(p.y + v.y / v.x * (head.x - p.x), head.y - 0.6f, head.y + 0.6f);
        Assert.InRange(player.backBigarmRootTransform.localEulerAngles.z, 140f, 150f);

        Vector3 low = f.opponentController.frontShose.transform.position;
        Host.SetMouse(Camera.main.WorldToScreenPoint(low), true);
        Host.Frames(60);
        Assert.Equal(1, Count("Player_OTHER_Bullet"));
        GunManager gun = Gun(player);
        Assert.True(Vector3.Angle(gun.gunPointTransform.position - gun.gunTrailTransform.position, low - gun.gunTrailTransform.position) < 3f);

        Host.SetMouse(Camera.main.WorldToScreenPoint(player.transform.position + new Vector3(-4f, 1f, 0f)), true);
        Host.Step();
        Assert.Equal((Direction.Left, -1f), (player.FaceDirection, player.bodyRootTransform.localScale.x));
    }

    [Fact]
    public void GunsShootByTheirType()
    {
        FightSceneUIManager f = Fight(inspector: s => s.opponentGunId = 4);
        RunUntil(() => Count("Opponent_SHOTGUN_Bullet") > 0);
        Assert.Equal((7, 0), (Count("Opponent_SHOTGUN_Bullet"), Count("Cartridge")));
        Assert.NotNull(Gun(f.opponentController).transform.Find("ShotgunFire"));
        Restart();
        f = Fight(inspector: s => s.opponentGunId = 6);
        RunUntil(() => Count("Opponent_GATLIN_Bullet") > 0);
        Assert.Equal((1, 1), (Count("Opponent_GATLIN_Bullet"), Count("Cartridge")));
        Assert.NotNull(Gun(f.opponentController).transform.Find("MachineGunAutoFire"));
    }

    [Fact]
    public void OpponentWaitsItsDrawTimeThenFiresAtThePlayerWhileFireIsAllowed()
    {
        PlayerController player = Fight().playerController;
        Host.Run(0.4f);
        Assert.Equal(0, Count("Opponent_OTHER_Bullet"));
        RunUntil(() => Count("Opponent_OTHER_Bullet") == 1, 1f);
        Bullet bullet = GameObject.Find("Opponent_OTHER_Bullet").GetComponent<Bullet>();
        Vector3 p = bullet.transform.position, v = bullet.Velocity;
        Assert.True(v.x < -50f);
        Assert.InRange(p.y + v.y / v.x * (player.transform.position.x - p.x), -0.6f, player.head.transform.position.y + 0.6f);
        Data.allowFire = false;
        Host.Run(3f);
        Assert.Equal(0, Count("Opponent_OTHER_Bullet"));
    }

    // ---- rules ----

    [Fact]
    public void ATargetInsideTheArmsReachIsRefusedAndReleasesTheArm()
    {
        FightSceneUIManager f = Fight();
        f.opponentController.enabled = false;
        ArmController arm = f.playerController.frontArmController;
        Quaternion before = arm.transform.rotation;
        Tap(arm.transform.position + new Vector3(0.05f, 0f, 0f));
        Assert.Equal((before, 0, true), (arm.transform.rotation, Count("Player_OTHER_Bullet"), arm.AllowFire));
        Tap(f.opponentController.trunk.transform.position);
        Assert.Equal(1, Count("Player_OTHER_Bullet"));
    }

    [Fact]
    public void ShotsWithinTheFireRateAreRefusedAndAnEmptyGunReloadsUntilGunReady()
    {
        FightSceneUIManager f = Fight();
        f.opponentController.enabled = false;
        GunManager gun = Gun(f.playerController);
        Vector3 target = f.opponentController.trunk.transform.position;
        Tap(target);
        Tap(target, 2);
        Assert.Equal((1, true), (Count("Player_OTHER_Bullet"), f.playerController.frontArmController.AllowFire));
        Host.Run(0.5f);
        for (int shot = 2; shot <= 12; shot++) Tap(target, 40);
        Assert.Equal(GunManager.GunStatus.RELOADING, gun.CurrentGunStatus);
        Assert.Equal("reload", gun.GetComponent<Animator>().CurrentState);
        Host.Run(2.1f);
        Tap(target, 40);
        Assert.Equal(0, Count("Player_OTHER_Bullet"));
        gun.SendMessage("GunReady");
        Tap(target);
        Assert.Equal((GunManager.GunStatus.READY, 1), (gun.CurrentGunStatus, Count("Player_OTHER_Bullet")));
    }

    [Fact]
    public void TheOpponentAimsAtTheHeadOrTheBodyByItsAccuracy()
    {
        PlayerController opponent = Fight(inspector: f => f.opponentAiSettings.accuracy = 100).opponentController;
        Vector3 head = opponent.Opponent.head.transform.position;
        for (int i = 0; i < 20; i++) Assert.Equal(head - new Vector3(0f, 0.5f, 0f), opponent.GetShootPosition());
        Restart();
        opponent = Fight(inspector: f => f.opponentAiSettings.accuracy = 0).opponentController;
        PlayerController player = opponent.Opponent;
        Vector3 arm = player.armPositionTransform.position;
        float feet = (player.frontShose.transform.position.y + player.backShose.transform.position.y) / 2f;
        for (int i = 0; i < 20; i++)
        {
            Vector3 aim = opponent.GetShootPosition();
            Assert.Equal(arm.x, aim.x);
            Assert.InRange(aim.y, feet - 3f, arm.y + 0.3f);
        }
    }
}
