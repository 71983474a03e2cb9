/*
 * Reaches the fight scene the way a home-screen mode button does, then checks how the fighters
 * aim, fire, reload and pick their targets. Fight accepts a callback that runs after the scene
 * loads but before its first frame, so tests can change inspector fields or game data that the
 * fight's start-up reads. Tap and Count are the input and observation tools shared with
 * FightHitTests. Bullets are told apart by their names, which carry the side and the gun type.
 * Tests that cover several modes or guns call Restart between iterations.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The fight scene as a home-screen mode button reaches it.
public class FightTests : GameTest
{
    // Home, a mode button, the fight scene before its first frame (inspector fields may be set), started.
    internal static FightSceneUIManager Fight(string mode = "quick", System.Action<FightSceneUIManager> inspector = null)
    {
        GoHome();
        Host.Click(Find<Button>(mode));
        RunUntil(() => Host.ActiveScene == "fight_scene");
        // The callback must run before the frames below, because the start-up code reads these
        // fields during those frames.
        inspector?.Invoke(FightSceneUIManager.Instance);
        Host.Frames(2);
        return FightSceneUIManager.Instance;
    }

    internal static void Tap(Vector3 world, int framesAfter = 30)
    {
        Host.SetMouse(Camera.main.WorldToScreenPoint(world), true);
        // The mouse is held for exactly one frame, which reads as a single tap and not a drag.
        Host.Step();
        Host.SetMouse(Vector3.zero, false);
        Host.Frames(framesAfter);
    }

    // Live objects of that name (bullets are named after side and gun type, casings "Cartridge").
    internal static int Count(string name)
    {
        List<GameObject> found = new List<GameObject>();
        // Each found object is renamed so that the next Find returns a different one, and the loop
        // stops when none of that name remains.
        for (GameObject g; (g = GameObject.Find(name)) != null; found.Add(g)) g.name = "#";
        // The original names are restored so that later lookups and counts still see these
        // objects.
        found.ForEach(g => g.name = name);
        return found.Count;
    }

    static GunManager Gun(PlayerController pc) { return pc.frontArmController.GetComponentInChildren<GunManager>(); }

    static PlayerController Player(string mode = "quick", System.Action<FightSceneUIManager> inspector = null)
    {
        FightSceneUIManager f = Fight(mode, inspector);
        // With the opponent disabled, bullet counts reflect only the player's shots.
        f.opponentController.enabled = false;
        return f.playerController;
    }

    [Fact]
    public void QuickFightCreatesTheChosenFightersFacingEachOtherAndAllowsFire()
    {
        FightSceneUIManager f = Fight();
        PlayerController player = f.playerController, opponent = f.opponentController;
        Assert.Equal(SceneName.fight_scene, SceneLoader.Instance.CurrentSceneType);
        Assert.Equal((Profile.PlayerId, Data.fastGameEnemyId, PlayerRole.Opponent), (player.charactorId, opponent.charactorId, opponent.PlayerType));
        Assert.True(player.Opponent == opponent && opponent.Opponent == player && Data.allowFire && Gun(player) != null);
        Assert.Equal((Direction.Right, Direction.Left, -1f), (player.FaceDirection, opponent.FaceDirection, opponent.bodyRootTransform.localScale.x));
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
            // Challenge mode has no clip, so the opponent's animator is off and it holds a gun;
            // every other mode plays its clip and has no gun.
            Assert.Equal((mode, clip != null, clip, clip == null), (DataCenter.CurentGameMode, animator.enabled, animator.CurrentState, Gun(opponent) != null));
            Assert.Equal((false, 219f), (player.bodyRootTransform.GetComponent<Animator>().enabled, (float)System.Math.Round(player.frontBigarmRootTransform.localEulerAngles.z)));
            Restart();
        }
    }

    [Fact]
    public void MouseDownAimsTheArmAtThePointAndFiresDraggingOnlyAims()
    {
        PlayerController player = Player();
        Vector3 head = player.Opponent.head.transform.position, low = player.Opponent.frontShose.transform.position;
        Host.SetMouse(Camera.main.WorldToScreenPoint(head), true);
        Host.Frames(20);
        Bullet bullet = GameObject.Find("Player_OTHER_Bullet").GetComponent<Bullet>();
        Vector3 p = bullet.transform.position, v = bullet.Velocity;
        // The bullet's straight-line path, extended to the head's x, passes within 0.6 of the
        // head's height.
        Assert.InRange(p.y + v.y / v.x * (head.x - p.x), head.y - 0.6f, head.y + 0.6f);
        Assert.InRange(player.backBigarmRootTransform.localEulerAngles.z, 140f, 150f);
        Host.SetMouse(Camera.main.WorldToScreenPoint(low), true);
        Host.Frames(60);
        GunManager gun = Gun(player);
        // Sliding the held mouse to the feet fires no second bullet, and the barrel turns to
        // within 3° of the new point.
        Assert.Equal(1, Count("Player_OTHER_Bullet"));
        Assert.True(Vector3.Angle(gun.gunPointTransform.position - gun.gunTrailTransform.position, low - gun.gunTrailTransform.position) < 3f);
        Tap(player.transform.position + new Vector3(-4f, 1f, 0f), 0);
        // Tapping behind the player turns it to face left and mirrors the body with a −1 scale.
        Assert.Equal((Direction.Left, -1f), (player.FaceDirection, player.bodyRootTransform.localScale.x));
    }

    [Fact]
    public void GunsShootByTheirType()
    {
        foreach (var (gun, bullets, casings, muzzle) in new[] { (4, "Opponent_SHOTGUN_Bullet", 0, "ShotgunFire"), (6, "Opponent_GATLIN_Bullet", 1, "MachineGunAutoFire") })
        {
            FightSceneUIManager f = Fight(inspector: s => s.opponentGunId = gun);
            RunUntil(() => Count(bullets) > 0);
            // Gun 4 fires 7 bullets and drops no casing; gun 6 fires one bullet and ejects one
            // casing; each also shows its own muzzle effect.
            Assert.Equal((gun == 4 ? 7 : 1, casings), (Count(bullets), Count("Cartridge")));
            Assert.NotNull(Gun(f.opponentController).transform.Find(muzzle));
            Restart();
        }
    }

    [Fact]
    public void OpponentWaitsItsDrawTimeThenFiresAtThePlayerWhileFireIsAllowed()
    {
        PlayerController player = Fight().playerController;
        Host.Run(0.4f);
        // Nothing is fired in the first 0.4 s, and one bullet appears within the following second.
        Assert.Equal(0, Count("Opponent_OTHER_Bullet"));
        RunUntil(() => Count("Opponent_OTHER_Bullet") == 1, 1f);
        Bullet bullet = GameObject.Find("Opponent_OTHER_Bullet").GetComponent<Bullet>();
        Vector3 p = bullet.transform.position, v = bullet.Velocity;
        Assert.True(v.x < -50f);
        // The shot travels left faster than 50 units per second, and its line at the player's x
        // falls between −0.6 and just above the head.
        Assert.InRange(p.y + v.y / v.x * (player.transform.position.x - p.x), -0.6f, player.head.transform.position.y + 0.6f);
        Data.allowFire = false;
        // Three seconds with fire disallowed is long enough for earlier bullets to disappear and
        // shows that no new ones are fired.
        Host.Run(3f);
        Assert.Equal(0, Count("Opponent_OTHER_Bullet"));
    }

    // ---- rules ----

    [Fact]
    public void ATargetInsideTheArmsReachIsRefusedAndReleasesTheArm()
    {
        ArmController arm = Player().frontArmController;
        Quaternion before = arm.transform.rotation;
        // A point 0.05 units from the arm's pivot is inside its reach, so the arm neither turns
        // nor fires and stays free to fire again.
        Tap(arm.transform.position + new Vector3(0.05f, 0f, 0f));
        Assert.Equal((before, 0, true), (arm.transform.rotation, Count("Player_OTHER_Bullet"), arm.AllowFire));
    }

    [Fact]
    public void ShotsWithinTheFireRateAreRefusedAndAnEmptyGunReloadsUntilGunReady()
    {
        PlayerController player = Player();
        GunManager gun = Gun(player);
        Vector3 target = player.Opponent.trunk.transform.position;
        Tap(target);
        // A second tap two frames later falls within the fire rate and is dropped, while the arm
        // stays ready.
        Tap(target, 2);
        Assert.Equal((1, true), (Count("Player_OTHER_Bullet"), player.frontArmController.AllowFire));
        Host.Run(0.5f);
        // Eleven more spaced shots make twelve in all, which empties the default gun and starts
        // the reload clip.
        for (int shot = 2; shot <= 12; shot++) Tap(target, 40);
        Assert.Equal((GunManager.GunStatus.RELOADING, "reload"), (gun.CurrentGunStatus, gun.GetComponent<Animator>().CurrentState));
        Host.Run(2.1f);
        Tap(target, 40);
        // Even 2.1 s later the gun still refuses to fire, so only the GunReady animation event
        // ends the reload.
        Assert.Equal(0, Count("Player_OTHER_Bullet"));
        gun.SendMessage("GunReady");
        Tap(target);
        Assert.Equal((GunManager.GunStatus.READY, 1), (gun.CurrentGunStatus, Count("Player_OTHER_Bullet")));

        // 30 rounds at 4 a shot: the seventh shot leaves 2, too few for another, and starts the reload.
        Restart();
        // The game data is changed in the pre-start callback so the gun reads the new capacity and
        // shot size when it is set up.
        player = Player(inspector: f => { Data.CurrentGameData.gunInfoArray[0].capacity = 30; Data.CurrentGameData.gunInfoArray[0].bulletPerShoot = 4; });
        (gun, target) = (Gun(player), player.Opponent.trunk.transform.position);
        for (int shot = 1; shot <= 7; shot++) Tap(target, 40);
        Assert.Equal(GunManager.GunStatus.RELOADING, gun.CurrentGunStatus);
    }

    [Fact]
    public void TheOpponentAimsAtTheHeadOrTheBodyByItsAccuracy()
    {
        foreach (int accuracy in new[] { 100, 0 })
        {
            PlayerController player = Player(inspector: f => f.opponentAiSettings.accuracy = accuracy), opponent = player.Opponent;
            Vector3 head = player.head.transform.position - new Vector3(0f, 0.5f, 0f), arm = player.armPositionTransform.position;
            // The call is repeated twenty times so that every position it returns is checked
            // against the bounds.
            for (int i = 0; i < 20; i++)
            {
                Vector3 aim = opponent.GetShootPosition();
                // At full accuracy the aim is always half a unit below the player's head.
                if (accuracy == 100) Assert.Equal(head, aim);
                else Assert.True(aim.x == arm.x && aim.y <= arm.y + 0.3f && aim.y >= player.frontShose.transform.position.y - 3f);
            }
            Restart();
        }
    }
}
