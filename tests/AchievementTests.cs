using System.Linq;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using Xunit;

/// <summary>Achievements against the Play Games stand-in, and the analytics events.</summary>
public class AchievementTests : GameTest
{
    static double Percent(string id)
    {
        IAchievement[] all = null;
        PlayGamesPlatform.Instance.LoadAchievements(a => all = a);
        // This works only if LoadAchievements calls back before it returns; otherwise all is still
        // null here and the lookup throws.
        return all.First(a => a.id == id).percentCompleted;
    }

    static AchTester SignInWithAchTester()
    {
        var tester = new GameObject("AchTester").AddComponent<AchTester>();
        Frames(1);
        tester.PressShowOrLogin();
        return tester;
    }

    [Fact]
    public void SignInRegistersVisibleAchievementsThenShowsThem()
    {
        var tester = SignInWithAchTester();
        tester.PressBurstAch();
        Assert.Equal(10, Percent("ach_burst_10"));
        Assert.Equal(0, Percent("ach_burst_50"));
        // Now that the player is signed in, pressing the same button prints the list, where
        // ach_burst_50 appears at 0% and marked hidden.
        string shown = Printed(tester.PressShowOrLogin);
        Assert.Contains("ach_burst_10: 10%", shown);
        Assert.Contains("ach_burst_50: 0% (hidden)", shown);
    }

    [Fact]
    public void EventsMoveAchievementsAndCompletionRevealsTheNextOfTheChain()
    {
        var tester = SignInWithAchTester();
        tester.PressDeadAch();
        tester.PressFistMissionCompleteAch();
        Assert.Equal((10, 100), (Percent("ach_dead_10"), Percent("ach_mission_1")));
        for (int i = 0; i < 10; i++) tester.PressBurstAch();
        // Ten bursts fill ach_burst_10 to 100, and ach_burst_50 shows 20, which is 10 of 50; the
        // eleventh burst below gives 22 (11 of 50), while the completed one stays at 100.
        Assert.Equal((100, 20), (Percent("ach_burst_10"), Percent("ach_burst_50")));
        tester.PressBurstAch();
        Assert.Equal(22, Percent("ach_burst_50"));
        Assert.Equal(100, Percent("ach_burst_10"));
    }

    [Fact]
    public void PlayingAStageSendsTheSameEvents()
    {
        SignInWithAchTester();
        CommonData.curSelectedSingleLevel = 1;
        Load(SceneName.Single);
        Frames(1);
        var user = SingleGameManager.Instance.aliveTankDic.Values.OfType<TankControllerUser>().First();
        var enemy = SingleGameManager.Instance.aliveTankDic.Values.OfType<TankControllerAI>().First();
        // With ATT 1000 and the enemy 10 units straight ahead, the one cannon shot is expected to
        // destroy it, as the Destroy Tank Count of 1 checks.
        user.tank.ATT = 1000;
        enemy.transform.position = user.transform.position + user.transform.forward * 10;
        string printed = Printed(() => { user.FireCannon(); Seconds(0.5f); });
        Assert.Equal((10, 100), (Percent("ach_burst_10"), Percent("ach_mission_1")));
        Assert.Contains("[Analytics] SinglePlay {Stage: 1, Stage Complete: True, Play Time (sec): 0, Destroy Tank Count: 1, Quit Forcely: False", printed);
    }

    [Fact]
    public void AnalyticsTellHowTheIntroAndTheMatchesEnd()
    {
        CommonData.isShowGRAD = false;
        string printed = Printed(() => { LoadIntro(false); Click("GoPlayStore"); });
        Assert.Contains("[Analytics] GRAD {GRADType: Opend}", printed);
        Assert.Contains("[Analytics] GRAD {GRADType: Clicked}", printed);
        Assert.Contains("[Analytics] Intro {Quit Forcely: True}", Printed(Application.Quit));
        // Quit left isQuitting true, so it is reset before the intro is left the normal way.
        Application.isQuitting = false;
        Assert.Contains("[Analytics] Intro {Quit Forcely: False}", Printed(() => { IntroManager.Instance.MoveToSinglePlay(1); Frames(5); }));
        Assert.Contains("[Analytics] SinglePlay {Stage: 1, Stage Complete: False, Play Time (sec): 0, Destroy Tank Count: 0, Quit Forcely: True",
            Printed(() => { Frames(1); SingleGameManager.Instance.singleMenuPanel.PressLeave(); Frames(6); }));
        Assert.Contains("[Analytics] Intro {Quit Forcely: False}", Printed(() =>
        {
            Click("PressMultiPlay");
            Frames(3);
            Object.FindObjectOfType<MultiWaitingRoomPanel>().JumpToMultiPlay();
            // With one second left in the multi cycle, the 1.5 seconds below end the match, and
            // the event reports a play time of 1.
            CommonData.MULTI_PLAY_LEFT_SEC = 1;
            Frames(6);
        }));
        Assert.Contains("[Analytics] MultiPlay {Player Count: 1, Play Time (sec): 1,", Printed(() => Seconds(1.5f)));
    }
}
