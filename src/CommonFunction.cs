/*
 * Groups stateless helpers shared by the scenes. Tank ownership is kept in
 * CommonData.ownedUserTankList as one comma-joined string of NameOfTank names: IsOwnedUserTank
 * splits it and OpenUserTank appends to it. Upgrade levels are kept in PlayerPrefs under keys
 * built from the tank and the upgrade. GetUserOwnedTankJson combines the two stores, and DoUpgrade
 * spends metal and then raises the stored level by one. The remaining helpers turn game values
 * into text, prices, rewards, unlocks, combo effects or the nearest enemy.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

public static class CommonFunction
{
    // 보유 탱크 리스트의 구분자
    private const char TANK_SEPARATOR = ',';

    /// <summary>
    /// Any language not listed, English included, falls back to Nations.US.
    /// </summary>
    public static Nations ToCountryCode(SystemLanguage language)
    {
        switch (language)
        {
            case SystemLanguage.Japanese: return Nations.JP;
            case SystemLanguage.Russian: return Nations.RU;
            case SystemLanguage.Korean: return Nations.KR;
            case SystemLanguage.Chinese: return Nations.CN;
            case SystemLanguage.German: return Nations.DE;
            case SystemLanguage.French: return Nations.FR;
            case SystemLanguage.Spanish: return Nations.ES;
            default: return Nations.US;
        }
    }

    public static NameOfTank GetNameOfTankFromString(string tankName)
    {
        // Enum.Parse is case-sensitive here and throws for null or for any text that is not a
        // NameOfTank member name.
        return (NameOfTank)Enum.Parse(typeof(NameOfTank), tankName);
    }

    public static bool IsOwnedUserTank(NameOfTank tank)
    {
        // The list is split before matching, so a name only counts when it is a whole entry, never
        // when it is part of a longer name.
        return CommonData.ownedUserTankList.Split(TANK_SEPARATOR).Contains(tank.ToString());
    }

    public static void OpenUserTank(NameOfTank tank)
    {
        if (IsOwnedUserTank(tank)) return;
        string owned = CommonData.ownedUserTankList;
        // A null or empty list becomes just the tank name; otherwise ',' and the name are
        // appended, so "Panther" plus Tiger gives "Panther,Tiger". The ownership check above keeps
        // entries unique.
        CommonData.ownedUserTankList = string.IsNullOrEmpty(owned) ? tank.ToString() : owned + TANK_SEPARATOR + tank;
    }

    public static int GetTankUpgrade(NameOfTank tank, TypeOfUpgrade upgrade)
    {
        // For example, Tiger's Armor level is read from the key "upgrade_Tiger_Armor", and a key
        // that was never set reads as level 0.
        return PlayerPrefs.GetInt(string.Format("upgrade_{0}_{1}", tank, upgrade), 0);
    }

    public static void SetTankUpgrade(NameOfTank tank, TypeOfUpgrade upgrade, int level)
    {
        // The key must be built in the same format as in GetTankUpgrade; otherwise a level is
        // written where it is never read.
        PlayerPrefs.SetInt(string.Format("upgrade_{0}_{1}", tank, upgrade), level);
    }

    // 서버로 보낼 보유 탱크와 업그레이드 (SetUserInfo 가 읽는 모양)
    public static JSONObject[] GetUserOwnedTankJson()
    {
        // Walks NameOfTank in declaration order, so owned tanks come out in that order. Each tank
        // becomes an object with the string fields tank, power, armor and coolTime.
        List<JSONObject> tanks = new List<JSONObject>();
        foreach (NameOfTank tank in Enum.GetValues(typeof(NameOfTank)))
        {
            if (!IsOwnedUserTank(tank)) continue;
            JSONObject obj = new JSONObject();
            obj.AddField("tank", tank.ToString());
            obj.AddField("power", GetTankUpgrade(tank, TypeOfUpgrade.Power).ToString());
            obj.AddField("armor", GetTankUpgrade(tank, TypeOfUpgrade.Armor).ToString());
            obj.AddField("coolTime", GetTankUpgrade(tank, TypeOfUpgrade.CoolTime).ToString());
            tanks.Add(obj);
        }
        return tanks.ToArray();
    }

    /// <summary>
    /// Price of the next level: gold metal equal to the current level, silver metal 5 per next level.
    /// </summary>
    public static void NeedUpgradeMetal(int curLevel, TypeOfUpgrade upgrade, out int metal1, out int metal2, out bool isMaxLevel)
    {
        // At level 3, below the max, the next level costs 3 metal1 and (3 + 1) * 5 = 20 metal2. At
        // or above CommonData.UPGRADE_MAX_LEVEL both prices are 0 and isMaxLevel is true. The
        // upgrade type plays no part in the price.
        isMaxLevel = curLevel >= CommonData.UPGRADE_MAX_LEVEL;
        metal1 = isMaxLevel ? 0 : curLevel;
        metal2 = isMaxLevel ? 0 : (curLevel + 1) * 5;
    }

    public static void DoUpgrade(NameOfTank tank, TypeOfUpgrade upgrade, int metal1, int metal2)
    {
        // Subtracts whatever amounts it is given and raises the level by one without checking
        // balances or the max level, so both the amounts and the limit come from the caller.
        CommonData.metal1Count -= metal1;
        CommonData.metal2Count -= metal2;
        SetTankUpgrade(tank, upgrade, GetTankUpgrade(tank, upgrade) + 1);
    }

    // 첫 탱크 다음의 탱크들은 미션 (탱크 순서 x 2) 을 깨면 열림
    private static int GetOpenMissionForTank(NameOfTank tank)
    {
        // Uses the enum position: Tiger (1) opens at mission 2, T34 at 4, Sherman at 6 and StugIII
        // at 8.
        return (int)tank * 2;
    }

    public static string GetOpenConditionForTank(NameOfTank tank)
    {
        return string.Format("Clear Mission {0} to open", GetOpenMissionForTank(tank));
    }

    public static void SetOpenTankByMission(int level)
    {
        foreach (NameOfTank tank in Enum.GetValues(typeof(NameOfTank)))
        {
            // Panther is skipped. Only a tank whose opening mission equals the cleared level and
            // which is not owned yet gets opened, and each such unlock sets
            // CommonData.openedNewTank, which IntroManager.SetUI reads to show its new-tank
            // notice.
            if (tank != NameOfTank.Panther && GetOpenMissionForTank(tank) == level && !IsOwnedUserTank(tank))
            {
                OpenUserTank(tank);
                CommonData.openedNewTank = true;
            }
        }
    }

    // 마지막 무한 스테이지는 한 대씩 보냄
    public static int GetSingleEnermyCntByLevel(int level)
    {
        // Below the max level the count is (level + 1) / 2 in integer division: levels 1 and 2
        // give 1, levels 3 and 4 give 2, and level 5 gives 3.
        return level >= CommonData.maxSingleLevel ? 1 : (level + 1) / 2;
    }

    public static void GetMaterialBySingleLevel(int level, bool isWin, out int metal1, out int metal2)
    {
        // A win at level 4 pays 4 metal1 and 20 metal2; a loss pays nothing.
        metal1 = isWin ? level : 0;
        metal2 = isWin ? level * 5 : 0;
    }

    public static Sprite GetCountrySprite(Nations nation)
    {
        // Loads from a Resources path built from the lower-cased nation name, for example
        // Nations/kr for KR.
        return Resources.Load<Sprite>(string.Format("Nations/{0}", nation.ToString().ToLower()));
    }

    public static string GetMultiChatChannelName(MultiPlayGameMap gameMap)
    {
        // Gives one channel per map: the chat prefix, an underscore and the map name, for example
        // ending in _Desert.
        return string.Format("{0}_{1}", CommonData.MULTI_CHAT_CHANNEL, gameMap);
    }

    // 로비 채팅은 본문만 보냄 (보낸 사람은 채팅 서버가 붙여줌)
    public static string GetChatMsg(ChatType chatType, string msg, string userName, string teamColor, string nation)
    {
        switch (chatType)
        {
            case ChatType.Lobby:
            default:
                return msg;
        }
    }

    public static string ParseChatMsg(string sender, string msg)
    {
        // For example, a sender "sender" and message "hello" give "sender : hello".
        return string.Format("{0} : {1}", sender, msg);
    }

    public static void OutIngameComboResult(int comboCount, out string comboText, out NameOfClip voice, out AchievementEventType achEvent)
    {
        // These defaults mean "no combo": null text, the Button clip and no achievement. Counts 0
        // and 1 return with them unchanged.
        comboText = null;
        voice = NameOfClip.Button;
        achEvent = AchievementEventType.None;
        switch (comboCount)
        {
            case 0:
            case 1:
                return;
            case 2:
                comboText = "DOUBLE KILL"; voice = NameOfClip.DoubleKill; achEvent = AchievementEventType.DoubleKill;
                break;
            case 3:
                comboText = "TRIPLE KILL"; voice = NameOfClip.TripleKill; achEvent = AchievementEventType.TripleKill;
                break;
            case 4:
                comboText = "QUADRA KILL"; voice = NameOfClip.QuadraKill; achEvent = AchievementEventType.QuadraKill;
                break;
            // Every count above 4 maps to MULTI KILL.
            default:
                comboText = "MULTI KILL"; voice = NameOfClip.MultiKill; achEvent = AchievementEventType.MultiKill;
                break;
        }
    }

    // 다른 팀의 살아있는 탱크 중 가장 가까운 탱크
    public static Transform GetNearestEnermyObject(Team team, Vector3 pos, Dictionary<int, TankController> tankDic)
    {
        if (tankDic == null) return null;
        Transform nearest = null;
        float nearestDistance = float.MaxValue;
        foreach (TankController tankController in tankDic.Values)
        {
            // Skips destroyed controllers (Unity's bool check), tanks on the caller's team and
            // tanks that are not alive.
            if (!tankController || tankController.tank.team == team || tankController.tank.tankStatus != TankStatus.isAlive) continue;
            float distance = Vector3.Distance(pos, tankController.transform.localPosition);
            // Strictly less than, so on a tie the tank met first in the dictionary is kept.
            if (distance < nearestDistance)
            {
                nearestDistance = distance;
                nearest = tankController.transform;
            }
        }
        // Stays null when no tank qualifies.
        return nearest;
    }
}
