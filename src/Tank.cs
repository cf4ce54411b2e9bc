/// <summary>
/// Plain data for one tank's stats and live battle state, read and written directly by
/// TankController, the projectiles and the game managers. The max fields are the limits that the
/// controller refills the matching cur fields toward. The combo, kill, death and skill counters
/// change during play.
/// </summary>
public class Tank {
    public int ownerId;

    public NameOfTank nameOfTank;

    public NameOfSuperSkill superSkill;

    public GameType gameType;

    public string country;
    
    public float ATT;
    
    public float mass;
    
    public float maxHP;
    public float curHP;
    
    public float maxCoolTime;
    public float curCoolTime;

    public float maxJumpCoolTime;
    public float curJumpCoolTime;

    public int comboHitCount;
    /// <summary>
    /// Time of the previous kill; BurstEnermy compares against it to decide whether a combo
    /// continues.
    /// </summary>
    public System.DateTime comboCurTime;

    /// <summary>
    /// Kills counted toward the super skill; FireSuperSkill only acts once this reaches
    /// maxBurstEnermyCountForSkill.
    /// </summary>
    public float curBurstEnermyCountForSkill;
    public float maxBurstEnermyCountForSkill;

    public float maxSkillSec;

    public int killCount;
    public int deathCount;
    
    public float forwardSpeed;
    
    public float rotateSpeed;
    public float rotateSensitivity;
    public float rotateMagSensitivity;

    public float rate;

    public string userName;
    public Team team;
    
    public TankStatus tankStatus;

    public float passedSkillSec;
    public bool isTankSkillOn;

    public bool isAutoFire;

    public int sight;

    public AIType aiType = AIType.Count;

    public Nations nation = Nations.JP;
    public NameOfTag nameOfTag = NameOfTag.Count;

    public int powerUpgrade = 1;
    public int armorUpgrade = 1;
    public int coolTimeUpgrade = 1;
    
    public Tank(){
    }

    /// <summary>
    /// Copies the type, stats and current combat state field by field into a new instance. ownerId,
    /// gameType, comboHitCount, comboCurTime, isAutoFire, nation, nameOfTag and the three upgrade
    /// levels keep the values the constructor and initializers give.
    /// </summary>
    public Tank Clone() {
        Tank tank = new Tank();
        tank.aiType = this.aiType;
        tank.nameOfTank = this.nameOfTank;
        tank.superSkill = this.superSkill;

        tank.country = this.country;

        tank.ATT = this.ATT;

        tank.maxHP = this.maxHP;
        tank.mass = this.mass;

        tank.maxCoolTime = this.maxCoolTime;
        tank.maxJumpCoolTime = this.maxJumpCoolTime;
        tank.maxBurstEnermyCountForSkill = this.maxBurstEnermyCountForSkill;

        tank.maxSkillSec = this.maxSkillSec;
        tank.forwardSpeed = this.forwardSpeed;

        tank.rotateSpeed = this.rotateSpeed;
        
        tank.rotateSensitivity = this.rotateSensitivity;
        tank.rotateMagSensitivity = this.rotateMagSensitivity;
        
        tank.rate = this.rate;

        tank.curHP = this.curHP;
        tank.curCoolTime = this.curCoolTime;
        tank.curJumpCoolTime = this.curJumpCoolTime;

        tank.killCount = this.killCount;
        tank.deathCount = this.deathCount;
        tank.userName = this.userName;
        tank.team = this.team;

        tank.tankStatus = this.tankStatus;

        tank.curBurstEnermyCountForSkill = this.curBurstEnermyCountForSkill;
        
        tank.isTankSkillOn = this.isTankSkillOn;
        tank.passedSkillSec = this.passedSkillSec;

        tank.sight = this.sight;
        return tank;
    }
}
