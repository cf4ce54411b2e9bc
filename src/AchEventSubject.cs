/// <summary>
/// 업적 이벤트 발행자 (Subject)
/// </summary>
public interface AchEventSubject
{
    void RegistObserver(AchEventObserver observer);
    void RemoveObserver(AchEventObserver observer);
    void NotifyObservers();
}
