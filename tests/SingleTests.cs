/*
 * Plays single-player stages in the Single scene. LoadStage sets the chosen level, loads the scene
 * and waits one frame before callers read the tanks. User and Enemies split the manager's
 * aliveTankDic by controller type, and Active<T> counts components of a type. Tests change tank
 * stats, HP and positions directly to reach an outcome quickly. They then check HUD labels, result
 * screens and CommonData counters.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>The single-player stage's jobs, through the Single scene as the start builds it.</summary>
public class SingleTests : GameTest
{
    static SingleGameManager Sgm { get { return SingleGameManager.Instance; } }
    /// <summary>
    /// FirstOrDefault gives null when no user tank is in aliveTankDic.
    /// </summary>
    static TankControllerUser User() { return Sgm.aliveTankDic.Values.OfType<TankControllerUser>().FirstOrDefault(); }
    static TankControllerAI[] Enemies() { return Sgm.aliveTankDic.Values.OfType<TankControllerAI>().ToArray(); }
    /// <summary>
    /// FindObjectsOfType skips inactive objects, so only active ones are counted.
    /// </summary>
    static int Active<T>() where T : Component { return Object.FindObjectsOfType<T>().Length; }

    static void LoadStage(int level)
    {
        CommonData.curSelectedSingleLevel = level;
        Load(SceneName.Single);
        Frames(1);
    }

    /// <summary>Puts the enemy in front of the user's cannon, at that distance.</summary>
    static TankControllerAI InFront(float distance)
    {
        // Always moves the first enemy; tests that need another read Enemies()[1].
        var enemy = Enemies()[0];
        var user = User();
        enemy.transform.position = user.transform.position + user.transform.forward * distance;
        enemy.transform.rotation = user.transform.rotation;
        return enemy;
    }

    [Fact]
    public void StageStartsWithTheSelectedUpgradedTankAgainstComputerTanks()
    {
        CommonFunction.OpenUserTank(NameOfTank.Tiger);
        CommonData.curSelectedUserTank = NameOfTank.Tiger;
        CommonFunction.SetTankUpgrade(NameOfTank.Tiger, TypeOfUpgrade.Power, 2);
        LoadStage(3);
        var user = User();
        // Power level 2 on the Tiger is expected to give an ATT of 50. Enemies are painted Red and
        // the user Blue.
        Assert.Equal((NameOfTank.Tiger, 50f, Team.BLUE), (user.tank.nameOfTank, user.tank.ATT, user.tank.team));
        Assert.Equal(CommonFunction.GetSingleEnermyCntByLevel(3), Enemies().Length);
        Assert.All(Enemies(), e => Assert.Equal("Red", e.GetComponent<TankPainter>().bodyRenderer.material.name));
        Assert.Equal("Blue", user.GetComponent<TankPainter>().turretRenderer.material.name);
        // At start the HUD reads "00:00", with 2 on the red count and 1 on the blue.
        Assert.Equal(("00:00", "2", "1"), (TextOf("Timer"), TextOf("RedCount"), TextOf("BlueCount")));
    }

    [Fact]
    public void JoystickDrivesAndTouchpadAims()
    {
        LoadStage(1);
        var user = User();
        var start = user.transform.position;
        Find<TouchControlsKit.TCKJoystick>("MoveJoystick").Hold(0.5f, 1, 1);
        Seconds(0.5f);
        // After half a second of joystick hold the engine pitch is 3 and the track texture
        // scrolls. After a further second the tank has moved over 1 along z and turned toward +x.
        Assert.Equal(3, user.engineAudio.pitch);
        Assert.NotEqual(0, user.leftTrack.GetComponent<MeshRenderer>().material.mainTextureOffset.y);
        Seconds(1);
        Assert.True(user.transform.position.z > start.z + 1);
        Assert.True(user.transform.forward.x > 0.1f);

        Find<TouchControlsKit.TCKTouchpad>("TurretTouchpad").Hold(5, -50, 0.5f);
        Seconds(1);
        Assert.True(user.turretAudio.isPlaying == false);
        // A dot product of -0.5 with up means the cannon points 30 degrees below horizontal. The
        // turret has also turned away from the hull, and its sound is silent by then.
        Assert.InRange(Vector3.Dot(user.cannonTr.forward, Vector3.up), -0.51f, -0.49f);
        Assert.True(Vector3.Dot(user.turretTr.forward, user.transform.forward) < 0.99f);
    }

    [Fact]
    public void ShellHitsAndBurstsAfterTheCooldownAndJumpHasItsOwn()
    {
        LoadStage(1);
        var enemy = InFront(15);
        Click("PressedFireButton");
        // The second press lands inside the cooldown, so only one bullet exists.
        Click("PressedFireButton");
        Assert.Equal(1, Active<TankBullet>());
        Seconds(0.5f);
        // One hit takes exactly ATT off the enemy's HP. With HP set to 1 and 3.5 seconds waited,
        // the next shot kills and counts one kill.
        Assert.Equal(enemy.tank.maxHP - User().tank.ATT, enemy.tank.curHP);
        enemy.tank.curHP = 1;
        Seconds(3.5f);
        Click("PressedFireButton");
        Seconds(0.5f);
        Assert.Equal(TankStatus.isDead, enemy.tank.tankStatus);
        Assert.Equal(1, User().tank.killCount);

        float y = User().transform.position.y;
        Click("PressedJumpButton");
        Frames(3);
        Assert.True(User().transform.position.y > y + 0.5f);
        // The jump cooldown reads 0 to one decimal place right after the jump, whatever the fire
        // cooldown.
        Assert.Equal(0, User().tank.curJumpCoolTime, 1);
    }

    [Fact]
    public void SkillsFireOnceEnoughKillsAreBanked()
    {
        CommonFunction.OpenUserTank(NameOfTank.StugIII);
        CommonData.curSelectedUserTank = NameOfTank.StugIII;
        LoadStage(3);
        var near = InFront(8);
        var far = Enemies()[1];
        // The far enemy sits 6 units to the right of the near one, which is 8 ahead of the user.
        far.transform.position = near.transform.position + Vector3.right * 6;
        // The skill button is missing or inactive until kills are banked; 5 banked kills plus one
        // frame bring it up.
        Assert.False(Find<Transform>("PressKillButton") != null && Find<Transform>("PressKillButton").gameObject.activeInHierarchy);
        User().tank.curBurstEnermyCountForSkill = 5;
        Frames(1);
        Click("PressKillButton");
        Assert.Equal(1, Active<TankBigBomb>());
        Seconds(0.5f);
        // The near tank loses more HP than the far one, and the far one is still hurt.
        Assert.True(near.tank.curHP < far.tank.curHP && far.tank.curHP < far.tank.maxHP);
        Assert.Equal(1, User().uniqueSkillCount);

        User().tank.curBurstEnermyCountForSkill = 5;
        Frames(1);
        Click("PressGuadedMissileButton");
        // One press launches six missiles. The one picked here points within 60 degrees of the
        // near enemy half a second later, which is a dot product above 0.5.
        Assert.Equal(6, Active<TankGuideMissile>());
        Seconds(0.5f);
        var missile = Object.FindObjectOfType<TankGuideMissile>();
        Assert.True(Vector3.Dot(missile.transform.forward, (near.transform.position - missile.transform.position).normalized) > 0.5f);
    }

    [Fact]
    public void AutoFireShootsWhenAnEnemyIsAheadAndZoomNarrowsTheView()
    {
        LoadStage(1);
        InFront(40);
        Seconds(1);
        // With an enemy 40 ahead, nothing fires while auto fire is off. Turning it on swaps the
        // button sprite and fires within a frame.
        Assert.Equal(0, Active<TankBullet>());
        Click("ToggleAutoFireButton");
        Assert.Equal("AutoFireOn", Find<Image>("ToggleAutoFireButton").sprite.name);
        Frames(1);
        Assert.Equal(1, Active<TankBullet>());

        var slider = Find<Slider>("MagSlider");
        slider.value = 1;
        // Full zoom gives a field of view of 1, and no zoom gives 60.
        Assert.Equal(1, Object.FindObjectOfType<Camera>().fieldOfView, 3);
        slider.value = 0;
        Assert.Equal(60, Object.FindObjectOfType<Camera>().fieldOfView);
    }

    [Fact]
    public void ComputerTanksDriveTowardTheUserAndFire()
    {
        LoadStage(1);
        var enemy = Enemies()[0];
        float distance = Vector3.Distance(enemy.transform.position, User().transform.position);
        Seconds(12);
        // Within 12 seconds the first enemy closes in by more than 10 units, and the user has
        // taken damage.
        Assert.True(Vector3.Distance(enemy.transform.position, User().transform.position) < distance - 10);
        Assert.True(User().tank.curHP < User().tank.maxHP);
    }

    [Fact]
    public void WinShowsTheResultOnceAndOpensTheNextStageAndATank()
    {
        // Stage 2 is the highest opened, so winning it opens stage 3.
        CommonData.openedSingleLevel = 2;
        LoadStage(2);
        User().tank.ATT = 1000;
        InFront(10);
        Click("PressedFireButton");
        Seconds(0.5f);
        // The win pays 2 metal 1 and 10 metal 2, raising the counts to 4 and 20. The counts
        // therefore start at 2 and 10.
        Assert.Equal(("OBJECTIVE COMPLETE", "1", "2", "10"), (TextOf("Title"), TextOf("Result/Kill"), TextOf("Metal1"), TextOf("Metal2")));
        Assert.Equal(3, CommonData.openedSingleLevel);
        // Clearing stage 2 opens the Tiger, matching the garage's "Clear Mission 2 to open".
        Assert.True(CommonFunction.IsOwnedUserTank(NameOfTank.Tiger));
        Assert.Equal((1, 1, 4, 20, 0), (CommonData.singleGameClear, CommonData.playSingleGameCnt, CommonData.metal1Count, CommonData.metal2Count, CommonData.singleGameDeathCount));
        Click("PressNext");
        Frames(5);
        // PressNext selects the next stage and reloads the Single scene.
        Assert.Equal(3, CommonData.curSelectedSingleLevel);
        Assert.Equal("Single", SceneManager.activeScene);
    }

    [Fact]
    public void LossShowsTheResultWithoutMetalsAndTheLastStageSendsNewTanks()
    {
        LoadStage(CommonData.maxSingleLevel);
        User().tank.ATT = 1000;
        InFront(10);
        Click("PressedFireButton");
        Seconds(0.5f);
        // On the last stage, killing the first tank leaves one enemy alive and no result screen.
        Assert.Single(Enemies());
        Assert.Equal(TankStatus.isAlive, Enemies()[0].tank.tankStatus);
        Assert.False(Find<Transform>("Result") != null);

        var enemy = Enemies()[0];
        // The remaining enemy gets 1000 ATT and a full cooldown and is placed 10 ahead facing the
        // user, so it wins within a second.
        enemy.tank.ATT = 1000;
        enemy.tank.curCoolTime = enemy.tank.maxCoolTime;
        enemy.transform.position = User().transform.position + User().transform.forward * 10;
        enemy.transform.rotation = Quaternion.LookRotation(-User().transform.forward);
        Seconds(1);
        Assert.Equal("MISSION FAILED", TextOf("Title"));
        // A loss shows no Material block and leaves the metals at 2 and 10, while counting one
        // failure and one death.
        Assert.Null(Find<Transform>("Material"));
        Assert.Equal((1, 2, 10, 1), (CommonData.singleGameFailed, CommonData.metal1Count, CommonData.metal2Count, CommonData.singleGameDeathCount));
        Click("PressMainMenu");
        Frames(5);
        Assert.Equal("Intro", SceneManager.activeScene);
    }

    [Fact]
    public void MenuPausesAndLeavesForTheIntro()
    {
        LoadStage(1);
        Click("PressedMenu");
        Click("PressResume");
        // Resume closes the pause menu, so PressResume is no longer found; Leave then returns to
        // the Intro scene.
        Assert.Null(Find<Transform>("PressResume"));
        Click("PressedMenu");
        Click("PressLeave");
        Frames(5);
        Assert.Equal("Intro", SceneManager.activeScene);
    }
}
