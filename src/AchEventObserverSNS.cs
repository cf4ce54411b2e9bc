/*
 * Tracks one achievement for the event notifier and reports its progress to Google Play Games.
 * Init binds the item and, for incremental achievements, turns a percentage back into a count.
 * RefreshData ignores other event types, then either adds to the count or reports 100; a
 * successful report that reaches 100 runs CompleteEevnt. CompleteEevnt tries to reveal the chained
 * next achievement with a zero report and may carry over starting progress. It registers the next
 * item through AchEventListener, and every path that finishes removes this observer from
 * AchEventListener.
 */
using System;
using GooglePlayGames;
using UnityEngine.SocialPlatforms;
using UnityEngine;
using GooglePlayGames.BasicApi;

/// <summary>
/// 업적, 리더보드 갱신을 가진 옵저버 (Obserber)
/// Publisher, Observer패턴
/// </summary>

public class AchEventObserverSNS : AchEventObserver {

    private AchievementItem item;
    private int curCountForIncremental;
    private bool isComplete;

    public void Init(AchievementItem item, float percentage = 0f)
    {
        this.item = item;
        this.isComplete = false;

        if (item.isIncrementAchievement)
        {
            // Example: percentage 40 with reachedOutValue 50 gives (int)(0.4 * 50) = 20 events
            // already counted. The cast truncates, so 39.9 percent of 50 gives 19.
            this.curCountForIncremental = (int)(percentage / 100 * item.reachedOutValue);
        }
    }

    public string GetID()
    {
        return item.achID;
    }

    public bool IsValidType(AchievementEventType type)
    {
        if (item.eventType.Equals(type))
        {
            return true;
        }
        return false;
    }

    public void RefreshData(AchievementEventType type, float val) // AchievementEventType type
    {
        if(!IsValidType(type))
        {
            return;
        }

        float reportValue = 0.0f;
        if (item.isIncrementAchievement)
        {
            // 점진적 증가형 업적
            curCountForIncremental += (int)val;
            // Example: a count of 30 toward a reachedOutValue of 50 reports 60. Once the count
            // passes the target, the reported value exceeds 100.
            reportValue = (float)curCountForIncremental / item.reachedOutValue * 100;
        }
        else
        {
            // 자유달성형 업적 
            reportValue = 100;
        }

        Debug.LogFormat("[업적] 데이터 갱신 {0}, reportValue:{1}", item.achName, reportValue);
        // The callback runs when the platform answers. On failure the observer stays registered,
        // so the next matching event reports again.
        PlayGamesPlatform.Instance.ReportProgress(item.achID, reportValue, success => {
            if (success)
            {
                if (!item.isIncrementAchievement) // 자유달성형 업적
                {
                    CompleteEevnt();
                }
                else // 점진적 증가형 업적의 경우 
                {
                    if (reportValue >= 100)
                        CompleteEevnt();
                }
            }
        });
    }

    public void CompleteEevnt()
    {
        UnityEngine.Debug.LogFormat("[업적] 완료 {0}", item.achName);
        // Without a chained achievement, completing only unregisters this observer.
        if(string.IsNullOrEmpty(item.nextOpenAchID))
        {
            CloseThisObserver();
            return;
        }
        
       AchievementItem nextItem = AchievementDB.GetBaseItemByAchID(item.nextOpenAchID);

        if(nextItem == null)
        {
            CloseThisObserver();
            return;
        }
         
        float reportValue = 0.0f;

        if (item.nextOpenAchValue > 0)
        {
            // Example: nextOpenAchValue 5 against the next item's reachedOutValue 20 gives a
            // starting 25 percent. A value of 0 or less leaves it at 0.
            reportValue = (float)item.nextOpenAchValue / nextItem.reachedOutValue * 100;
        }

        // A report of 0 is used to reveal the next achievement. A failed report is read as the
        // next achievement being already open or absent, and nothing is registered.
        PlayGamesPlatform.Instance.ReportProgress(item.nextOpenAchID, 0, success => {
            UnityEngine.Debug.LogFormat("[업적] 다음 업적 '{0}' 오픈 시도 : {1} ", nextItem.achName, success);
            if (success)
            {
                // 시도한 업적이 오픈이 되어 실제로 갱신된다.
                if (reportValue > 0)
                {
                    PlayGamesPlatform.Instance.ReportProgress(item.nextOpenAchID, reportValue, isSuccess => {
                        UnityEngine.Debug.LogFormat("[업적] 다음 업적 '{0}' 더하기 {1} % 시도 : {2}", nextItem.achName, reportValue, isSuccess);
                        CompleteCallBack(reportValue);
                    });
                }
                else
                {
                    CompleteCallBack(0);
                }
            }
            else
            {
                // 오픈할 업적이 없거나, 이미 공개되어있는 업적.
                CloseThisObserver();
            }
        });
    }

    private void CompleteCallBack(float reportValue)
    {
        // Publisher 에게 등록
        AchievementItem nextItem = AchievementDB.GetBaseItemByAchID(item.nextOpenAchID);
        // Hands the next item and its starting percentage to AchEventListener before this observer
        // removes itself.
        AchEventListener.Instance.RegistAchievement(nextItem, reportValue);
        CloseThisObserver();
    }

    private void CloseThisObserver()
    {
        UnityEngine.Debug.LogFormat("[업적] 옵저버 '{0}' 삭제", item.achName);
        AchEventListener.Instance.RemoveObserver(this);
    }
}
