/*
 * Exercises UserDataService against the server that Host runs, either by creating the service
 * directly or by opening the rank panel from the intro. Service builds the component and points
 * its base_url field at Host.serverUrl or a given URL. Call turns a callback request into a
 * blocking one that waits until the callback reports. Account reads the server's record for the
 * current CommonData.UserIdx. Every read or edit of the server's account list here happens under a
 * lock on that list.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Example;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Account sync and ranking through UserDataService as the game joins it, against the game server stand-in.</summary>
public class ServerTests : GameTest
{
    static UserDataService Service(string url = null)
    {
        var service = new GameObject("UserDataService").AddComponent<UserDataService>();
        // base_url is set through Build.Set, and a null url falls back to Host.serverUrl.
        Build.Set(service, "base_url", url ?? Host.serverUrl);
        return service;
    }

    static bool Call(Action<Action<bool>> request)
    {
        // Stays null until the callback runs; Until waits for that, and Value then holds the
        // success flag.
        bool? result = null;
        request(ok => result = ok);
        Until(() => result.HasValue);
        return result.Value;
    }

    /// <summary>
    /// First throws when no account has the current idx, so callers need a registered user.
    /// </summary>
    static Dictionary<string, string> Account() { lock (Host.server.accounts) return Host.server.accounts.First(a => a["idx"] == CommonData.UserIdx.ToString()); }

    [Fact]
    public void FirstStartRegistersAndLaterStartsSendProgress()
    {
        var service = Service();
        // Registering fills a nonzero UserIdx and a token.
        Assert.True(Call(service.AddUserData));
        Assert.NotEqual(0, CommonData.UserIdx);
        Assert.False(string.IsNullOrEmpty(CommonData.UserToken));

        CommonData.UserName = "Ace";
        CommonData.UserCountry = Nations.DE;
        CommonData.metal1Count = 7;
        CommonData.openedSingleLevel = 3;
        CommonFunction.OpenUserTank(NameOfTank.Tiger);
        CommonFunction.SetTankUpgrade(NameOfTank.Tiger, TypeOfUpgrade.Power, 2);
        CommonData.curSelectedUserTank = NameOfTank.Tiger;
        CommonData.singleGameKillTank = 4;
        Assert.True(Call(service.SetUserData));
        var account = Account();
        // Every account field is a string. The nation is stored under language, the opened stage
        // under open_stage and single-player kills under score_single.
        Assert.Equal(("Ace", "DE", "7", "3", "Tiger", "4"), (account["name"], account["language"], account["metal1"], account["open_stage"], account["tank"], account["score_single"]));
        // Owned tanks are stored as JSON text, with each tank's upgrade levels beside its name.
        Assert.Contains("{\"tank\":\"Tiger\",\"power\":\"2\"", account["own_tanks"]);
        // Put back to 0 after the check.
        CommonData.singleGameKillTank = 0;
    }

    [Fact]
    public void SecondAccountSigningInWithTheSameIdGetsTheFirstOnesProgress()
    {
        var service = Service();
        Call(service.AddUserData);
        int first = CommonData.UserIdx;
        CommonData.UserName = "Ace";
        CommonData.openedSingleLevel = 4;
        CommonFunction.OpenUserTank(NameOfTank.Tiger);
        CommonFunction.SetTankUpgrade(NameOfTank.Tiger, TypeOfUpgrade.Armor, 3);
        Call(service.SetUserData);
        // Play Games is authenticated first; LoginSns then stores the id from PLAYGAMES_USER on
        // the account.
        GooglePlayGames.PlayGamesPlatform.Instance.Authenticate(ok => { });
        Assert.True(Call(service.LoginSns));
        Assert.Equal(Environment.GetEnvironmentVariable("PLAYGAMES_USER"), Account()["id"]);

        // The prefs file moves to a path with no file yet, so the next AddUserData registers a
        // second account with a new idx. Signing in with the same Play Games id then brings back
        // the first account's idx, name, stage and Tiger upgrade.
        Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".json"));
        Call(service.AddUserData);
        Assert.NotEqual(first, CommonData.UserIdx);
        Assert.True(Call(service.LoginSns));
        Assert.Equal((first, "Ace", 4), (CommonData.UserIdx, CommonData.UserName, CommonData.openedSingleLevel));
        Assert.True(CommonFunction.IsOwnedUserTank(NameOfTank.Tiger));
        Assert.Equal(3, CommonFunction.GetTankUpgrade(NameOfTank.Tiger, TypeOfUpgrade.Armor));
    }

    [Fact]
    public void RankingListsLocalAndGlobalAccountsBestFirst()
    {
        LoadIntro();
        lock (Host.server.accounts)
        {
            // Copies the player's account with idx 999, a single score of 1000 and language RU, so
            // it ranks first in the global list.
            var best = new Dictionary<string, string>(Account()) { ["idx"] = "999", ["name"] = "Best", ["score_single"] = "1000", ["language"] = "RU" };
            Host.server.accounts.Add(best);
        }
        Click("RankPanel.Init");
        // The wait message shows while the request runs and is gone once GlobalList has rows.
        Assert.Equal("Please, wait a moment", TextOf("SystemMessage/Message"));
        Until(() => Find<Transform>("GlobalList").childCount > 0);
        Assert.Null(UnityEngine.Object.FindObjectsOfType<Transform>().FirstOrDefault(t => t.name == "SystemMessage"));
        var global = Find<Transform>("GlobalList").Cast<Transform>().Select(r => r.GetComponent<UIRankRow>()).ToList();
        var local = Find<Transform>("LocalList").Cast<Transform>().ToList();
        int accounts; lock (Host.server.accounts) accounts = Host.server.accounts.Count;
        // The global list has one row per server account. Best is left out of the local list, and
        // the player's own local row is the one whose rank text is not white.
        Assert.Equal(accounts, global.Count);
        Assert.Equal("Best", global[0].transform.Find<Text>("name").text);
        Assert.DoesNotContain(local, r => r.Find<Text>("name").text == "Best");
        var own = local.Single(r => r.Find<Text>("rank").color != Color.white);
        Assert.Equal(CommonData.UserName, own.Find<Text>("name").text);

        // Reopening after Close must not add rows, so the count still matches the accounts after
        // ten frames.
        Click("Close");
        Click("RankPanel.Init");
        Frames(10);
        Assert.Equal(accounts, Find<Transform>("GlobalList").childCount);
    }

    [Fact]
    public void ServerDownOrRefusingCountsAsFailure()
    {
        string url = Host.serverUrl;
        // The base URL is moved to an address where the ranking request fails; the finally puts it
        // back before the sign-in checks.
        Host.serverUrl = "http://127.0.0.1:9/ttw/";
        try
        {
            // isShowGRAD is set, as closing the cross-promotion leaves it, so the menu is shown.
            CommonData.isShowGRAD = true;
            Load(SceneName.Intro);
            Click("RankPanel.Init");
            // A failed ranking request still removes the wait message and leaves GlobalList empty.
            Until(() => UnityEngine.Object.FindObjectsOfType<Transform>().All(t => t.name != "SystemMessage"));
            Seconds(1);
            Assert.Equal(0, Find<Transform>("GlobalList").childCount);
        }
        finally { Host.serverUrl = url; }
        var service = Service();
        Call(service.AddUserData);
        // With own_tanks removed from the account, the sign-in reports failure and the local
        // Panther stays owned.
        lock (Host.server.accounts) Account().Remove("own_tanks");
        GooglePlayGames.PlayGamesPlatform.Instance.Authenticate(ok => { });
        Assert.False(Call(service.LoginSns));
        Assert.True(CommonFunction.IsOwnedUserTank(NameOfTank.Panther));
        // With UserIdx replaced by 12345, SetUserData reports failure.
        CommonData.UserIdx = 12345;
        Assert.False(Call(service.SetUserData));
    }
}

static class TransformExtensions
{
    /// <summary>
    /// Iterating a Transform yields only its direct children, so deeper objects are not searched.
    /// Returns T from the first child with the name, or null when no child matches.
    /// </summary>
    public static T Find<T>(this Transform t, string name) where T : Component
    {
        foreach (Transform child in t) if (child.name == name) return child.GetComponent<T>();
        return null;
    }
}
