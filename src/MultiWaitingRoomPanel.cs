/*
 * Multiplayer waiting room. Init stores the chosen map, then either connects to Photon or joins
 * the lobby if already connected but outside it. Photon calls the On... handlers by name: reaching
 * the master server joins the lobby, and joining the lobby closes the status message, starts chat
 * for the map and begins a once-per-second countdown. Games run on a fixed 440-second cycle of
 * Photon server time, and the play button appears only once the cycle passes the wait threshold.
 * Failure messages carry a back button that disconnects both Photon and chat.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class MultiWaitingRoomPanel : Photon.MonoBehaviour
{
    public ChatPanel chatPanel;
    public GameObject playButtonObject;
    public Text waitingCountText;
    /// <summary>
    /// Handle to the running countdown coroutine. Null means none is running, and this check keeps
    /// OnEnable and ShowLobbyStatus from starting a second one.
    /// </summary>
    private IEnumerator RefreshLobbyStatusIE;

    /// <summary>
    /// Becomes true once the lobby has been joined, so re-enabling the panel after that restarts
    /// the countdown that OnDisable stopped.
    /// </summary>
    private bool isInit;

    private void Awake()
    {
        playButtonObject.SetActive(false);
    }

    private void OnEnable()
    {
        if (isInit == true && RefreshLobbyStatusIE == null)
        {
            RefreshLobbyStatusIE = RefreshLobbyStatus();
            StartCoroutine(RefreshLobbyStatusIE);
        }
    }

    private void OnDisable()
    {
        // Stopping the coroutine and clearing the handle lets OnEnable start a fresh countdown
        // later.
        if (RefreshLobbyStatusIE != null)
        {
            StopCoroutine(RefreshLobbyStatusIE);
            RefreshLobbyStatusIE = null;
        }
    }

    private void ShowDebug(string msg)
    {
    }

    private void Disclose()
    {
        DisconnectPhoton();
        chatPanel.DisconnectChat();
        ClearUI();
    }

    public void Init(MultiPlayGameMap gameMap)
    {
        // The map is stored first because chat setup and the room-list filter read it once the
        // lobby is joined.
        CommonData.multiPlayGameMap = gameMap;
        // When already connected and inside the lobby, no call is made, so no new lobby-join
        // callback follows.
        if (PhotonNetwork.connected == false)
            ConnectToPhoton();
        else
            if (PhotonNetwork.insideLobby == false) JumpToLobby();
    }

    //
    // PHOTON
    //
    /// <summary>
    ///     Capsule 현재 이름이랑 같게 설정
    /// </summary>
    private void SetPlayerProperty()
    {
        PhotonNetwork.player.NickName = CommonData.UserName;
    }

    private void ConnectToPhoton()
    {
        ShowDebug("ConnectToPhoton");
        SetPlayerProperty();
        ShowSystemMessage("Connecting To Server", false);
        // Automatic lobby joining is off, so OnConnectedToMaster joins the lobby explicitly.
        PhotonNetwork.autoJoinLobby = false;
        // Photon uses this version string to keep clients of different versions apart.
        PhotonNetwork.ConnectUsingSettings(CommonData.MULTI_CONNECT_VER);
    }

    private void JumpToLobby()
    {
        ShowSystemMessage("Connecting To Lobby");
        PhotonNetwork.JoinLobby(TypedLobby.Default);
    }

    private int GetServerTime()
    {
        // Photon server time is shared by all clients, so every player sees the same phase. For
        // example, 1000.7 truncates to 1000, and 1000 % 440 = 120 seconds into the cycle.
        var gameStartTime = (int) PhotonNetwork.time;

        //440초 (7분 20초) 마다 게임 시작
        var remainTime = gameStartTime % 440;
        return remainTime;
    }

    private void ConnectChat()
    {
        chatPanel.Init(CommonData.multiPlayGameMap);
    }

    private void ShowLobbyStatus()
    {
        // Any running countdown is stopped first, so rejoining the lobby never leaves two
        // coroutines writing the same text.
        if (RefreshLobbyStatusIE != null) StopCoroutine(RefreshLobbyStatusIE);
        RefreshLobbyStatusIE = RefreshLobbyStatus();
        StartCoroutine(RefreshLobbyStatusIE);
        isInit = true;
    }

    private IEnumerator RefreshLobbyStatus()
    {
        while (true)
        {
            var sec = GetServerTime();

            // Below the threshold a countdown is shown, and from the threshold to the end of the
            // cycle play is allowed. If the threshold were 300, second 120 would show 180 SEC
            // LEFT.
            if (sec >= CommonData.MULTI_WAIT_SEC)
            {
                // 게임 플레이 가능
                ShowDebug("시작해도 됨 시간 : " + (440 - GetServerTime()));
                playButtonObject.SetActive(true);
                // Rooms whose map property equals the chosen map replace the default text with
                // their player count. If several rooms match, the last one wins.
                var rooms = PhotonNetwork.GetRoomList();
                waitingCountText.text = "Let's Play";
                for (int i = 0, len = rooms.Length; i < len; i++)
                {
                    var room = rooms[i];
                    var roomMap = (MultiPlayGameMap) room.CustomProperties["map"];
                    if (roomMap == CommonData.multiPlayGameMap)
                        waitingCountText.text = string.Format("{0} Players are playing now", room.PlayerCount,
                            room.MaxPlayers);
                }
            }
            else
            {
                // 스타트 카운트 표시
                var startCounter = CommonData.MULTI_WAIT_SEC - sec;
                waitingCountText.text = string.Format("{0} SEC LEFT", startCounter);
                playButtonObject.SetActive(false);
            }

            yield return new WaitForSeconds(1);
        }
    }

    public void JumpToMultiPlay()
    {
        IntroManager.Instance.PlaySound(NameOfClip.Button);
        ClearUI();
        // The seconds left in the current cycle are handed to the multiplayer scene; at second 400
        // this stores 40.
        CommonData.MULTI_PLAY_LEFT_SEC = 440 - GetServerTime();
        PopupCanvas.Instance.ChangeScene(SceneName.Multi);
    }

    private void ShowSystemMessage(string content, bool isButtonShow = true)
    {
        // Every system message gets the same back action, which disconnects Photon and chat and
        // clears this panel. Passing false hides that button, as happens while connecting.
        PopupCanvas.Instance.InitSystemMessage(content, () => { PressBackButton(); }, isButtonShow, "Back To Menu");
    }

    private void CloseSystemMessage()
    {
        PopupCanvas.Instance.CloseSystemMessage();
    }

    private void PressBackButton()
    {
        Disclose();
    }

    private void ClearUI()
    {
        playButtonObject.SetActive(false);
        CloseSystemMessage();
    }

    private void DisconnectPhoton()
    {
        // Disconnect is skipped when there is no connection, for example after a failed connect.
        if (PhotonNetwork.connected == true) PhotonNetwork.Disconnect();
    }

    //
    // ----- 포톤 절 옵저빙 가능 시점
    //
    public void OnConnectedToPhoton()
    {
        ShowDebug("OnConnectedToPhoton()");
    }

    public void OnConnectedToMaster()
    {
        ShowDebug("OnConnectedToMaster()");
        // This is where the lobby join happens, because autoJoinLobby was turned off before
        // connecting.
        JumpToLobby();
    }

    public void OnLeftRoom()
    {
        ShowDebug("OnLeftRoom()");
    }

    public void OnMasterClientSwitched(PhotonPlayer newMasterClient)
    {
        ShowDebug("OnMasterClientSwitched()");
    }

    public void OnPhotonCreateRoomFailed(object[] codeAndMsg)
    {
        ShowDebug("OnPhotonCreateRoomFailed()");
        ShowSystemMessage("Failed To Crate Room");
    }

    public void OnPhotonJoinRoomFailed(object[] codeAndMsg)
    {
        ShowDebug("OnPhotonJoinRoomFailed()");
        ShowSystemMessage("Failed To Join Room");
    }

    public void OnCreatedRoom()
    {
        ShowDebug("OnCreatedRoom()");
    }

    public void OnJoinedLobby()
    {
        ShowDebug("OnJoinedLobby()");
        // Closes the Connecting To Lobby message, then starts chat and the countdown.
        // ShowLobbyStatus also marks the panel as initialized.
        CloseSystemMessage();
        ConnectChat();
        ShowLobbyStatus();
    }

    public void OnLeftLobby()
    {
        ShowDebug("OnLeftLobby()");
    }

    public void OnFailedToConnect(NetworkConnectionError error)
    {
        ShowDebug(error.ToString());
    }

    public void OnFailedToConnectToMasterServer(NetworkConnectionError error)
    {
        ShowDebug(error.ToString());
    }

    public void OnFailedToConnectToPhoton(DisconnectCause cause)
    {
        ShowDebug("OnFailedToConnectToPhoton()");
        // Connection failures leave the user on a message whose back button disconnects and clears
        // the panel.
        ShowSystemMessage("Failed To Connect To Server. Pease Try Again.");
    }

    public void OnDisconnectedFromPhoton()
    {
        ShowDebug("OnDisconnectedFromPhoton()");
    }

    public void OnConnectionFail(DisconnectCause cause)
    {
        ShowDebug("OnConnectionFail()");
        ShowSystemMessage("Failed To Connect To Server. Pease Try Again.");
    }

    public void OnPhotonInstantiate(PhotonMessageInfo info)
    {
        ShowDebug("OnPhotonInstantiate()");
    }

    public void OnReceivedRoomListUpdate()
    {
        ShowDebug("OnReceivedRoomListUpdate()");
    }

    public void OnJoinedRoom()
    {
        ShowDebug("OnJoinedRoom()");
    }

    public void OnPhotonPlayerConnected(PhotonPlayer newPlayer)
    {
        ShowDebug("OnPhotonPlayerConnected()");
    }

    public void OnPhotonPlayerDisconnected(PhotonPlayer otherPlayer)
    {
        ShowDebug("OnPhotonPlayerDisconnected()");
    }

    public void OnPhotonRandomJoinFailed(object[] codeAndMsg)
    {
        ShowDebug("OnPhotonRandomJoinFailed()");

        ShowSystemMessage("Random Join Failed. Pease Try Again.");
    }

    public void OnPhotonMaxCccuReached()
    {
        ShowSystemMessage("Server Reached MAX CCU. Please Try Again.");
        ShowDebug("OnPhotonMaxCccuReached()");
    }

    public void OnPhotonPlayerPropertiesChanged(object[] playerAndUpdatedProps)
    {
        ShowDebug("OnPhotonPlayerPropertiesChanged()");
    }

    public void OnUpdatedFriendList()
    {
        ShowDebug("OnUpdatedFriendList()");
    }

    public void OnCustomAuthenticationFailed(string debugMessage)
    {
        ShowDebug("OnCustomAuthenticationFailed()");
        ShowSystemMessage("Failed To Authorization");
    }

    public void OnOwnershipRequest(object[] viewAndPlayer)
    {
        ShowDebug("OnOwnershipRequest()");
    }

    public void OnLobbyStatisticsUpdate()
    {
        ShowDebug("OnLobbyStatisticsUpdate()");
    }
}
