/*
 * Exchanges player account, progress and ranking data with a game server over HTTP POST and GET
 * through WWWController, reading from and writing into the static CommonData store. Registration
 * (AddUserData) and social login (LoginSns) apply the server's reply to CommonData through
 * SetUserInfo. SetUserData uploads the full local state assembled by AccumulteUserData.
 * GetRankData fetches two ranking lists once and caches them on this instance. Every public method
 * reports its outcome asynchronously through a callback rather than a return value.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;
using System.Linq;


public class UserDataService : MonoBehaviour
{
    /// <summary>
    /// Cached ranking lists; while either is non-null, GetRankData answers from them without
    /// another request.
    /// </summary>
    private List<Rank> localRankList;
    private List<Rank> globalRankList;

    [SerializeField]
    private string base_url = "https://game-server.example:3000/ttw/";

    public void AddUserData(Action<bool> callBack)
    {
        Dictionary<string, string> sendMsg = new Dictionary<string, string>();
        sendMsg.Add("name", CommonData.UserName);
        sendMsg.Add("os", GetOS().ToString());
        sendMsg.Add("language", CommonData.UserCountry.ToString());
        // Sends "1" only when the running product name equals the no-ads product name, otherwise
        // "0".
        sendMsg.Add("is_premium", !Application.productName.Equals(CommonData.NOADs_ProductName) ? "0":"1" );
        {
            string api = string.Format("{0}user/add", base_url);
            WWWController.Instance.SendPost(api, sendMsg,
                                    (JSONObject obj) =>
                                    {
                                        if(obj != null)
                                        {
                                            // A non-null reply still reports false when
                                            // SetUserInfo cannot read every field.
                                            callBack(SetUserInfo(obj));
                                        }
                                        else
                                        {
                                            callBack(false);
                                        }
                                    });
        }
    }

    public void SetUserData(Action<bool> callBack)
    {
        Dictionary<string, string> sendMsg = AccumulteUserData();
        
        {
            string api = string.Format("{0}user/set", base_url);
            WWWController.Instance.SendPost(api, sendMsg,
                                    (JSONObject obj) =>
                                    {
                                        // Only a null reply counts as failure; the reply's content
                                        // is never inspected.
                                        if(obj == null)
                                        {
                                            callBack(false);
                                        }
                                        else
                                        {
                                            callBack(true);
                                        }
                                    });
        }
    }

    public void LoginSns(Action<bool> callBack)
    {
        {
            string api = string.Format("{0}user/loginsns", base_url);

            Dictionary<string, string> sendMsg = new Dictionary<string, string>();
            // Sends the locally stored index and token together with the Play Games user id, so a
            // prior add or login must have filled CommonData.
            sendMsg.Add("idx", CommonData.UserIdx.ToString());
            sendMsg.Add("token", CommonData.UserToken);
            sendMsg.Add("id", GetSNSID());
            sendMsg.Add("os", GetOS().ToString());

            WWWController.Instance.SendPost(api, sendMsg,
                                    (JSONObject obj) =>
                                    {
                                        if(obj == null)
                                        {
                                            callBack(false);
                                            return;
                                        }
                                        // The reply is applied only when "idx" is numeric; a reply
                                        // without a numeric idx still reports success and leaves
                                        // CommonData unchanged.
                                        if(obj["idx"].IsNumber && !SetUserInfo(obj))
                                        {
                                            callBack(false);
                                            return;
                                        }
                                        callBack(true);
                                    });
        }
    }

    private TypeOfOS GetOS()
    {
        // Always reports Android, whatever the device.
        return TypeOfOS.AOS;
    }

    private string GetSNSID()
    {
        return GooglePlayGames.PlayGamesPlatform.Instance.localUser.id;
    }

    //서버로 부터 유저 정보를 받아옴
    private bool SetUserInfo(JSONObject obj)
    {
        try
        {
            // Fields are assigned one by one, so if a later field throws, the earlier ones stay
            // overwritten while the method returns false.
            CommonData.UserIdx = (int)obj["idx"].f;
            CommonData.UserToken = obj["token"].str;
            CommonData.UserName = obj["name"].str;
            CommonData.UserSNSID = obj["id"].str;
            CommonData.openedSingleLevel = (int)obj["open_stage"].f;
            CommonData.metal1Count = (int)obj["metal1"].f;
            CommonData.metal2Count = (int)obj["metal2"].f;
            // "own_tanks" arrives as a string holding JSON with escaped quotes; unescaping lets it
            // be parsed as a list of tank objects.
            var ownTankList = new JSONObject(obj["own_tanks"].str.Replace("\\\"", "\""), -2, false, false);
            // Cleared before re-opening each tank from the reply.
            CommonData.ownedUserTankList = null;
            foreach(var tank in ownTankList.list)
            {
                var tankName = tank["tank"].str;
                // Upgrade levels arrive as strings; int.Parse throws on non-numeric text, which
                // sends control to the catch and makes the whole call return false.
                var power = int.Parse(tank["power"].str);
                var armor = int.Parse(tank["armor"].str);
                var coolTime = int.Parse(tank["coolTime"].str);
                var name = CommonFunction.GetNameOfTankFromString(tankName);
                
                CommonFunction.OpenUserTank(name);
                CommonFunction.SetTankUpgrade(name, TypeOfUpgrade.Power, power);
                CommonFunction.SetTankUpgrade(name, TypeOfUpgrade.Armor, armor);
                CommonFunction.SetTankUpgrade(name, TypeOfUpgrade.CoolTime, coolTime);
            }
            return true;
        }
        catch(Exception e)
        {
            Debug.LogErrorFormat("e:{0}", e.ToString());
            return false;
        }   
    }

    //서버에 보낼 데이터를 정리합니다.
    private Dictionary<string, string> AccumulteUserData()
    {
        // Collects every synced value as a string, matching the flat form fields SendPost takes.
        Dictionary<string, string> sendMsg = new Dictionary<string, string>();
        sendMsg.Add("idx", CommonData.UserIdx.ToString());
        sendMsg.Add("token", CommonData.UserToken);
        sendMsg.Add("language", CommonData.UserCountry.ToString());
        sendMsg.Add("is_premium", !Application.productName.Equals(CommonData.NOADs_ProductName) ? "0":"1" );
        sendMsg.Add("name", CommonData.UserName);
        sendMsg.Add("open_stage", CommonData.openedSingleLevel.ToString());
        sendMsg.Add("single_count", CommonData.playSingleGameCnt.ToString());
        sendMsg.Add("multi_count", CommonData.playMultiGameCnt.ToString());
        sendMsg.Add("metal1", CommonData.metal1Count.ToString());
        sendMsg.Add("metal2", CommonData.metal2Count.ToString());
        JSONObject[] ownTanks = CommonFunction.GetUserOwnedTankJson();
        // The owned-tank array is serialized to a single JSON string, the same shape SetUserInfo
        // unescapes and parses on the way back.
        sendMsg.Add("own_tanks", new JSONObject(ownTanks).ToString());
        sendMsg.Add("tank", CommonData.curSelectedUserTank.ToString());
        sendMsg.Add("score_single", CommonData.singleGameKillTank.ToString());
        sendMsg.Add("score_multi", CommonData.multiGameKillTank.ToString());

        return sendMsg;
    }

    public void GetRankData(Action<bool, List<Rank>, List<Rank>> callBack)
    {
        // After the first successful fetch the cached lists are returned for the lifetime of this
        // component.
        if(localRankList != null || globalRankList !=  null)
        {
            callBack(true, localRankList, globalRankList);
        }
        else
        {
            // The user's country is passed as the nation query parameter.
            string api = string.Format("{0}rank?nation={1}", base_url, CommonData.UserCountry.ToString());
            WWWController.Instance.SendGet(api,
                                            (JSONObject obj) =>
                                            {
                                                if(obj == null)
                                                {
                                                    // On failure the cache stays null, so the next call
                                                    // retries the request.
                                                    callBack(false, null, null);
                                                    return;
                                                }
                                                localRankList = new List<Rank>();
                                                globalRankList = new List<Rank>();
                                                // Whatever the reply holds, ranks are numbered from
                                                // the order of rows under "local" and "global".
                                                localRankList = ParseRankData(RankType.Single, obj["local"].list);
                                                globalRankList = ParseRankData(RankType.Multi, obj["global"].list);
                                                callBack(true, localRankList, globalRankList);
                                            });
        }
    }

    private List<Rank> ParseRankData(RankType rankType, List<JSONObject> rows)
    {
        List<Rank> rankList = new List<Rank>();

        // Rank comes from row position, so a row that fails to parse is skipped but still uses its
        // number: with three rows and the second bad, the result holds ranks 1 and 3.
        for(int i = 0, end = rows.Count ; i < end ; i++)
        {
            try {
                var jsObj = rows[i];

                Rank rank = new Rank();
                rank.rank = i+1;
                rank.name = jsObj["name"].str;
                rank.score= jsObj["score"].n;
                rank.idx = (int)jsObj["idx"].n;
                rank.tank = jsObj["tank"].str;
                // Nation text must match a Nations member name exactly, or Enum.Parse throws and
                // the row is dropped.
                rank.nation = (Nations)Enum.Parse(typeof(Nations), jsObj["nation"].str);
                
                rankList.Add(rank);
            }catch(Exception e){
                Debug.LogErrorFormat("[UserDataService] parserankdata error : {0}", e.ToString());
            }
        }
        return rankList;
    }
}
