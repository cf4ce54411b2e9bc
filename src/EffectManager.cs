/*
 * Spawns pooled particle and projectile objects under a shared parent transform. The Instance
 * property finds the scene's component on first access and caches it. SetRoomParticleTr chooses
 * the parent for later spawns, and SetExpectedTankCountPerOneScene prewarms the pools. ShowEffect
 * maps each particle name to a prefab slot in effectDic, spawns it from ObjectPool and activates
 * it, starts its AudioSource, and for projectiles hands it the firing TankController.
 */
using UnityEngine;

public class EffectManager : MonoBehaviour 
{
    #region Variables
    private static EffectManager instance;
    private Transform roomForParticleTr;
    /// <summary>
    /// Prefab slots as ShowEffect reads them: 0 bullet fired, 1 bullet hit, 2 tank explosion, 3
    /// guided missile fired, 4 guided missile explosion, 5 big bomb fired, 6 big bomb explosion.
    /// </summary>
    [SerializeField]
    private GameObject[] effectDic;
    #endregion
    #region Properties
    public static EffectManager Instance
    {
        get
        {
            // The scene is scanned only while the cached reference is null. Unity's overloaded ==
            // treats a destroyed component as null, so after the old manager is destroyed the next
            // access finds the new scene's one. With no EffectManager present it returns null and
            // searches again on every access.
            if(instance == null)
            {
                instance = GameObject.FindObjectOfType<EffectManager>();
            }
            return instance;
        }
    }
    #endregion
    public void SetRoomParticleTr(Transform _roomForParticleTr)
    {
        this.roomForParticleTr = _roomForParticleTr;
    }

    /// <summary>
    /// Prewarms pools at a quarter of the tank count, at least 1, e.g. 10 tanks give 2 each.
    /// </summary>
    public void SetExpectedTankCountPerOneScene(int tankCount)
    {
        int _twoPerSize = tankCount / 4 > 0 ? tankCount / 4 : 1;

        ObjectPool.CreatePool(effectDic[0], _twoPerSize);
        ObjectPool.CreatePool(effectDic[1], _twoPerSize);
        ObjectPool.CreatePool(effectDic[2], _twoPerSize);
        ObjectPool.CreatePool(effectDic[3], _twoPerSize);
        ObjectPool.CreatePool(effectDic[4], _twoPerSize);
        ObjectPool.CreatePool(effectDic[6], _twoPerSize);
    }
    /// <summary>
    /// tankController is used only by BulletFired, GuidedMissileFired and BigBombFired, which
    /// initialize the spawned projectile with its shooter; the other cases ignore it. A particle
    /// value with no case spawns nothing.
    /// </summary>
    public void ShowEffect(NameOfParticle particle, Vector3 initPos, Quaternion rot, TankController tankController = null)
    {
        GameObject _particleObj;        
        switch(particle)
        {
            case NameOfParticle.BulletFired : 
                _particleObj = ObjectPool.Spawn(effectDic[0], roomForParticleTr, initPos, rot);           
                _particleObj.SetActive(true);

                TankBullet _tankBullet = _particleObj.GetComponent<TankBullet>();
                _tankBullet.InitBullet(tankController);

                _particleObj.GetComponent<AudioSource>().Play();
                
            break;

            case NameOfParticle.BulletHit : 
                _particleObj = ObjectPool.Spawn(effectDic[1], roomForParticleTr, initPos, rot);
                _particleObj.SetActive(true);
                _particleObj.GetComponent<AudioSource>().Play();
                
            break;
            
            case NameOfParticle.TankExplosion : 
                _particleObj = ObjectPool.Spawn(effectDic[2], roomForParticleTr, initPos, rot);
                _particleObj.SetActive(true);
                _particleObj.GetComponent<AudioSource>().Play();
            break;

            case NameOfParticle.GuidedMissileFired : 
                _particleObj = ObjectPool.Spawn(effectDic[3], roomForParticleTr, initPos, rot);
                _particleObj.SetActive(true);
                _particleObj.GetComponent<AudioSource>().Play();

                TankGuideMissile _guideMissile = _particleObj.GetComponent<TankGuideMissile>();
                _guideMissile.Init(tankController);
            break;

            case NameOfParticle.GuidedMissileExplosion : 
                _particleObj = ObjectPool.Spawn(effectDic[4], roomForParticleTr, initPos, rot);
                _particleObj.SetActive(true);
                _particleObj.GetComponent<AudioSource>().Play();
            break;

            case NameOfParticle.BigBombFired : 
                _particleObj = ObjectPool.Spawn(effectDic[5], roomForParticleTr, initPos, rot);
                _particleObj.SetActive(true);
                _particleObj.GetComponent<TankBigBomb>().InitBullet(tankController);
                _particleObj.GetComponent<AudioSource>().Play();
            break;

            case NameOfParticle.BigBombExplosion : 
                _particleObj = ObjectPool.Spawn(effectDic[6], roomForParticleTr, initPos, rot);
                _particleObj.SetActive(true);
                _particleObj.GetComponent<AudioSource>().Play();
            break;
        }
        
    }
}
