/*
 * Achievement test panel that signs in to Play Games when needed and then creates and initializes
 * an achievement observer registry. Its buttons each push one count of an achievement event
 * through the shared event listener. Observers are registered either at start, when already signed
 * in, or from the sign-in callback.
 */
using GooglePlayGames;
using UnityEngine;
using UnityEngine.UI;

public class AchTester : MonoBehaviour
{
    private AchRegistObserver register;

    private void Start()
    {
        if (PlayGamesPlatform.Instance.IsAuthenticated())
        {
            RegistObservers();
        }
    }

    private void RegistObservers()
    {
        register = new AchRegistObserver();
        register.Init();
    }

    public void PressShowOrLogin()
    {
        if (PlayGamesPlatform.Instance.IsAuthenticated() == false)
        {
            PlayGamesPlatform.Instance.Authenticate(success =>
            {
                RegistObservers();
            });
        }
        else
        {
            // Reached only when already signed in, so the first press signs in and a later press
            // opens the achievements screen.
            PlayGamesPlatform.Instance.ShowAchievementsUI();
        }
    }

    public void PressBurstAch()
    {
        // Each test button sends an amount of 1 for its event type.
        AchEventListener.Instance.SendEvent(AchievementEventType.Burst, 1);
    }

    public void PressDeadAch()
    {
        AchEventListener.Instance.SendEvent(AchievementEventType.Dead, 1);
    }

    public void PressFistMissionCompleteAch()
    {
        AchEventListener.Instance.SendEvent(AchievementEventType.Mission1Complete, 1);
    }
}
