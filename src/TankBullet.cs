/*
 * Pooled cannon shell. InitBullet records the firing tank, fixes a per-frame step of 2 units along
 * the launch direction, plays the sound and schedules recycling after 5 seconds. On hitting a tank
 * it applies bullet damage and a lift and credits a burst to the attacker. Any collision then
 * disables the shell, shows a hit effect and recycles it.
 */
using UnityEngine;
using System.Collections;

public class TankBullet : MonoBehaviour
{

    private SphereCollider thisCol;
    private AudioSource audioSource;
    private IEnumerator recycleIE;
    private TankController attacker;

    private Vector3 forwardSpeed = Vector3.one;
    
    private void Awake()
    {
        thisCol = GetComponent<SphereCollider>();
        audioSource = GetComponent<AudioSource>();
    }

    public void InitBullet(TankController _attacker)
    {
        attacker = _attacker;
		thisCol.enabled = true;
		
		// The direction is taken once at launch, so later rotation of the transform does not bend
		// the path.
		forwardSpeed = this.transform.forward * 2.0f;
		
		audioSource.Play();

        recycleIE = RecycleThis(5.0f);
        StartCoroutine(recycleIE);
    }

    private void Update()
    {
        if (thisCol.enabled)
        {
            transform.position += forwardSpeed;
        }
        
    }

    private void OnCollisionEnter(Collision col)
    {
        Transform hit = col.transform;        
        if (hit.GetComponent<TankController>())
        {
            TankController targetTankController = hit.GetComponent<TankController>();
            Tank atkTank = attacker.tank;
            // The Bullet case in Hit has no team check, so shells damage teammates as well.
            bool isBurst = targetTankController.Hit((int)atkTank.team, atkTank.ATT, (int)BulletType.Bullet);
            // Example: ATT 50 gives HitUp(100), an upward impulse of the target's mass times 1.
            targetTankController.HitUp(attacker.tank.ATT * 2);
            if(isBurst)
            {
                attacker.BurstEnermy(targetTankController);
            }
        }
        
		thisCol.enabled = false;
        EffectManager.Instance.ShowEffect(NameOfParticle.BulletHit, transform.position, Quaternion.identity);

        if (recycleIE != null)
        {
            // Stops the 5-second timer so the shell is not recycled a second time after reuse.
            StopCoroutine(recycleIE);
        }
        StartCoroutine(RecycleThis(0.0f));
    }

    private IEnumerator RecycleThis(float waitSec)
    {
        yield return new WaitForSeconds(waitSec);
        ObjectPool.Recycle(gameObject);
    }

    private void OnDisable()
    {
        StopCoroutine(recycleIE);
    }
}
