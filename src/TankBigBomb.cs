/*
 * Pooled big-bomb projectile. InitBullet records the firing tank, enables the collider, plays the
 * sound and schedules a return to the ObjectPool after 5 seconds, and Update moves the bomb
 * forward while the collider is on. On a collision with a tank, it damages and lifts every tank
 * within MaxBigbombDistance by distance and credits bursts to the attacker. On any collision it
 * then disables itself, shows a hit effect and recycles at once.
 */
using UnityEngine;
using System.Collections;

public class TankBigBomb : MonoBehaviour {

    private SphereCollider thisCol;
    private AudioSource audioSource;
    private IEnumerator recycleIE;
    private TankController attacker;

    private void Awake()
    {
        thisCol = GetComponent<SphereCollider>();
        audioSource = GetComponent<AudioSource>();
    }

    public void InitBullet(TankController _attacker)
    {
        attacker = _attacker;
		thisCol.enabled = true;
        audioSource.Play();

        recycleIE = RecycleThis(5.0f);
        StartCoroutine(recycleIE);
	}

    private void Update()
    {
        if (thisCol.enabled)
        {
            // Moves 1.2 units per frame, so its speed follows the frame rate.
            transform.position += transform.forward * 1.2f;
        }
    }

	private void OnCollisionEnter(Collision col)
	{
		Transform hit = col.transform;
		if(hit.GetComponent<TankController>())
        {
            Tank atkTank = attacker.tank;
            Collider[] enemyColiders = Physics.OverlapSphere(transform.localPosition, CommonData.MaxBigbombDistance);
            for (int i = 0; i < enemyColiders.Length; i++)
            {
                if (enemyColiders[i].GetComponent<TankController>())
                {
                    TankController enermyTC = enemyColiders[i].GetComponent<TankController>();
                    float dis = Vector3.Distance(this.transform.localPosition, enermyTC.transform.localPosition);
                    // Hit gives no damage to the attacker's own team, but the HitUp below lifts
                    // every tank in range, whatever its team.
                    bool isBurst = enermyTC.Hit((int)atkTank.team, atkTank.ATT, (int)BulletType.BigBomb, dis);
				    // Example: ATT 10 at distance 2 with MaxBigbombDistance 12 gives HitUp(100),
				    // so nearer tanks are thrown harder.
				    enermyTC.HitUp(attacker.tank.ATT * (CommonData.MaxBigbombDistance - dis));
                    if(isBurst)
                    {
                        attacker.BurstEnermy(enermyTC);
                    }
                }
            }
		}
        
        // With the collider off, Update stops moving the bomb and no further collisions register.
        thisCol.enabled = false;
        EffectManager.Instance.ShowEffect(NameOfParticle.BulletHit, transform.position, Quaternion.identity);

        if(recycleIE != null)
        {
            // The pending 5-second recycle is stopped so the pooled object is not returned twice.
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
