using System;
using System.IO;
using System.Linq;
using Example;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts from a fresh engine and its own PlayerPrefs file, with the host set up as the start does.</summary>
public abstract class GameTest : IDisposable
{
    protected GameTest()
    {
        Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".json"));
        Environment.SetEnvironmentVariable("PLAYGAMES_USER", Guid.NewGuid().ToString());
        Engine.Reset();
        PhotonNetwork.Disconnect();
        typeof(AchEventListener).GetField("instance", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, null);
        if (Host.serverUrl == null) Host.Setup();
        typeof(GooglePlayGames.PlayGamesPlatform).GetField("signedIn", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(GooglePlayGames.PlayGamesPlatform.Instance, false);
        GooglePlayGames.PlayGamesPlatform.Instance.DefineAchievements(AchievementDB.items.Select(i => new System.Collections.Generic.KeyValuePair<string, bool>(i.achID, i.isHidden)));
    }

    public void Dispose() { Engine.Reset(); }

    protected static void Frames(int count) { for (int i = 0; i < count; i++) Engine.Frame(); }
    protected static void Seconds(float seconds) { Frames((int)Math.Ceiling(seconds * 30)); }

    /// <summary>Runs frames until the condition holds (the game server answers on another thread).</summary>
    protected static void Until(Func<bool> condition, float seconds = 5)
    {
        var end = DateTime.Now.AddSeconds(seconds);
        while (!condition() && DateTime.Now < end) { Engine.Frame(); System.Threading.Thread.Sleep(5); }
        Assert.True(condition(), "condition not reached");
    }

    protected static void Load(SceneName scene)
    {
        SceneManager.LoadSceneAsync(scene.ToString());
        Frames(6);
    }

    /// <summary>The Intro scene once its account sync and Play Games sign-in are done.</summary>
    protected static void LoadIntro(bool adSeen = true)
    {
        CommonData.isShowGRAD = adSeen;
        Load(SceneName.Intro);
        Until(() => CommonData.UserSNSID == Environment.GetEnvironmentVariable("PLAYGAMES_USER"));
    }

    /// <summary>The Multi scene as the waiting room leaves it: connected, game type Multi, seconds left in the cycle.</summary>
    protected static void LoadMulti(int leftSec = 300)
    {
        PhotonNetwork.ConnectUsingSettings(CommonData.MULTI_CONNECT_VER);
        CommonData.CUR_GAME_TYPE = GameType.Multi;
        CommonData.MULTI_PLAY_LEFT_SEC = leftSec;
        Load(SceneName.Multi);
        Frames(2);
    }

    /// <summary>What the game prints while the action runs (analytics events, Play Games' list).</summary>
    protected static string Printed(Action action)
    {
        var output = Console.Out;
        var captured = new StringWriter();
        Console.SetOut(captured);
        try { action(); } finally { Console.SetOut(output); }
        return captured.ToString();
    }

    protected static T Find<T>(string name) where T : Component { return Program.Find<T>(name); }
    protected static void Click(string name) { Find<Button>(name).onClick.Invoke(); Frames(1); }
    protected static string TextOf(string name) { return Find<Text>(name).text; }
}
