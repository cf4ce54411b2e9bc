// Stand-in for Photon Chat: a message goes to every chat client of the process subscribed to its channel, delivered by Service().
using System;
using System.Collections.Generic;
using System.Linq;

namespace ExitGames.Client.Photon.Chat
{
    public enum ChatState { Uninitialized, ConnectingToFrontEnd, ConnectedToFrontEnd, Disconnecting, Disconnected }

    public class AuthenticationValues
    {
        public string UserId;
        public AuthenticationValues(string userId) { UserId = userId; }
    }

    public interface IChatClientListener
    {
        void DebugReturn(DebugLevel level, string message);
        void OnDisconnected();
        void OnConnected();
        void OnChatStateChange(ChatState state);
        void OnGetMessages(string channelName, string[] senders, object[] messages);
        void OnPrivateMessage(string sender, object message, string channelName);
        void OnSubscribed(string[] channels, bool[] results);
        void OnUnsubscribed(string[] channels);
        void OnStatusUpdate(string user, int status, bool gotMessage, object message);
    }

    public class ChatClient
    {
        static readonly List<ChatClient> clients = new List<ChatClient>();
        readonly IChatClientListener listener;
        readonly List<Action> inbox = new List<Action>();
        readonly HashSet<string> channels = new HashSet<string>();
        public string ChatRegion;
        public string UserId { get; private set; }
        public ChatState State { get; private set; }

        public ChatClient(IChatClientListener listener, ConnectionProtocol protocol = ConnectionProtocol.Udp)
        {
            this.listener = listener;
        }

        public bool Connect(string appId, string appVersion, AuthenticationValues authValues)
        {
            // appId and appVersion are ignored and connecting always succeeds, finishing on the
            // next Service call; the library sends them to the Photon servers to connect.
            UserId = authValues.UserId;
            State = ChatState.ConnectingToFrontEnd;
            clients.Add(this);
            inbox.Add(() =>
            {
                State = ChatState.ConnectedToFrontEnd;
                listener.OnChatStateChange(State);
                listener.OnConnected();
            });
            return true;
        }

        /// <summary>Delivers what arrived since the last call; the listener's callbacks run only from here.</summary>
        public void Service()
        {
            var arrived = inbox.ToList();
            inbox.Clear();
            foreach (var a in arrived) a();
        }

        public bool Subscribe(string[] channelNames)
        {
            if (State != ChatState.ConnectedToFrontEnd) return false;
            channels.UnionWith(channelNames);
            inbox.Add(() => listener.OnSubscribed(channelNames, channelNames.Select(c => true).ToArray()));
            return true;
        }

        public bool PublishMessage(string channelName, object message, bool forwardAsWebhook = false)
        {
            if (State != ChatState.ConnectedToFrontEnd || !channels.Contains(channelName)) return false;
            string sender = UserId;
            foreach (var c in clients.Where(c => c.channels.Contains(channelName)))
                c.inbox.Add(() => c.listener.OnGetMessages(channelName, new[] { sender }, new[] { message }));
            return true;
        }

        public void Disconnect()
        {
            clients.Remove(this);
            channels.Clear();
            inbox.Clear();
            State = ChatState.Disconnected;
            // Here OnDisconnected fires at once inside Disconnect, whereas the library reports it
            // from a later Service call.
            listener.OnDisconnected();
        }
    }
}
