/*
 * Checks boundary cases in combat, turret input, multiplayer skills, the user list, achievement
 * observers and pooled missiles, each on a freshly loaded scene or on objects built in the test.
 * Enemy and User take the first AI tank and the first user tank from the single-play manager's
 * alive-tank dictionary, so a Single scene must be loaded before they are called.
 */
using System.Linq;
using TouchControlsKit;
using UnityEngine;
using Xunit;

/// <summary>The faults that the first commit's comments told of; each fails on the first commit's line.</summary>
public class FaultTests : GameTest
{
    static TankController Enemy() { return SingleGameManager.Instance.aliveTankDic.Values.OfType<TankControllerAI>().First(); }
    static TankControllerUser User() { return SingleGameManager.Instance.aliveTankDic.Values.OfType<TankControllerUser>().First(); }

    [Fact]
    public void HitBurstsOnlyOnTheHitThatTakesHpToZero()
    {
        Load(SceneName.Single);
        var enemy = Enemy();
        // A hit of the full max HP returns true and kills the tank; a further hit on the dead tank
        // returns false and leaves the death count at 1.
        Assert.True(enemy.Hit((int)Team.BLUE, enemy.tank.maxHP, (int)BulletType.Bullet));
        Assert.Equal(TankStatus.isDead, enemy.tank.tankStatus);
        Assert.False(enemy.Hit((int)Team.BLUE, 10, (int)BulletType.Bullet));
        Assert.Equal(1, enemy.tank.deathCount);
    }

    [Fact]
    public void ComboRestartsAtOneAfterAGap()
    {
        Load(SceneName.Single);
        var user = User();
        // Setting the combo time 5 seconds back makes the first burst come after a gap, so the
        // count starts again at 1; the immediate second burst makes it 2.
        user.tank.comboCurTime = System.DateTime.Now.AddSeconds(-5);
        user.BurstEnermy(Enemy());
        Assert.Equal(1, user.tank.comboHitCount);
        user.BurstEnermy(Enemy());
        Assert.Equal(2, user.tank.comboHitCount);
    }

    [Fact]
    public void ZoomedTurretTurnsWithTheMagnifiedSensitivity()
    {
        Load(SceneName.Single);
        var user = User();
        user.SwitchMagnified(true);
        user.OnTurretUserTank(10, 0, ETouchPhase.Moved);
        // A 10-unit drag while magnified is expected to turn the turret 10 × rotateMagSensitivity
        // degrees about y; only the quaternion's y part is compared, to 4 decimal places.
        var expected = Quaternion.Euler(0, 10 * user.tank.rotateMagSensitivity, 0);
        Assert.Equal(expected.y, user.turretTr.localRotation.y, 4);
    }

    [Fact]
    public void MultiSkillFiresTheSkillThatWasSent()
    {
        LoadMulti();
        var tank = MultiGameManager.Instance.aliveTankDic.Values.OfType<TankControllerMulti>().First();
        Assert.Equal(NameOfSuperSkill.DoubleCannonBall, tank.tank.superSkill);
        // A full burst count makes the skill ready; the tank's own skill is DoubleCannonBall, yet
        // the BigBomb that was sent is the one that must appear, with no bullet.
        tank.tank.curBurstEnermyCountForSkill = tank.tank.maxBurstEnermyCountForSkill;
        tank.FireSuperSkillMulti((int)NameOfSuperSkill.BigBomb, tank.transform.localPosition, tank.transform.localRotation);
        Assert.Single(Object.FindObjectsOfType<TankBigBomb>());
        Assert.Empty(Object.FindObjectsOfType<TankBullet>());
    }

    [Fact]
    public void BigBombSparesTheAttackersTeam()
    {
        Load(SceneName.Single);
        var user = User();
        float hp = user.tank.curHP;
        // The bomb is fired straight down from 3 units above the attacker's own tank; after a
        // second it has gone inactive and the user's HP is unchanged.
        EffectManager.Instance.ShowEffect(NameOfParticle.BigBombFired, user.transform.position + Vector3.up * 3, Quaternion.Euler(90, 0, 0), user);
        var bomb = Object.FindObjectOfType<TankBigBomb>();
        Seconds(1);
        Assert.False(bomb.gameObject.activeSelf);
        Assert.Equal(hp, user.tank.curHP);
    }

    [Fact]
    public void UserListShowsThePlayersItIsGiven()
    {
        LoadMulti();
        var other = new PhotonPlayer(7) { NickName = "Other" };
        other.customProperties["team"] = "RED";
        other.customProperties["kill"] = "3";
        other.customProperties["death"] = "1";
        Object.FindObjectOfType<UserListPanel>().Init(new[] { other });
        Assert.Equal("Other", TextOf("RedGrid/Row1/Name"));
        Assert.Equal("3", TextOf("RedGrid/Row1/Kill"));
    }

    class Observer : AchEventObserver
    {
        public AchEventNotifier notifier;
        public string id;
        public int received;
        public string GetID() { return id; }
        /// <summary>
        /// Observer "a" removes itself while it is being notified; "b" must still receive the same
        /// event, so each count ends at 1.
        /// </summary>
        public void RefreshData(AchievementEventType type, float val) { received++; if (id == "a") notifier.RemoveObserver(this); }
    }

    [Fact]
    public void ObserverThatRemovesItselfDoesNotHideTheNext()
    {
        var notifier = new AchEventNotifier();
        var first = new Observer { notifier = notifier, id = "a" };
        var second = new Observer { notifier = notifier, id = "b" };
        notifier.RegistObserver(first);
        notifier.RegistObserver(second);
        notifier.SetData(AchievementEventType.Burst, 1);
        Assert.Equal((1, 1), (first.received, second.received));
    }

    [Fact]
    public void ReusedMissileIsNotRecycledByTheEarlierInvoke()
    {
        Load(SceneName.Single);
        var user = User();
        var enemy = Enemy();
        EffectManager.Instance.ShowEffect(NameOfParticle.GuidedMissileFired, enemy.transform.position + Vector3.up * 10, Quaternion.Euler(90, 0, 0), user);
        var missile = Object.FindObjectOfType<TankGuideMissile>();
        Seconds(1);
        Assert.False(missile.gameObject.activeSelf);
        SingleGameManager.Instance.aliveTankDic.Clear();
        enemy.Clean();
        Frames(1);
        // The same pooled missile object is reused with no tank left to aim at, and it must still
        // be active 6.5 seconds later, so nothing left over from the first launch may switch it
        // off.
        EffectManager.Instance.ShowEffect(NameOfParticle.GuidedMissileFired, user.transform.position + Vector3.up * 200, Quaternion.identity, user);
        Assert.True(missile.gameObject.activeSelf);
        Seconds(6.5f);
        Assert.True(missile.gameObject.activeSelf);
    }
}
