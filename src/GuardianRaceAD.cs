/*
 * Promo window that logs analytics events when it is opened, clicked or closed. Either button sets
 * the shown flag in shared data, then hides the window and reactivates the intro menu.
 */
using UnityEngine;

public class GuardianRaceAD : MonoBehaviour
{
    private void Awake()
    {
        AnalyticsManager.SendGRAD(AnalyticsManager.GRADType.Opend);
    }

    public void GoPlayStore()
    {
        CommonData.isShowGRAD = true;
        AnalyticsManager.SendGRAD(AnalyticsManager.GRADType.Clicked);
        // Launch the app store link
        Application.OpenURL("market://details?id=com.SylaNex.GuardianRace" + "&referrer=tank");
        // The window closes right after launching the store link, so the intro menu is showing
        // when the user comes back.
        CloseWindow();
    }

    public void PressClose()
    {
        CommonData.isShowGRAD = true;
        AnalyticsManager.SendGRAD(AnalyticsManager.GRADType.Closed);
        CloseWindow();
    }

    private void CloseWindow()
    {
        IntroManager.Instance.menuObject.SetActive(true);
        gameObject.SetActive(false);
    }
}
