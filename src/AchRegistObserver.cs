/*
 * Builds observers from achievements the player already has open. When Play Games is signed in,
 * Init loads the achievement list, and RegistObservers registers through AchEventListener each one
 * known to AchievementDB that is neither hidden nor completed, passing its completion percentage.
 * A flag on the listener makes later loads return without registering.
 */
using GooglePlayGames;
using UnityEngine.SocialPlatforms;
using UnityEngine;

/// <summary>
/// 이미 오픈된 업적 데이터로 옵저버를 생성 
/// </summary>

public class AchRegistObserver{
    public void Init()
    {
        if(PlayGamesPlatform.Instance.IsAuthenticated())
        {
            PlayGamesPlatform.Instance.LoadAchievements(RegistObservers);
        }
    }

    void RegistObservers(IAchievement[] achs)
    {
        if (AchEventListener.Instance.isRegistedObservers)
        {
            return;
        }

        for (int i = 0, length = achs.Length; i < length; ++i)
        {
            IAchievement ach = achs[i];
            AchievementItem item = AchievementDB.GetBaseItemByAchID(ach.id);
            if (   item != null
                && !item.isHidden
                && !ach.completed)
            {
                AchEventListener.Instance.RegistAchievement(item, ach.percentCompleted);
            }
        }
        AchEventListener.Instance.isRegistedObservers = true;
    }
}
