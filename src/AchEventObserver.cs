/// <summary>
/// 업적 옵저버 (Observer)
/// </summary>
public interface AchEventObserver
{
    string GetID();
    void RefreshData(AchievementEventType type, float val);
}
