/*
 * Runs a lobby chat for a multiplayer map. Init builds a chat client and connects. Update pumps
 * the client every frame so its callbacks fire. OnConnected then subscribes to the map's channel,
 * and OnSubscribed reveals the input field. Sent text is wrapped by CommonFunction.GetChatMsg
 * before publishing, and each received message is parsed and appended to the ExpandChatTextSize
 * view.
 */
using UnityEngine;
using System;
using ExitGames.Client.Photon.Chat;
using ExitGames.Client.Photon;
using UnityEngine.UI;

public class ChatPanel : MonoBehaviour, IChatClientListener
{
    public ExpandChatTextSize ets;
    public InputField chatInputField;

    ChatClient chatClient;
    string chatChannel;

    public void Init(MultiPlayGameMap gameMap)
    {
        chatChannel = CommonFunction.GetMultiChatChannelName(gameMap);
        // Keeps the app running when it loses focus, so Update goes on servicing the connection.
        Application.runInBackground = true;
        // Stays hidden until OnSubscribed, so nothing can be typed before the channel is joined.
        chatInputField.gameObject.SetActive(false);
        chatClient = new ChatClient(this, ConnectionProtocol.Udp);
        chatClient.ChatRegion = "EU";

        chatClient.Connect(CommonData.MULTI_CHAT_APPID, CommonData.MULTI_CONNECT_VER, new AuthenticationValues(CommonData.UserName));
    }

    public void DisconnectChat()
    {
        if (chatClient != null)
        {
            chatClient.Disconnect();
            // Clearing the field stops Update from calling Service on a disconnected client.
            chatClient = null;
        }
    }

    void Update()
    {
        if (chatClient != null)
        {
            // Service dispatches the listener callbacks below, so without this per-frame call no
            // connect, subscribe or message event arrives.
            chatClient.Service();
        }
    }

    public void PressChatSubmitButton()
    {
        string str = chatInputField.text;
        if (string.IsNullOrEmpty(str)) { return; }
        // Text is published only in this state; in any other state the text stays in the field and
        // an error sound plays.
        if (chatClient.State.Equals(ChatState.ConnectedToFrontEnd))
        {
            str = CommonFunction.GetChatMsg(ChatType.Lobby, str, null, null, null);
            chatClient.PublishMessage(chatChannel, str, false);
            chatInputField.text = string.Empty;
            IntroManager.Instance.PlaySound(NameOfClip.Button);
        }
        else
        {
            IntroManager.Instance.PlaySound(NameOfClip.ButtonError);
        }
    }

    public void DebugReturn(DebugLevel level, string message)
    {
    }

    public void OnDisconnected()
    {
    }

    public void OnConnected()
    {
        this.chatClient.Subscribe(new string[] { chatChannel });
    }

    public void OnChatStateChange(ChatState state)
    {
    }

    public void OnGetMessages(string channelName, string[] senders, object[] messages)
    {
        // senders and messages are parallel arrays, with index i of each describing the same
        // message.
        for (int i = 0; i < senders.Length; i++)
        {
            string str = CommonFunction.ParseChatMsg(senders[i], messages[i].ToString());
            ets.AddChatText(str);
        }
    }

    public void OnPrivateMessage(string sender, object message, string channelName)
    {
    }

    public void OnSubscribed(string[] channels, bool[] results)
    {
        chatInputField.gameObject.SetActive(true);
    }

    public void OnUnsubscribed(string[] channels)
    {
    }

    public void OnStatusUpdate(string user, int status, bool gotMessage, object message)
    {
    }

    void OnDestroy()
    {
        if (this.chatClient != null)
        {
            this.chatClient.Disconnect();
        }
    }
}
