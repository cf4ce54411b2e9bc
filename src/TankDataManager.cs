/// <summary>
/// The table of the five tanks; each call gives a new Tank.
/// </summary>
public class TankDataManager
{
    /// <summary>
    /// Created on the first use of Instance and kept for the process.
    /// </summary>
    private static TankDataManager instance;

    public static TankDataManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new TankDataManager();
            }
            return instance;
        }
    }

    /// <summary>
    /// Any name not listed, Panther included, falls to the default branch and yields Panther. The
    /// arguments are attack, mass, HP, reload seconds, kills to charge the skill, speed and turn
    /// sensitivity.
    /// </summary>
    public Tank GetTankByNameOfTank(NameOfTank nameOfTank)
    {
        switch (nameOfTank)
        {
            case NameOfTank.Tiger:
                return Create(nameOfTank, NameOfSuperSkill.TripleCannonBall, 30, 57, 130, 1.4f, 3, 0.9f, 1.2f);
            case NameOfTank.T34:
                return Create(nameOfTank, NameOfSuperSkill.GuardedMissile, 22, 27, 90, 0.8f, 3, 1.4f, 1.8f);
            case NameOfTank.Sherman:
                return Create(nameOfTank, NameOfSuperSkill.QuardrableCannonBall, 25, 30, 110, 1.1f, 4, 1.2f, 1.5f);
            case NameOfTank.StugIII:
                return Create(nameOfTank, NameOfSuperSkill.BigBomb, 35, 24, 120, 1.6f, 5, 1.0f, 1.0f);
            default:
                return Create(NameOfTank.Panther, NameOfSuperSkill.DoubleCannonBall, 20, 45, 100, 1.0f, 2, 1.1f, 1.5f);
        }
    }

    // 유저가 고른 탱크: 업그레이드, 이름, 국가, 자동 사격 설정이 적용됨
    public Tank GetUserTank()
    {
        // Upgrades are added on top of a fresh base tank, so calling this twice never stacks them;
        // for example, Tiger at power level 2 gets ATT 30 + 2 × POWER_UPGRADE_TIMES.
        Tank tank = GetTankByNameOfTank(CommonData.curSelectedUserTank);
        tank.powerUpgrade = CommonFunction.GetTankUpgrade(tank.nameOfTank, TypeOfUpgrade.Power);
        tank.armorUpgrade = CommonFunction.GetTankUpgrade(tank.nameOfTank, TypeOfUpgrade.Armor);
        tank.coolTimeUpgrade = CommonFunction.GetTankUpgrade(tank.nameOfTank, TypeOfUpgrade.CoolTime);
        tank.ATT += tank.powerUpgrade * CommonData.POWER_UPGRADE_TIMES;
        tank.maxHP += tank.armorUpgrade * CommonData.ARMOR_UPGRADE_TIMES;
        // The cool-time level is added to the reload seconds as a multiple of
        // COOLTIME_UPGRADE_TIMES, so the sign of that constant decides whether upgrades shorten
        // reloading.
        tank.maxCoolTime += tank.coolTimeUpgrade * CommonData.COOLTIME_UPGRADE_TIMES;
        tank.userName = CommonData.UserName;
        tank.nation = CommonData.UserCountry;
        tank.country = tank.nation.ToString();
        tank.isAutoFire = CommonData.isAutoFire;
        return tank;
    }

    private Tank Create(NameOfTank nameOfTank, NameOfSuperSkill skill, float att, float mass, float hp, float coolTime, int killsForSkill, float speed, float sensitivity)
    {
        Tank tank = new Tank();
        tank.nameOfTank = nameOfTank;
        tank.superSkill = skill;
        tank.ATT = att;
        tank.mass = mass;
        tank.maxHP = hp;
        tank.maxCoolTime = coolTime;
        // Jump cool-down, skill length, rate and sight are the same for every tank.
        tank.maxJumpCoolTime = 2.0f;
        tank.maxBurstEnermyCountForSkill = killsForSkill;
        tank.maxSkillSec = 3.0f;
        // Speed scales both movement and turning: T34's 1.4 gives forwardSpeed 11.2 and
        // rotateSpeed 1.4, and its sensitivity of 1.8 gives rotateMagSensitivity 0.18.
        tank.forwardSpeed = 8.0f * speed;
        tank.rotateSpeed = speed;
        tank.rotateSensitivity = sensitivity;
        tank.rotateMagSensitivity = sensitivity / 10.0f;
        tank.rate = 1.0f;
        tank.sight = 100;
        return tank;
    }
}
