/*
 * Holds game-wide settings: constants for resolution, match timing, upgrade steps and chat
 * colours, names tagged with the app version, and static properties that read and write
 * PlayerPrefs under fixed keys. Each getter supplies a default when its key is absent. Values set
 * through the properties persist across sessions, while the few plain static fields live only in
 * memory. Several boolean settings are stored as integers, and some of them store true as 0.
 */
using UnityEngine;
using System;

public static class CommonData
{
    public const int resolutionX = 1280;
    public const int resolutionY = 720;
    public const float comboMaxSec = 3;

    /// <summary>
    /// Built from Application.version, so the value changes with every build version; for example,
    /// version 1.2 gives "TTW_v1.2".
    /// </summary>
    public static string MULTI_CONNECT_VER = "TTW_v" + Application.version;
    public static string MULTI_ROOM_NAME = "TTW_v" + Application.version;
    public static string MULTI_CHAT_CHANNEL = "TTW_v" + Application.version;

    public const string MULTI_CHAT_APPID = "YOUR_PHOTON_CHAT_APP_ID";
    public const int MULTI_WAIT_SEC = 20;
    public const int MULTI_PLAY_SEC = 420;
	public const float MULTI_RESPAWN_SEC = 3;
    public const int MULTI_MAX_PLAYER = 40;

    public const float POWER_UPGRADE_TIMES = 10F;
    public const float ARMOR_UPGRADE_TIMES = 7F;
    public const float COOLTIME_UPGRADE_TIMES = -0.02F;
    public const int UPGRADE_MAX_LEVEL = 5;

    /// <summary>
    /// In-memory counters that start at 0 on each launch, unlike the PlayerPrefs-backed DestroyTank
    /// totals below.
    /// </summary>
    public static int singleGameKillTank = 0;
    public static int multiGameKillTank = 0;

    public const string blueChatColor = "3500DD7F";
    public const string redChatColor = "DD00007F";

    public static MultiPlayGameMap multiPlayGameMap
    {
        // Stored as the enum's int value, so a missing key yields the member whose value is 0.
        get { return (MultiPlayGameMap)PlayerPrefs.GetInt("multiPlayGameMap", 0); }
        set { PlayerPrefs.SetInt("multiPlayGameMap", (int)value); }
    }

    public static int UserIdx
    {
        get { return PlayerPrefs.GetInt("UserIdx", 0); }
        set { PlayerPrefs.SetInt("UserIdx", value); }
    }
    public static string UserToken
    {
        // Both identity strings pass null as the default for an unset key.
        get { return PlayerPrefs.GetString("UserToken", null); }
        set { PlayerPrefs.SetString("UserToken", value); }
    }
    public static string UserSNSID
    {
        get { return PlayerPrefs.GetString("UserSNSID", null); }
        set { PlayerPrefs.SetString("UserSNSID", value); }
    }
    public static string UserName
    {
        get
        {
            // With no saved name, the getter falls back to the system language followed by "
            // rider"; for example, SystemLanguage.English gives "English rider".
            string countryCode = string.Format("{0} rider", Application.systemLanguage);
            return PlayerPrefs.GetString("UserName", countryCode);
        }
        set { PlayerPrefs.SetString("UserName", value); }
    }
    public static Nations UserCountry
    {
        get
        {
            string countryName = PlayerPrefs.GetString("UserCountry", null);
            Nations nations = Nations.US;

            // A saved string that is not a Nations member leaves the result at US, while no saved
            // value at all derives the nation from the system language.
            if (!string.IsNullOrEmpty(countryName))
            {
                if (Enum.IsDefined(typeof(Nations), countryName))
                {
                    nations = (Nations)Enum.Parse(typeof(Nations), countryName);
                }
            }
            else
            {
                nations = CommonFunction.ToCountryCode(Application.systemLanguage);
            }

            return nations;
        }
        set
        {
            PlayerPrefs.SetString("UserCountry", value.ToString());
        }
    }
    public static int MULTI_PLAY_LEFT_SEC
    {
        get { return PlayerPrefs.GetInt("MULTI_PLAY_LEFT_SEC", 0); }
        set { PlayerPrefs.SetInt("MULTI_PLAY_LEFT_SEC", value); }
    }
    public static GameType CUR_GAME_TYPE
    {
        // Defaults to GameType.Single when the key has never been written.
        get { return (GameType)PlayerPrefs.GetInt("CUR_GAME_TYPE", (int)GameType.Single); }
        set { PlayerPrefs.SetInt("CUR_GAME_TYPE", (int)value); }
    }
    public static int metal1Count
    {
        // New players start with 2 of metal1 and 10 of metal2 until a value is saved.
        get { return PlayerPrefs.GetInt("metal1Count", 2); }
        set { PlayerPrefs.SetInt("metal1Count", value); }
    }
    public static int metal2Count
    {
        get { return PlayerPrefs.GetInt("metal2Count", 10); }
        set { PlayerPrefs.SetInt("metal2Count", value); }
    }
    public static int playGameCnt
    {
        get { return PlayerPrefs.GetInt("playGameCnt", 0); }
        set { PlayerPrefs.SetInt("playGameCnt", value); }
    }
    public static int playSingleGameCnt
    {
        get { return PlayerPrefs.GetInt("playSingleGameCnt", 0); }
        set { PlayerPrefs.SetInt("playSingleGameCnt", value); }
    }
    public static int playMultiGameCnt
    {
        get { return PlayerPrefs.GetInt("playMultiGameCnt", 0); }
        set { PlayerPrefs.SetInt("playMultiGameCnt", value); }
    }
    public static int singleGameClear
    {
        get { return PlayerPrefs.GetInt("singleGameClear", 0); }
        set { PlayerPrefs.SetInt("singleGameClear", value); }
    }
    public static int singleGameFailed
    {
        get { return PlayerPrefs.GetInt("singleGameFailed", 0); }
        set { PlayerPrefs.SetInt("singleGameFailed", value); }
    }
    public static int singleGameDestroyTank
    {
        get { return PlayerPrefs.GetInt("singleGameDestroyTank", 0); }
        set { PlayerPrefs.SetInt("singleGameDestroyTank", value); }
    }
    public static int multiGameDestroyTank
    {
        get { return PlayerPrefs.GetInt("multiGameDestroyTank", 0); }
        set { PlayerPrefs.SetInt("multiGameDestroyTank", value); }
    }
    public static int singleGameDeathCount
    {
        get { return PlayerPrefs.GetInt("singleGameDeathCount", 0); }
        set { PlayerPrefs.SetInt("singleGameDeathCount", value); }
    }
    public static int multiGameDeathCount
    {
        get { return PlayerPrefs.GetInt("multiGameDeathCount", 0); }
        set { PlayerPrefs.SetInt("multiGameDeathCount", value); }
    }
    public static int openedSingleLevel
    {
        // Starts at 1, so the first level is open before any progress is saved.
        get { return PlayerPrefs.GetInt("openedSingleLevel", 1); }
        set { PlayerPrefs.SetInt("openedSingleLevel", value); }
    }
    /// <summary>
    /// Plain in-memory value that is not persisted.
    /// </summary>
    public static int maxSingleLevel = 10;
    public static int curSelectedSingleLevel
    {
        get { return PlayerPrefs.GetInt("lectedSingleLevel", 1); }
        set { PlayerPrefs.SetInt("lectedSingleLevel", value); }
    }

    // 유저가 보유하고 있는 tank 리스트
    public static string ownedUserTankList
    {
        // Kept as a single string whose default holds only the Panther name, so a fresh install
        // owns that one tank.
        get { return PlayerPrefs.GetString("ownedUserTankList", NameOfTank.Panther.ToString()); }
        set { PlayerPrefs.SetString("ownedUserTankList", value); }
    }

    // 싱글 게임을 위해 현재 선택된 tank
    public static NameOfTank curSelectedUserTank
    {
        get
        {
            // Stored as the enum's int, so the default 0 maps to the NameOfTank member with value
            // 0.
            int idx = PlayerPrefs.GetInt("curSelectedUserTank", 0);
            return (NameOfTank)idx;
        }
        set
        {
            PlayerPrefs.SetInt("curSelectedUserTank", (int)value);
        }
    }

    public static bool isAutoFire
    {
        get
        {
            // Stored with 0 meaning true and 1 meaning false, so the default of 1 reads as false
            // until the setter stores true.
            return PlayerPrefs.GetInt("isAutoFire", 1).Equals(0);
        }
        set
        {
            PlayerPrefs.SetInt("isAutoFire", (value.Equals(true)) ? 0 : 1);
        }
    }

    public static bool openedNewTank
    {
        get
        {
            // Unlike isAutoFire, 0 means false here and anything else true, so an unset key reads
            // as true.
            int openedNewTank = PlayerPrefs.GetInt("openedNewTank", 1);
            if (openedNewTank == 0)
            {
                return false;
            }
            else
            {
                return true;
            }
        }
        set
        {
            int convertBoolToInt = (value == false) ? 0 : 1;
            PlayerPrefs.SetInt("openedNewTank", convertBoolToInt);
        }
    }

    public static bool isShowGRAD
    {
        get
        {
            // Uses the same encoding as isAutoFire, where 0 is true, so an unset key reads as
            // false.
            return PlayerPrefs.GetInt("isShowGRAD", 1).Equals(0);
        }
        set
        {
            PlayerPrefs.SetInt("isShowGRAD", (value.Equals(true)) ? 0 : 1);
        }
    }

    public static float MaxBigbombDistance = 12;

    public static string NOADs_PackageName = "kr.co.calvetec.tank_noad";
    public static string NOADs_ProductName = "Tank World War Premium";

    public static string PackageName = "kr.co.calvetec.tank";
    public static string ProductName = "Tank World War";
}
