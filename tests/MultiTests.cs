/*
 * Covers multiplayer from the intro's PressMultiPlay button through the waiting room and chat to a
 * running match. Mgm and Own reach the match manager and the local player's tank, found in
 * aliveTankDic by the Photon player ID. Listener acts as a second chat client that records what it
 * hears. Remote and Packet create other players' tanks locally and feed them the values a
 * serialized update carries. LoadMulti's argument sets the match time, as the timer checks show.
 */
using System.Linq;
using ExitGames.Client.Photon;
using ExitGames.Client.Photon.Chat;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>The waiting room, chat and match, through the scenes as the start builds them.</summary>
public class MultiTests : GameTest
{
    static MultiGameManager Mgm { get { return MultiGameManager.Instance; } }
    static TankControllerMulti Own() { return Mgm.aliveTankDic[PhotonNetwork.player.ID] as TankControllerMulti; }
    static bool Active(string name) { return Object.FindObjectsOfType<Transform>().Any(t => t.name == name); }

    /// <summary>
    /// Keeps only the first sender and message of each delivery, appended as "sender:message;", so
    /// a test can compare the whole chat log as one string.
    /// </summary>
    class Listener : IChatClientListener
    {
        public string lines = "";
        public void DebugReturn(DebugLevel level, string message) { }
        public void OnDisconnected() { }
        public void OnConnected() { }
        public void OnChatStateChange(ChatState state) { }
        public void OnGetMessages(string channelName, string[] senders, object[] messages) { lines += senders[0] + ":" + messages[0] + ";"; }
        public void OnPrivateMessage(string sender, object message, string channelName) { }
        public void OnSubscribed(string[] channels, bool[] results) { }
        public void OnUnsubscribed(string[] channels) { }
        public void OnStatusUpdate(string user, int status, bool gotMessage, object message) { }
    }

    [Fact]
    public void WaitingRoomConnectsThenShowsTheCycle()
    {
        LoadIntro();
        Find<Button>("PressMultiPlay").onClick.Invoke();
        Assert.Equal("Connecting To Server", TextOf("SystemMessage/Message"));
        // The expected label follows PhotonNetwork.time modulo 440. Below second 20 it counts down
        // with JumpToMultiPlay hidden; for example, second 7 gives "13 SEC LEFT". From second 20
        // on it reads "Let's Play" with the button shown.
        string Expected(int sec) { return sec < 20 ? string.Format("{0} SEC LEFT", 20 - sec) : "Let's Play"; }
        // Time is sampled before and after the four connecting frames, and either pair is
        // accepted, because the second can change while the frames run.
        int before = (int)PhotonNetwork.time % 440;
        Frames(4);
        int after = (int)PhotonNetwork.time % 440;
        Assert.True(PhotonNetwork.insideLobby);
        Assert.True(Active("ChatInput"));
        Assert.Contains((TextOf("WaitingCount"), Active("JumpToMultiPlay")), new[] { (Expected(before), before >= 20), (Expected(after), after >= 20) });
        Assert.Equal(GameType.Multi, CommonData.CUR_GAME_TYPE);

        PhotonNetwork.Disconnect();
        // With the server unreachable, a fresh Init must fail and offer the way back. The finally
        // restores reachability for the tests that follow.
        PhotonNetwork.serverReachable = false;
        try
        {
            // chatClient is private, so it is read by reflection. It is set while the failure
            // message shows and null once the close button is pressed.
            var chat = typeof(ChatPanel).GetField("chatClient", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
            var chatPanel = Object.FindObjectOfType<ChatPanel>();
            Object.FindObjectOfType<MultiWaitingRoomPanel>().Init(MultiPlayGameMap.Desert);
            Frames(2);
            Assert.Equal("Failed To Connect To Server. Pease Try Again.", TextOf("SystemMessage/Message"));
            Assert.Equal("Back To Menu", TextOf("SystemMessage/PressCloseButton/Label"));
            Assert.NotNull(chat.GetValue(chatPanel));
            Click("SystemMessage/PressCloseButton");
            Assert.Null(chat.GetValue(chatPanel));
        }
        finally { PhotonNetwork.serverReachable = true; }
    }

    [Fact]
    public void ChatLinesReachEveryClientOnTheMapsChannel()
    {
        LoadIntro();
        var input = Find<InputField>("ChatInput") ;
        // Find gives null for ChatInput at the menu; the field appears only after entering
        // multiplayer.
        Assert.Null(input);
        Click("PressMultiPlay");
        Frames(4);
        var other = new Listener();
        var client = new ChatClient(other);
        // A second client with the same app ID and version, named "Other", joins the Desert
        // channel, and Service pumps its connection. The player's ChatText shows its line as "name
        // : text".
        client.Connect(CommonData.MULTI_CHAT_APPID, CommonData.MULTI_CONNECT_VER, new AuthenticationValues("Other"));
        client.Service();
        client.Subscribe(new[] { CommonFunction.GetMultiChatChannelName(MultiPlayGameMap.Desert) });
        client.PublishMessage(CommonFunction.GetMultiChatChannelName(MultiPlayGameMap.Desert), "hi");
        Frames(1);
        Assert.EndsWith("Other : hi", TextOf("ChatText"));

        input = Find<InputField>("ChatInput");
        // An empty submit goes first. The listener's log holds only "hi" and "hello", so nothing
        // was sent for it.
        input.text = "";
        Click("PressChatSubmitButton");
        input.text = "hello";
        Click("PressChatSubmitButton");
        client.Service();
        Assert.Equal("Other:hi;English rider:hello;", other.lines);
        Assert.EndsWith("English rider : hello", TextOf("ChatText"));

        // After both sides disconnect, the panel is re-initialised and a message is submitted with
        // no frames in between. This plays the error clip.
        client.Disconnect();
        Object.FindObjectOfType<ChatPanel>().DisconnectChat();
        Object.FindObjectOfType<ChatPanel>().Init(MultiPlayGameMap.Desert);
        input.gameObject.SetActive(true);
        input.text = "again";
        Click("PressChatSubmitButton");
        Assert.Equal("ButtonError", IntroManager.Instance.GetComponent<AudioSource>().clip.name);
    }

    [Fact]
    public void MatchJoinsTheRoomAndSpawnsTheUpgradedTankOnItsTeamsPoint()
    {
        // Armor level 2 on the Panther is expected to give 114 maximum HP once spawned.
        CommonFunction.SetTankUpgrade(NameOfTank.Panther, TypeOfUpgrade.Armor, 2);
        // 125 seconds shows on the match timer as "02:05", that is 2 minutes and 5 seconds.
        LoadMulti(125);
        Assert.True(PhotonNetwork.inRoom);
        Assert.Equal(MultiPlayGameMap.Desert, PhotonNetwork.room.CustomProperties["map"]);
        var tank = Own();
        Assert.Equal((NameOfTank.Panther, 114f, Team.BLUE), (tank.tank.nameOfTank, tank.tank.maxHP, tank.tank.team));
        // The blue spawn is expected at z -40, compared to one decimal place.
        Assert.Equal(-40, tank.transform.position.z, 1);
        // Photon player properties hold team, kills and deaths as strings.
        Assert.Equal(("BLUE", "0", "0"), ((string)PhotonNetwork.player.customProperties["team"], (string)PhotonNetwork.player.customProperties["kill"], (string)PhotonNetwork.player.customProperties["death"]));
        Assert.Equal("English rider", TextOf("BlueGrid/Row1/Name"));
        Assert.Equal("02:05", TextOf("Timer"));
    }

    [Fact]
    public void MatchControlsDriveTheTank()
    {
        LoadMulti();
        var tank = Own();
        Click("PressFire");
        // One press spawns exactly one bullet; the jump is checked two frames later by height
        // alone.
        Assert.Single(Object.FindObjectsOfType<TankBullet>());
        float y = tank.transform.position.y;
        Click("PressJump");
        Frames(2);
        Assert.True(tank.transform.position.y > y);
        Click("ToggleAutoFire");
        Assert.True(tank.tank.isAutoFire);
        Find<Slider>("MagSlider").value = 0.5f;
        // Half zoom gives a field of view of 5.5 to three decimals. The single-player test gets 1
        // at full zoom and 60 at none, so the mapping is not linear.
        Assert.Equal(5.5f, Object.FindObjectOfType<Camera>().fieldOfView, 3);

        // Filling the kill bank and waiting a frame lets the skill button appear, and firing the
        // skill hides it again.
        tank.tank.curBurstEnermyCountForSkill = tank.tank.maxBurstEnermyCountForSkill;
        Frames(1);
        Click("FireSuperSkillAction.BigBomb");
        Assert.Single(Object.FindObjectsOfType<TankBigBomb>());
        Assert.False(Active("FireSuperSkillAction.BigBomb"));
        // Half HP shows on the HP slider as 0.5 after one frame.
        tank.tank.curHP = tank.tank.maxHP / 2;
        Frames(1);
        Assert.Equal(0.5f, Find<Slider>("HPSlider").value);
    }

    static TankControllerMulti Remote(int owner, Team team, Vector3 position, int kills = 0)
    {
        // Copies the TankMulti prefab and sets its PhotonView owner to the given player number.
        // One incoming packet then gives it its state.
        var remote = Object.Instantiate(Resources.Load<GameObject>("TankMulti")).GetComponent<TankControllerMulti>();
        remote.GetComponent<PhotonView>().ownerId = owner;
        Packet(remote, owner, team, position, 100, kills);
        return remote;
    }

    static void Packet(TankControllerMulti remote, int owner, Team team, Vector3 position, float hp, int kills = 0)
    {
        // A reading stream (false) yields these values in order to OnPhotonSerializeView, so the
        // array order must match what that method reads. Owner, HP, the "Remote"+owner name, team,
        // kills and position come from the arguments.
        var stream = new PhotonStream(false, new object[] { owner, "RU", 20f, 45f, hp, "Remote" + owner, team, TankStatus.isAlive, kills, 0, position, Quaternion.identity, Quaternion.identity, Quaternion.identity });
        Engine.Send(remote, "OnPhotonSerializeView", stream, new PhotonMessageInfo());
    }

    [Fact]
    public void DeathRespawnsTheOwnTankAndHidesARemoteOne()
    {
        LoadMulti();
        var own = Own();
        // The tank is moved 5 to the right so the respawn can be seen returning it to x 0.
        own.transform.position += Vector3.right * 5;
        // 1000 damage from the red team kills the tank; Hit reports true and both death counters
        // rise by one.
        Assert.True(own.Hit((int)Team.RED, 1000, (int)BulletType.Bullet));
        Assert.Equal((1, 1), (own.tank.deathCount, CommonData.multiGameDeathCount));
        // Waits the respawn time plus a 0.2 second margin.
        Seconds(CommonData.MULTI_RESPAWN_SEC + 0.2f);
        Assert.Equal((TankStatus.isAlive, own.tank.maxHP, 0f), (own.tank.tankStatus, own.tank.curHP, own.transform.position.x));
        Assert.Equal("1", (string)PhotonNetwork.player.customProperties["death"]);

        var remote = Remote(2, Team.RED, new Vector3(10, 1.5f, 0));
        // The first packet alone registers the remote under its owner number 2.
        Assert.Same(remote, Mgm.aliveTankDic[2]);
        Frames(1);
        var marker = Find<Image>("Marker");
        // A red-team remote gets a red marker, and after half a second its x reaches the packet's
        // 10.
        Assert.Equal(Color.red, marker.color);
        Seconds(0.5f);
        Assert.Equal(10, remote.transform.position.x, 0);
        // Dead hides the turret and drops the marker; about 5.6 seconds later the turret shows
        // again.
        remote.Dead();
        Frames(1);
        Assert.False(remote.turretTr.gameObject.activeSelf);
        Assert.Null(Find<Image>("Marker"));
        Seconds(5.6f);
        Assert.True(remote.turretTr.gameObject.activeSelf);
    }

    [Fact]
    public void ComboOfKillsShowsItsTextAndVoice()
    {
        LoadMulti();
        var own = Own();
        var remote = Remote(2, Team.RED, new Vector3(10, 1.5f, 0));
        // Two kills in a row show "DOUBLE KILL" and switch the manager's voice clip, and both are
        // counted in killCount.
        own.BurstEnermy(remote);
        own.BurstEnermy(remote);
        Frames(1);
        Assert.Equal("DOUBLE KILL", TextOf("ComboText"));
        Assert.Equal("DoubleKill", Mgm.GetComponent<AudioSource>().clip.name);
        Assert.Equal(2, own.tank.killCount);
    }

    [Fact]
    public void TimeUpListsThePlayersByTeamAndGoesBackToTheMenu()
    {
        // A 3 second match with one blue remote at 4 kills and one red remote at 1 kill.
        LoadMulti(3);
        Remote(2, Team.BLUE, new Vector3(10, 1.5f, 0), 4);
        Remote(3, Team.RED, new Vector3(-10, 1.5f, 0), 1);
        Click("PressScore");
        // During the match the result button only closes the panel. After time is up it reads
        // "Back To Menu" and leads to Intro.
        Assert.Equal("Close", TextOf("MultiResultPanel/Result/PressButton/Label"));
        // Blue rows list Remote2, with 4 kills, above the local player, with none.
        Assert.Equal(new[] { "Remote2", "English rider" }, Object.FindObjectsOfType<MultiRankRow>().Where(r => r.transform.parent.name == "BlueContent").Select(r => r.transform.Find<Text>("name").text));
        Click("MultiResultPanel/Result/PressButton");
        Assert.False(Active("Result"));

        Seconds(3);
        Assert.False(PhotonNetwork.inRoom);
        // Leaving the room at time up counts one played multiplayer game.
        Assert.Equal(1, CommonData.playMultiGameCnt);
        Click("PressScore");
        Assert.Equal("Back To Menu", TextOf("MultiResultPanel/Result/PressButton/Label"));
        Click("MultiResultPanel/Result/PressButton");
        Frames(5);
        Assert.Equal("Intro", SceneManager.activeScene);
    }
}
