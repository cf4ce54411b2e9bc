/*
 * Start prepares effects and the match timer and asks Photon to join or create the room named from
 * the room prefix and the map. When the join arrives, OnJoinedRoom picks a team, publishes team,
 * kill and death as player properties, spawns the networked tank and connects the joystick, turret
 * pad, skill and auto-fire buttons to it. Update waits for that tank, then refreshes the timer and
 * team scores, republishes kill and death when they change and ends the match when time runs out.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Hashtable = ExitGames.Client.Photon.Hashtable;

/// <summary>
/// Multi scene: joins the map's room, spawns this player's tank through Photon and runs the match HUD;
/// GameManager's fields are its HUD.
/// </summary>
public class MultiGameManager : GameManager
{
    private static MultiGameManager instance;
    // 방의 모든 탱크 (주인 id 별)
    public Dictionary<int, TankController> aliveTankDic = new Dictionary<int, TankController>();
    public Image coolTimeImage;
    [SerializeField]
    private string tankPrefabName = "TankMulti";
    [SerializeField]
    private MapInfomer mapInfomer;
    [SerializeField]
    private CameraFollower cameraFollower;
    [SerializeField]
    private UserListPanel userListPanel;
    [SerializeField]
    private MultiResultPanel multiResultPanel;
    [SerializeField]
    private Text showText;
    // NameOfClip 순서
    [SerializeField]
    private AudioClip[] clips;
    private TankControllerMulti userTank;
    private Team team;
    private float startTime;
    private float endTime;
    private bool isGameOver;
    private int usedSkillCount;
    /// <summary>
    /// -1 never equals a real count. SetPlayerProperties replaces both values with 0 on join, and
    /// afterwards they hold whatever was sent last.
    /// </summary>
    private int sentKill = -1;
    private int sentDeath = -1;

    public static MultiGameManager Instance
    {
        get { return instance; }
    }

    private void Awake()
    {
        instance = this;
    }

    private void Start()
    {
        EffectManager.Instance.SetRoomParticleTr(particlePoolTr);
        EffectManager.Instance.SetExpectedTankCountPerOneScene(CommonData.MULTI_MAX_PLAYER);
        startTime = Time.time;
        // The match ends MULTI_PLAY_LEFT_SEC after Start, not after the room is joined.
        endTime = startTime + CommonData.MULTI_PLAY_LEFT_SEC;
        showText.gameObject.SetActive(false);
        SetSkillButton(false);

        RoomOptions roomOptions = new RoomOptions();
        roomOptions.MaxPlayers = (byte)CommonData.MULTI_MAX_PLAYER;
        // The room name ends with the map, so each map has its own room, and the map is also
        // stored as a room property.
        roomOptions.CustomRoomProperties["map"] = CommonData.multiPlayGameMap;
        PhotonNetwork.JoinOrCreateRoom(CommonData.MULTI_ROOM_NAME + CommonData.multiPlayGameMap, roomOptions, TypedLobby.Default);
    }

    public void OnJoinedRoom()
    {
        // 다른 플레이어가 적은 팀으로 들어감
        PhotonPlayer[] others = PhotonNetwork.playerList.Where(p => !p.isLocal).ToArray();
        int blueCount = others.Count(p => Team.BLUE.ToString().Equals(p.customProperties["team"]));
        int redCount = others.Count(p => Team.RED.ToString().Equals(p.customProperties["team"]));
        // Ties go to BLUE: with 2 blue and 2 red other players this player joins BLUE, and with 2
        // blue and 1 red it joins RED. A player without a team property counts for neither side.
        team = (blueCount <= redCount) ? Team.BLUE : Team.RED;
        // Publishes the team before the tank is spawned, with kill and death at 0.
        SetPlayerProperties(0, 0);

        Tank tank = TankDataManager.Instance.GetUserTank();
        // The Photon player ID becomes ownerId, which SetTankParentPool then uses as this tank's
        // key in aliveTankDic.
        tank.ownerId = PhotonNetwork.player.ID;
        tank.gameType = GameType.Multi;
        tank.team = team;

        // Photon spawns the prefab by name, so tankPrefabName must name a prefab Photon can load
        // from Resources. The spawn point depends on the team.
        GameObject tankObject = PhotonNetwork.Instantiate(tankPrefabName, mapInfomer.GetMultiZeroPoint(team), Quaternion.identity, 0);
        userTank = tankObject.GetComponent<TankControllerMulti>();
        tankObject.GetComponent<TankPainter>().SetTankColor(team);
        userTank.Init(tank);
        // Parents the tank under the pool and registers it in aliveTankDic, which feeds the team
        // scores in Update.
        SetTankParentPool(tankObject.transform);

        cameraFollower.SetTargetGameObject(userTank, tankObject.transform, userTank.bulletFirePosTr, userTank.magCameraPosTr);
        moveJoystick.axisEvent += userTank.OnMoveUserTank;
        turretTPad.axisEvent += userTank.OnTurretUserTank;
        SetSkillButtonEvent(skillButton1Object, NameOfSuperSkill.DoubleCannonBall);
        SetSkillButtonEvent(skillButton2Object, NameOfSuperSkill.TripleCannonBall);
        SetSkillButtonEvent(skillButton3Object, NameOfSuperSkill.GuardedMissile);
        SetSkillButtonEvent(skillButton4Object, NameOfSuperSkill.BigBomb);
        SetAutoFireButton();
        userListPanel.Init(PhotonNetwork.playerList);
    }

    private void SetSkillButtonEvent(GameObject skillButtonObject, NameOfSuperSkill skill)
    {
        skillButtonObject.GetComponent<Button>().onClick.AddListener(() =>
        {
            // A press does nothing until curBurstEnermyCountForSkill reaches
            // maxBurstEnermyCountForSkill. A press that fires counts toward usedSkillCount and
            // hides the skill buttons.
            if (userTank.tank.curBurstEnermyCountForSkill < userTank.tank.maxBurstEnermyCountForSkill) return;
            usedSkillCount++;
            userTank.FireSuperSkillAction((int)skill);
            SetSkillButton(false);
        });
    }

    private void SetPlayerProperties(int kill, int death)
    {
        // Remembers what was sent last, so Update only pushes values that changed.
        sentKill = kill;
        sentDeath = death;
        Hashtable properties = new Hashtable();
        properties["team"] = team.ToString();
        properties["kill"] = kill.ToString();
        properties["death"] = death.ToString();
        PhotonNetwork.player.SetCustomProperties(properties);
    }

    private void Update()
    {
        if (userTank == null)
        {
            return;
        }
        // CeilToInt rounds up, so 0.2 seconds left shows as 1, and GameOver runs only once the
        // remaining time is 0 or less. Max keeps the display from going negative.
        int leftSec = Mathf.Max(0, Mathf.CeilToInt(endTime - Time.time));
        SetTimerText(leftSec);
        // A team's score is the sum of kills over its tanks in aliveTankDic, skipping destroyed
        // controllers. It keeps updating after game over, because the isGameOver check comes after
        // it.
        redCountText.text = aliveTankDic.Values.Where(t => t && t.tank.team == Team.RED).Sum(t => t.tank.killCount).ToString();
        blueCountText.text = aliveTankDic.Values.Where(t => t && t.tank.team == Team.BLUE).Sum(t => t.tank.killCount).ToString();

        if (isGameOver)
        {
            return;
        }
        // Properties are set only when a count changes, not every frame.
        if (userTank.tank.killCount != sentKill || userTank.tank.deathCount != sentDeath)
        {
            SetPlayerProperties(userTank.tank.killCount, userTank.tank.deathCount);
        }
        if (leftSec <= 0)
        {
            GameOver();
        }
    }

    private void GameOver()
    {
        // Setting the flag first stops Update from calling GameOver again and makes PressScore do
        // nothing.
        isGameOver = true;
        multiResultPanel.Set(true);
        CommonData.playGameCnt += 1;
        CommonData.playMultiGameCnt += 1;
        AnalyticsManager.SendMultiplayEnd(PhotonNetwork.playerList.Length, (int)(Time.time - startTime), userTank.tank.killCount, false, usedSkillCount);
        PhotonNetwork.LeaveRoom();
    }

    public void OnPhotonPlayerConnected(PhotonPlayer newPlayer)
    {
        userListPanel.Init(PhotonNetwork.playerList);
    }

    public void OnPhotonPlayerDisconnected(PhotonPlayer otherPlayer)
    {
        userListPanel.Init(PhotonNetwork.playerList);
    }

    public void OnPhotonPlayerPropertiesChanged(object[] playerAndUpdatedProps)
    {
        // Property changes can still arrive after leaving the room; the list is rebuilt only while
        // in one.
        if (PhotonNetwork.inRoom)
        {
            userListPanel.Init(PhotonNetwork.playerList);
        }
    }

    public void SetShowTextWithVoice(float delay, string text, NameOfClip clip)
    {
        StartCoroutine(ShowTextWithVoice(delay, text, clip));
    }

    private IEnumerator ShowTextWithVoice(float delay, string text, NameOfClip clip)
    {
        // Waits the delay, shows the text and plays the clip together, then hides the text after 2
        // seconds.
        yield return new WaitForSeconds(delay);
        showText.text = text;
        showText.gameObject.SetActive(true);
        PlaySound(clip);
        yield return new WaitForSeconds(2.0f);
        showText.gameObject.SetActive(false);
    }

    public void SetTankParentPool(Transform tankTr)
    {
        tankTr.SetParent(tankPool);
        TankController tankController = tankTr.GetComponent<TankController>();
        // Keyed by owner id, so registering a tank whose id is already present replaces the older
        // entry.
        aliveTankDic[tankController.tank.ownerId] = tankController;
    }

    public void SetMapMarker(MapMarker mapMarker, Team markerTeam)
    {
        miniMapController.SetMarker(mapMarker, markerTeam);
    }

    public IEnumerator RespawnUserTank()
    {
        // After the respawn delay, moves the tank back to its team's spawn point, resets its
        // rotation and clears the Rigidbody velocity so it does not keep its old momentum.
        yield return new WaitForSeconds(CommonData.MULTI_RESPAWN_SEC);
        userTank.transform.position = mapInfomer.GetMultiZeroPoint(team);
        userTank.transform.rotation = Quaternion.identity;
        userTank.GetComponent<Rigidbody>().velocity = Vector3.zero;
        // Init 은 탱크의 생명 주기를 다시 시작함 (체력, 쿨타임이 가득 참)
        userTank.Init(userTank.tank);
    }

    public void PlaySound(NameOfClip clip)
    {
        buttonAudioSource.clip = clips[(int)clip];
        buttonAudioSource.Play();
    }

    // HUD 버튼들
    public void PressFire()
    {
        if (userTank) userTank.FireCannonAction();
    }

    public void PressJump()
    {
        if (userTank) userTank.Jump();
    }

    public void ToggleAutoFire()
    {
        if (!userTank) return;
        // Flips the saved preference and copies it to the tank so the two stay equal;
        // SetAutoFireButton then shows the new state.
        bool isOn = !CommonData.isAutoFire;
        userTank.tank.isAutoFire = isOn;
        CommonData.isAutoFire = isOn;
        SetAutoFireButton();
    }

    public void SlideMagBar()
    {
        if (userTank) cameraFollower.SetCameraFieldOfView();
    }

    public void PressScore()
    {
        if (isGameOver) return;
        PlaySound(NameOfClip.Button);
        // Set(false) opens the result panel during play, whereas GameOver opens it with Set(true).
        multiResultPanel.Set(false);
    }
}
