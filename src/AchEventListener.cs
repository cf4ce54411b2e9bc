/// <summary>
/// 게임 안의 업적 이벤트를 하나의 AchEventNotifier 로 보냄 (싱글톤)
/// </summary>
public class AchEventListener
{
    private static AchEventListener instance;
    private AchEventNotifier notifier = new AchEventNotifier();

    // AchRegistObserver 가 한 번만 등록하도록 함
    public bool isRegistedObservers;

    public static AchEventListener Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new AchEventListener();
            }
            return instance;
        }
    }

    public void SendEvent(AchievementEventType eventType, float value = 1)
    {
        notifier.SetData(eventType, value);
    }

    // percentage is 0 to 100
    public void RegistAchievement(AchievementItem item, double percentage)
    {
        AchEventObserverSNS observer = new AchEventObserverSNS();
        observer.Init(item, (float)percentage);
        notifier.RegistObserver(observer);
    }

    public void RemoveObserver(AchEventObserver observer)
    {
        notifier.RemoveObserver(observer);
    }
}
