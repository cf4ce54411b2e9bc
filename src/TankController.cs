/*
 * Base MonoBehaviour for a tank in play, driving one Tank data object. Init must run first: it
 * caches the transform and Rigidbody, saves the turret and cannon starting rotations, copies mass
 * and sensitivity from the Tank, and refills HP and cooldowns. Touch input feeds OnTurretUserTank
 * and OnMoveUserTank. FireCannon, Jump and FireSuperSkill spend cooldowns or skill kills and ask
 * EffectManager for projectiles, which call Hit, HitUp and BurstEnermy back on the target and
 * attacker. MakeTankAlive starts the coroutine that refills cooldowns while the status stays
 * alive.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine.Events;

public abstract class TankController : MonoBehaviour
{
    public Tank tank;

    public Transform bulletFirePosTr;

	protected Rigidbody bodyRigidBody;
    [SerializeField]
    protected Transform tankBodyTr;
    protected Transform tankTr;
    /// <summary>
    /// Accumulated local rotations that start from the values saved in Init; input multiplies into
    /// these, and they are then written to the transforms.
    /// </summary>
    protected Quaternion turretRot;
    protected Quaternion cannonRot;

    [SerializeField]
    private GameObject fireMuzzleFlashObject;

    public Transform magCameraPosTr;

    public Transform turretTr; //터렛
    public Transform cannonTr;
    /// <summary>
    /// Current turret turn rate; SwitchMagnified swaps it between the tank's normal and magnified
    /// values.
    /// </summary>
    [SerializeField]
    private float rotateSensitivity;
    
    public TankTrack leftTrack;
    public TankTrack rightTrack;
    
    public AudioSource engineAudio;
    public AudioSource turretAudio;
    public AudioSource jumpAudio;

    [SerializeField]
    private Transform[] wheelPos;

    public virtual void Init(Tank _tank)
    {
        tankTr = transform;
        bodyRigidBody = tankTr.GetComponent<Rigidbody>();

        if (turretTr != null)
            turretRot = turretTr.localRotation;
        if (cannonTr != null)
            cannonRot = cannonTr.localRotation;
        
        engineAudio.Play();

        tank = _tank;
        rotateSensitivity = tank.rotateSensitivity;
        // Renames the GameObject after the player.
        name = tank.userName;
        bodyRigidBody.mass = tank.mass;

        InitTankProperties();
    }

    public virtual void InitTankProperties()
    {
        tank.curHP = tank.maxHP;
        tank.curCoolTime = tank.maxCoolTime;
        tank.curJumpCoolTime = tank.maxJumpCoolTime;

        tank.comboHitCount = 0;
        // Starting the combo clock here has no effect on the count: the first kill yields a combo
        // of 1 whether or not it comes within comboMaxSec.
        tank.comboCurTime = DateTime.Now;
    }

    public void SwitchMagnified(bool isSet)
    {
        if(isSet)
        {
            rotateSensitivity = tank.rotateMagSensitivity;
        }
        else
        {
            rotateSensitivity = tank.rotateSensitivity;
        }
    }
    
    protected virtual void Update()
    {
        
    }

    protected virtual void MakeTankAlive()
    {
        tank.tankStatus = TankStatus.isAlive;
        StartCoroutine(TankTimer());
    }

    /// <summary>
    /// Adds 0.01 per 0.01-second wait, so cooldowns refill at roughly one unit per second, slower
    /// when frames are long. A value just under max can overshoot it by up to 0.01. The loop ends
    /// once the status leaves isAlive.
    /// </summary>
    protected virtual IEnumerator TankTimer()
    {
        while (tank.tankStatus.Equals(TankStatus.isAlive))
        {
            if (tank.curCoolTime < tank.maxCoolTime)
                tank.curCoolTime += 0.01f;

            if (tank.curJumpCoolTime < tank.maxJumpCoolTime)
                tank.curJumpCoolTime += 0.01f;
            
            yield return new WaitForSeconds(0.01f);
        }
    }

    public virtual void FireCannon()
    {
        // A shot needs a full cooldown and resets it to 0; calls made before then do nothing.
        if (tank.curCoolTime >= tank.maxCoolTime)
        {
            tank.curCoolTime = 0.0f;
            // The shell itself comes from EffectManager, which is given this controller so the
            // projectile can report hits back to the attacker.
            EffectManager.Instance.ShowEffect(NameOfParticle.BulletFired, bulletFirePosTr.position, bulletFirePosTr.rotation, this);
            
            StartCoroutine(ShowMuzzleFlash());
        }
    }

    public virtual IEnumerator ShowMuzzleFlash()
    {
        fireMuzzleFlashObject.SetActive(true);
        yield return new WaitForSeconds(0.02f);
        fireMuzzleFlashObject.SetActive(false);
    }

    // Called when atkTC burst dfdTC.
    public virtual void BurstEnermy(TankController enermy)
    {
        if(tank.gameType.Equals(GameType.Single))
            tank.killCount++;
        
        if(tank.isTankSkillOn.Equals(false))
        {
            tank.curBurstEnermyCountForSkill += 1.0f;
        }
        else
        {
            tank.curBurstEnermyCountForSkill += 1.0f;
        }

        // A kill within 3 seconds of the previous one extends the combo; a longer gap starts a new
        // combo at 1.
        TimeSpan burstDiffer = DateTime.Now - tank.comboCurTime;
        // The clock is reset on every kill, so the gap is always measured from the previous kill.
        tank.comboCurTime = DateTime.Now;
        if(burstDiffer.TotalSeconds < CommonData.comboMaxSec)
        {
            tank.comboHitCount += 1;
        }
        else
        {
            tank.comboHitCount = 1;
        }
    }

	// Call From Attacker : return true : burst
    // distance, unit : meter
    public virtual bool Hit(int teamInt, float attackerATT, int bulletTypeInt, float distance = 1.0f)
    {
        float _beforeHP = tank.curHP;

        BulletType bulletType = (BulletType)bulletTypeInt;
        switch(bulletType)
        {
            case BulletType.Bullet:
                tank.curHP -= attackerATT;
                break;
            case BulletType.GuidedMissile:
                // Missiles deal 40 percent of ATT: ATT 10 removes 4 HP. Like the Bullet case,
                // there is no team check here.
                tank.curHP -= attackerATT / 2.5f;
                break;
            case BulletType.BigBomb:
                // Linear falloff: at distance 2 with MaxBigbombDistance 12, the damage is ATT * 10
                // / 4 = 2.5 * ATT. The attacker's own team takes none.
                if(teamInt != (int)tank.team)
                    tank.curHP -= attackerATT * (CommonData.MaxBigbombDistance - distance) / 4;
                break;
        }

        bool isDead = false;
        {
            // Only the hit that takes HP from above 0 to 0 or below bursts the tank. Outside single
            // mode its HP is not clamped.
            if(_beforeHP > 0 && tank.curHP <= 0)
            {
                isDead = true;
                if(tank.gameType.Equals(GameType.Single)) // only single mode
                {
                    tank.curHP = 0;
                    tank.tankStatus = TankStatus.isDead;
                    tank.deathCount += 1;
                    if (tank.aiType == AIType.USER) CommonData.singleGameDeathCount += 1;
                    Dead();
                }
            }
        }
        // Outside single mode the caller still gets true, but Dead is not called and the status
        // stays unchanged here.
        return isDead;
    }

    public virtual void HitUp(float ATT)
    {
        // Example: ATT 200 gives power 2, an upward impulse of 2 × mass and a torque about the
        // left axis of mass.
        float upForcePower = ATT / 100;

        // Up Force
        bodyRigidBody.AddForce(Vector3.up * tank.mass * upForcePower, ForceMode.Impulse);
        // Down Tourque
        bodyRigidBody.AddTorque(Vector3.left * tank.mass * upForcePower / 2, ForceMode.Impulse);
    }

    /// <summary>
    /// In single mode, Hit reaches this after setting HP to 0; SingleGameManager is told which team
    /// lost a tank only in that mode.
    /// </summary>
    public virtual void Dead()
    {
        tank.tankStatus = TankStatus.isDead;

        EffectManager.Instance.ShowEffect(NameOfParticle.TankExplosion, tankTr.position, Quaternion.identity);
        if (tank.gameType.Equals(GameType.Single))
        {
            SingleGameManager.Instance.TankDestroyed(tank.team);
        }
    }

    public virtual void Clean()
    {
        gameObject.SetActive(false);
        Destroy(gameObject);
    }

    public virtual void Jump()
    {
        // The impulse is scaled by mass, so every tank gets the same upward velocity change of 10
        // regardless of its weight.
        float jumpingPower = 10.0f;
            if (tank.curJumpCoolTime >= tank.maxJumpCoolTime)
            { 
                tank.curJumpCoolTime = 0.0f;
                
                // UP Force and right torque
                    
                // Up Force
                bodyRigidBody.AddForce(new Vector3(0, jumpingPower * tank.mass, 0), ForceMode.Impulse);

                // Back Tourque 
                bodyRigidBody.AddTorque(tankTr.forward.normalized * 3.0f * tank.mass, ForceMode.Impulse);
            
                jumpAudio.Play();
            }
        
    }

    // return true when it touch the ground.
    public virtual bool IsGround()
    {
        // With no wheel points the tank never counts as grounded, so OnMoveUserTank never applies
        // thrust or turning.
        if(wheelPos == null)
        {
            return false;
        }

        RaycastHit hit;
        // Rays of length 0.3 go from each wheel point along the tank's own down axis; a single
        // wheel touching an object tagged ground is enough.
        float range = 0.3f;
        for (int i = 0, j = wheelPos.Length; i < j; i++)
        {
            Vector3 startWheelPos = wheelPos[i].position;
            Vector3 direction = -tankTr.up;
            if (Physics.Raycast(startWheelPos, direction, out hit, range) && hit.transform.CompareTag("ground"))
            {
                return true;
            }
        }
        return false;
    }

    public void OnTurretUserTank(float deltaX, float deltaY, TouchControlsKit.ETouchPhase phase)
    {
        if (tank == null)
        {
            return;
        }

        // Uses the sensitivity that SwitchMagnified sets.
        turretRot *= Quaternion.Euler(0, deltaX * rotateSensitivity, 0);
        cannonRot *= Quaternion.Euler(-deltaY * rotateSensitivity, 0, 0);

        // Keeps the cannon pitch inside -20 to 30 degrees however far the input drags.
        cannonRot = ClampRotationAroundXAxis(cannonRot);

        if (turretTr != null)
            turretTr.localRotation = turretRot;
        cannonTr.localRotation = cannonRot;

        // The phase is compared by its enum name; only Moved keeps the turret sound playing, and
        // any other phase stops it.
        if("Moved".Equals(phase.ToString()))
        {
            if (turretAudio.isPlaying.Equals(false))
                turretAudio.Play();
        }
        else
        {
            turretAudio.Stop();
        }
        
    }
    
    /// <summary>
    /// Scales q so w is 1, reads the x part as a pitch angle, clamps it and writes it back; y and z
    /// keep their scaled values. Example: a 40-degree pitch gives x = tan(20°), angle 40, clamped
    /// to 30, so x becomes tan(15°).
    /// </summary>
    Quaternion ClampRotationAroundXAxis(Quaternion q)
    {
        q.x /= q.w;
        q.y /= q.w;
        q.z /= q.w;
        q.w = 1.0f;

        float angleX = 2.0f * Mathf.Rad2Deg * Mathf.Atan(q.x);

        angleX = Mathf.Clamp(angleX, -20.0f, 30.0f);

        q.x = Mathf.Tan(0.5f * Mathf.Deg2Rad * angleX);

        return q;
    }

    public void OnMoveUserTank(float deltaX, float deltaY, TouchControlsKit.ETouchPhase phase)
    {
        if (tank == null)
        {
            return;
        }
        
        // Only the size of deltaY counts: deltaY 0.5 or -0.5 gives pitch 2.0, and no input gives
        // 1.0.
        engineAudio.pitch = 1.0f + Math.Abs(deltaY * 2);

        if(deltaY.Equals(0))
        {
            rightTrack.SetGear(TankTrack.GearStatus.Neutral);
            leftTrack.SetGear(TankTrack.GearStatus.Neutral);
        }
        else if(deltaY < 0)
        {
            rightTrack.SetGear(TankTrack.GearStatus.Backward);
            leftTrack.SetGear(TankTrack.GearStatus.Backward);
        }
        else
        {
            rightTrack.SetGear(TankTrack.GearStatus.Forward);
            leftTrack.SetGear(TankTrack.GearStatus.Forward);
        }

        // Jump 
        if (!IsGround())
        {
            return;
        }

        // Force is scaled by mass, so acceleration depends only on deltaY and forwardSpeed, before
        // drag and friction.
        Vector3 forwardVector = (tankTr.forward * deltaY) * tank.forwardSpeed * tank.mass;
                        
        bodyRigidBody.AddForce(forwardVector, ForceMode.Force);

        // Turning rotates the transform directly by deltaX degrees per call, outside the physics
        // forces.
        tankTr.Rotate(0, deltaX, 0);
    }

    public virtual void FireSuperSkill(NameOfSuperSkill skill)
    {
        // The skill gate counts kills, not time; the counter is spent only when a listed skill
        // starts.
        if (tank.curBurstEnermyCountForSkill < tank.maxBurstEnermyCountForSkill)
        {
            return;
        }

        // A skill value not listed here starts nothing and leaves the kill counter as it is.
        switch(skill)
        {
            case NameOfSuperSkill.DoubleCannonBall:
                StartCoroutine(ActivateMultiCannonBall(2));
                break;
            case NameOfSuperSkill.TripleCannonBall:
                StartCoroutine(ActivateMultiCannonBall(3));
                break;
            case NameOfSuperSkill.QuardrableCannonBall:
                StartCoroutine(ActivateMultiCannonBall(4));
                break;
            case NameOfSuperSkill.GuardedMissile:
                StartCoroutine(ActivateGuidedMissile());
                break;
            case NameOfSuperSkill.BigBomb:
                StartCoroutine(ActivateBigBomb());
                break;
        }
    }
    
    /// <summary>
    /// Fires num shells 0.2 seconds apart without touching the cannon cooldown. Kills made during
    /// the volley raise the counter, but FinishedSkill clears it again at the end.
    /// </summary>
    IEnumerator ActivateMultiCannonBall(int num)
    {
        BeginSkill();
        for (int i = 0; i < num; i++)
        {
            EffectManager.Instance.ShowEffect(NameOfParticle.BulletFired, bulletFirePosTr.position, bulletFirePosTr.rotation, this);
            StartCoroutine(ShowMuzzleFlash());
            yield return new WaitForSeconds(0.2f);
        }
        tank.passedSkillSec = 0;
        FinishedSkill();
    }

    IEnumerator ActivateBigBomb()
    {
        BeginSkill();
        EffectManager.Instance.ShowEffect(NameOfParticle.BigBombFired, bulletFirePosTr.position, bulletFirePosTr.rotation, this);
        FinishedSkill();
        yield return null;
    }

    IEnumerator ActivateGuidedMissile()
    {
        BeginSkill();
        // Six missiles start 25 units above the tank, headed 60 degrees apart to cover a full
        // circle.
        Vector3 initPos = tankTr.localPosition + Vector3.up * 25.0f;
        EffectManager.Instance.ShowEffect(NameOfParticle.GuidedMissileFired, initPos, Quaternion.Euler(0,   0, 0), this);
        EffectManager.Instance.ShowEffect(NameOfParticle.GuidedMissileFired, initPos, Quaternion.Euler(0,  60, 0), this);
        EffectManager.Instance.ShowEffect(NameOfParticle.GuidedMissileFired, initPos, Quaternion.Euler(0, 120, 0), this);
        EffectManager.Instance.ShowEffect(NameOfParticle.GuidedMissileFired, initPos, Quaternion.Euler(0, 180, 0), this);
        EffectManager.Instance.ShowEffect(NameOfParticle.GuidedMissileFired, initPos, Quaternion.Euler(0, 240, 0), this);
        EffectManager.Instance.ShowEffect(NameOfParticle.GuidedMissileFired, initPos, Quaternion.Euler(0, 300, 0), this);
        
        tank.passedSkillSec = 0;
        FinishedSkill();
        yield return null;
    }

    /// <summary>
    /// BeginSkill and FinishedSkill both clear the kill counter; isTankSkillOn is true only while a
    /// skill coroutine runs.
    /// </summary>
    private void BeginSkill()
    {
        tank.curBurstEnermyCountForSkill = 0;
        tank.isTankSkillOn = true;
    }

    private void FinishedSkill()
    {
        tank.curBurstEnermyCountForSkill = 0;
        tank.isTankSkillOn = false;
    }
}
