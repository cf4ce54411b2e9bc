/*
 * Player tank for single play: after the base update it fires by itself when auto fire is set and
 * the barrel points at an enemy. LateUpdate copies HP, reload, jump and skill state to
 * SingleGameManager's bars, and kills and special-skill uses are tallied for records.
 */
using UnityEngine;

// 싱글게임의 유저 탱크
public class TankControllerUser : TankController
{
    // 분석용 스킬 사용 횟수
    public int guidedSkillCount;
    public int uniqueSkillCount;

    public override void Init(Tank _tank)
    {
        base.Init(_tank);
        MakeTankAlive();
    }

    protected override void Update()
    {
        base.Update();
        if (tank != null && tank.tankStatus == TankStatus.isAlive && tank.isAutoFire)
        {
            AutoFire();
        }
    }

    // 앞에 다른 팀 탱크가 있으면 발사 (벽이 가리면 쏘지 않음)
    private void AutoFire()
    {
        RaycastHit hit;
        // The ray's range is unlimited and only the first thing it meets decides; a hit without a
        // TankController fires nothing.
        if (Physics.Raycast(bulletFirePosTr.position, bulletFirePosTr.forward, out hit, float.PositiveInfinity))
        {
            TankController tankCont = hit.transform.gameObject.GetComponent<TankController>();
            if (tankCont != null && !tankCont.tank.team.Equals(tank.team))
            {
                FireCannon();
            }
        }
    }

    private void LateUpdate()
    {
        SingleGameManager sgm = SingleGameManager.Instance;
        if (tank == null || tank.tankStatus != TankStatus.isAlive)
        {
            // Once the tank dies, the bars stop updating and keep their last values.
            return;
        }
        sgm.HPSlider.value = tank.curHP / tank.maxHP;
        sgm.cooltimeSlider.value = tank.curCoolTime / tank.maxCoolTime;
        sgm.jumpCoolTimeImageForSlider.fillAmount = tank.curJumpCoolTime / tank.maxJumpCoolTime;
        if (tank.isTankSkillOn)
        {
            // During the skill the bar drains, so 1.5 of 3 seconds gone shows 0.5; otherwise the
            // bar fills with kills toward the next skill.
            sgm.skillSlier.value = 1 - (tank.passedSkillSec / tank.maxSkillSec);
        }
        else
        {
            sgm.skillSlier.value = tank.curBurstEnermyCountForSkill / tank.maxBurstEnermyCountForSkill;
        }
    }

    public override void BurstEnermy(TankController enermy)
    {
        base.BurstEnermy(enermy);
        CommonData.singleGameDestroyTank += 1;
        CommonData.singleGameKillTank += 1;
        AchEventListener.Instance.SendEvent(AchievementEventType.Burst);
    }

    public override void FireSuperSkill(NameOfSuperSkill skill)
    {
        // Counts are taken before the base call and only when the kill charge is full, so a press
        // without enough kills is still passed on but not counted.
        if (tank.curBurstEnermyCountForSkill >= tank.maxBurstEnermyCountForSkill)
        {
            if (skill == NameOfSuperSkill.GuardedMissile)
            {
                guidedSkillCount++;
            }
            else
            {
                uniqueSkillCount++;
            }
        }
        base.FireSuperSkill(skill);
    }
}
