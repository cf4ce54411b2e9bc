/*
 * Holds a list of achievement observers and pushes each event to them. SetData stores the event
 * type and value and then calls NotifyObservers, which passes that pair to each registered
 * observer's RefreshData. Registration skips an observer whose GetID matches one already listed,
 * so each ID appears at most once; removal is by reference.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// 옵저버 패턴 구현 (공용컴포넌트 이벤트를 전체 옵저버들에게 전달) (Publisher)
/// 
/// </summary>

public class AchEventNotifier : AchEventSubject 
{
    /// <summary>
    /// The last event type and value are kept here, so calling NotifyObservers on its own resends
    /// the most recent event.
    /// </summary>
    private float eventTypeValue;
    private List<AchEventObserver> observers = new List<AchEventObserver>();
    private AchievementEventType eventType = AchievementEventType.None;

    public void NotifyObservers()
    {
        // Walks a copy because an observer may remove itself during RefreshData.
        foreach (AchEventObserver observer in observers.ToArray())
        {
            observer.RefreshData(eventType, eventTypeValue);
        }
    }

    public void SetData(AchievementEventType eventType, float value)
    {
        this.eventType = eventType;
        this.eventTypeValue = value;
        NotifyObservers();
    }

    public void RegistObserver(AchEventObserver observer)
    {
        foreach (AchEventObserver item in observers)
        {
            // IDs are compared rather than references, so a new instance with an already listed ID
            // is silently ignored.
            if(item.GetID().Equals(observer.GetID()))
            {
                return;
            }
        }
        observers.Add(observer);
    }

    public void RemoveObserver(AchEventObserver observer)
    {
        observers.Remove(observer);
    }
    
}
