using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class CommonFunctionTests : GameTest
{
    [Fact]
    public void OwnedTanksRoundTripInTheShapeSetUserInfoReads()
    {
        CommonFunction.OpenUserTank(NameOfTank.Tiger);
        CommonFunction.SetTankUpgrade(NameOfTank.Tiger, TypeOfUpgrade.Armor, 3);
        string json = new JSONObject(CommonFunction.GetUserOwnedTankJson()).ToString();

        CommonData.ownedUserTankList = null;
        Assert.False(CommonFunction.IsOwnedUserTank(NameOfTank.Panther));
        var names = new List<string>();
        foreach (var tank in new JSONObject(json, -2, false, false).list)
        {
            names.Add(tank["tank"].str);
            CommonFunction.OpenUserTank(CommonFunction.GetNameOfTankFromString(tank["tank"].str));
            Assert.Equal(tank["tank"].str == "Tiger" ? 3 : 0, int.Parse(tank["armor"].str));
        }
        Assert.Equal(new[] { "Panther", "Tiger" }, names);
        Assert.True(CommonFunction.IsOwnedUserTank(NameOfTank.Tiger));
        Assert.False(CommonFunction.IsOwnedUserTank(NameOfTank.T34));
    }

    [Fact]
    public void UpgradePriceMaxLevelAndSpending()
    {
        CommonFunction.NeedUpgradeMetal(0, TypeOfUpgrade.Power, out int gold, out int silver, out bool isMax);
        Assert.Equal((0, 5, false), (gold, silver, isMax));
        CommonFunction.NeedUpgradeMetal(CommonData.UPGRADE_MAX_LEVEL, TypeOfUpgrade.Power, out gold, out silver, out isMax);
        Assert.Equal((0, 0, true), (gold, silver, isMax));

        CommonFunction.NeedUpgradeMetal(1, TypeOfUpgrade.Armor, out gold, out silver, out isMax);
        CommonFunction.DoUpgrade(NameOfTank.Panther, TypeOfUpgrade.Armor, gold, silver);
        Assert.Equal((1, 0), (CommonData.metal1Count, CommonData.metal2Count));
        Assert.Equal(1, CommonFunction.GetTankUpgrade(NameOfTank.Panther, TypeOfUpgrade.Armor));
    }

    [Fact]
    public void ComboTableStartsAtTwo()
    {
        CommonFunction.OutIngameComboResult(1, out string text, out NameOfClip voice, out AchievementEventType ach);
        Assert.Null(text);
        Assert.Equal(AchievementEventType.None, ach);
        CommonFunction.OutIngameComboResult(2, out text, out voice, out ach);
        Assert.Equal(("DOUBLE KILL", NameOfClip.DoubleKill, AchievementEventType.DoubleKill), (text, voice, ach));
        CommonFunction.OutIngameComboResult(9, out text, out voice, out ach);
        Assert.Equal(("MULTI KILL", NameOfClip.MultiKill, AchievementEventType.MultiKill), (text, voice, ach));
    }

    [Fact]
    public void NearestEnemyIsOfAnotherTeamAndAlive()
    {
        TankControllerAI Tank(Team team, float z, TankStatus status = TankStatus.isAlive)
        {
            var tc = new GameObject("t").AddComponent<TankControllerAI>();
            tc.tank = new Tank { team = team, tankStatus = status };
            tc.transform.localPosition = new Vector3(0, 0, z);
            return tc;
        }
        var far = Tank(Team.RED, 30);
        var dic = new Dictionary<int, TankController> { [1] = Tank(Team.BLUE, 1), [2] = far, [3] = Tank(Team.RED, 2, TankStatus.isDead) };
        Assert.Same(far.transform, CommonFunction.GetNearestEnermyObject(Team.BLUE, Vector3.zero, dic));
        dic.Remove(2);
        Assert.Null(CommonFunction.GetNearestEnermyObject(Team.BLUE, Vector3.zero, dic));
        Assert.Null(CommonFunction.GetNearestEnermyObject(Team.BLUE, Vector3.zero, null));
    }

    [Fact]
    public void LobbyChatLineRoundTrip()
    {
        string sent = CommonFunction.GetChatMsg(ChatType.Lobby, "hello", null, null, null);
        Assert.Equal("Kim : hello", CommonFunction.ParseChatMsg("Kim", sent));
    }

    [Fact]
    public void InvertedFlagsAndNationFallback()
    {
        Assert.False(CommonData.isAutoFire);
        Assert.False(CommonData.isShowGRAD);
        CommonData.isAutoFire = true;
        Assert.Equal(0, PlayerPrefs.GetInt("isAutoFire", 1));
        Assert.True(CommonData.openedNewTank);

        Application.systemLanguage = SystemLanguage.Japanese;
        Assert.Equal(Nations.JP, CommonData.UserCountry);
        PlayerPrefs.SetString("UserCountry", "Atlantis");
        Assert.Equal(Nations.US, CommonData.UserCountry);
        Application.systemLanguage = SystemLanguage.English;
    }

    [Fact]
    public void PoolReusesARecycledObject()
    {
        var prefab = new GameObject("prefab");
        var first = ObjectPool.Spawn(prefab, null, Vector3.one, Quaternion.identity);
        ObjectPool.Recycle(first);
        Assert.False(first.activeSelf);
        var second = ObjectPool.Spawn(prefab, null, Vector3.zero, Quaternion.identity);
        Assert.Same(first, second);
        Assert.True(second.activeSelf);
        Assert.NotSame(first, ObjectPool.Spawn(prefab, null, Vector3.zero, Quaternion.identity));
    }
}
