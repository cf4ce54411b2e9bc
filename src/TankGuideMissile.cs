/*
 * Pooled homing missile. Init keeps the collider off, picks a random speed between 3 and 7, aims
 * at a point 10 units ahead and starts a search coroutine. After 0.2 seconds that coroutine
 * enables the collider and, once per second, takes the nearest enemy from the game manager
 * matching the attacker's game type. A 7-second Invoke recycles the missile if nothing is hit.
 * Update steers toward the target or the last known point and moves forward; on collision it
 * damages a hit tank, credits a burst, explodes and recycles.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TankGuideMissile : MonoBehaviour
{
    [SerializeField]
    private Transform enermyTr;
    private Vector3 lastPos;
    private Transform tr;
    private TankController attacker;
    private SphereCollider thisCollider;
    private float turnSpeed = 10.0f;
    private float speed = 5.0f;

	private void Awake()
    {
        tr = transform;
        thisCollider = GetComponent<SphereCollider>();
    }

    private void OnEnable()
    {
        // The collider stays off until the search coroutine turns it on, so the missile cannot
        // collide in its first 0.2 seconds.
        thisCollider.enabled = false;
    }
    
	public void Init(TankController _attacker){
        thisCollider.enabled = false;
        speed = Random.Range(3.0f, 7.0f);
        attacker = _attacker;
        lastPos = tr.localPosition + tr.forward * 10.0f;
        StartCoroutine(findTargetForRocketCall());
        Invoke("endThis", 7.0f);
    }

    private IEnumerator findTargetForRocketCall()
    {
        yield return new WaitForSeconds(0.2f);
        // For a game type other than Single or Multi, dics stays null when the nearest-enemy
        // search is called.
        Dictionary<int, TankController> dics = null;
        Tank atkTank = attacker.tank;
        thisCollider.enabled = true;
        // The loop has no exit; it keeps searching every second for as long as the coroutine runs.
        while (true)
        {
            if (atkTank.gameType.Equals(GameType.Single))
            {
                dics = SingleGameManager.Instance.aliveTankDic;
            }
            else if (atkTank.gameType.Equals(GameType.Multi))
            {
                dics = MultiGameManager.Instance.aliveTankDic;
            }
        
            enermyTr = CommonFunction.GetNearestEnermyObject(attacker.tank.team, tr.localPosition, dics);
            yield return new WaitForSeconds(1.0f);
        }        
    }

    private void Update()
    {
        if (enermyTr != null)
        {
            // When no target is found, lastPos keeps the last position seen, so the missile flies
            // on toward that point.
            lastPos = enermyTr.localPosition;
        }

        // Forward Moving
        {
            Quaternion newRotation = Quaternion.LookRotation(lastPos - tr.position);
            // Turns a fraction of deltaTime × 10 of the way toward the target each frame, so
            // turning is smooth rather than instant.
            tr.rotation = Quaternion.Slerp(tr.rotation, newRotation, Time.deltaTime * turnSpeed);

            // Lerp clamps its factor at 1. Example: speed 5 at 60 fps moves 5 × 10/60 ≈ 0.83 units
            // per frame, 50 units per second; below 10 fps each frame moves the full speed.
            tr.position = Vector3.Lerp(tr.position, tr.position + tr.forward * speed , Time.deltaTime * 10);
        }
    }

    private void OnCollisionEnter(Collision col)
    {
        Transform hit = col.transform;
		if (hit.GetComponent<TankController>())
		{
			TankController targetTankController = hit.GetComponent<TankController>();
            Tank atkTank = attacker.tank;
            // Missiles use the GuidedMissile case in Hit and apply no HitUp lift.
            bool isBurst = targetTankController.Hit((int)atkTank.team, atkTank.ATT, (int)BulletType.GuidedMissile);
            if(isBurst)
            {
                attacker.BurstEnermy(targetTankController);
            }
		}

        EffectManager.Instance.ShowEffect(NameOfParticle.GuidedMissileExplosion, tr.position, Quaternion.identity);
        // The pending Invoke from Init is cancelled so it cannot recycle the missile after reuse.
        CancelInvoke("endThis");
        endThis();
    }

    private void endThis()
    {
        ObjectPool.Recycle(gameObject);
    }
}
