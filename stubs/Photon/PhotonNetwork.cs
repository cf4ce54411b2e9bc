// Stand-in for Photon PUN, a game server with one client per process: rooms live in the process, callbacks go by name on the next frame.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using ExitGames.Client.Photon;
using UnityEngine;

namespace ExitGames.Client.Photon
{
    public class Hashtable : Dictionary<object, object>
    {
        public new object this[object key]
        {
            get { return TryGetValue(key, out var v) ? v : null; }
            set { base[key] = value; }
        }
    }
    public enum ConnectionProtocol { Udp, Tcp }
    public enum DebugLevel { OFF, ERROR, WARNING, INFO, ALL }
}

namespace Photon
{
    public class MonoBehaviour : UnityEngine.MonoBehaviour
    {
        public PhotonView photonView { get { return GetComponent<PhotonView>(); } }
    }
}

public class PunRPC : Attribute { }
public enum PhotonTargets { All, Others, MasterClient, AllBuffered, OthersBuffered, AllViaServer }
public enum NetworkConnectionError { NoError, ConnectionFailed }
public enum DisconnectCause { ExceptionOnConnect, DisconnectByServer, MaxCcuReached }

public class TypedLobby
{
    public static readonly TypedLobby Default = new TypedLobby();
}

public class RoomOptions
{
    public byte MaxPlayers;
    public Hashtable CustomRoomProperties = new Hashtable();
}

public class RoomInfo
{
    public string Name { get; internal set; }
    public Hashtable CustomProperties { get; internal set; }
    public int MaxPlayers { get; internal set; }
    internal readonly List<PhotonPlayer> players = new List<PhotonPlayer>();
    public int PlayerCount { get { return players.Count; } }
}
public class Room : RoomInfo { }

public class PhotonPlayer
{
    public int ID { get; internal set; }
    public string NickName;
    public string name { get { return NickName; } }
    public Hashtable customProperties = new Hashtable();
    public bool isLocal { get { return this == PhotonNetwork.player; } }
    public PhotonPlayer(int id) { ID = id; }

    public void SetCustomProperties(Hashtable properties)
    {
        foreach (var p in properties) customProperties[p.Key] = p.Value;
        PhotonNetwork.Callback("OnPhotonPlayerPropertiesChanged", new object[] { new object[] { this, properties } });
    }
}

public struct PhotonMessageInfo
{
    public PhotonPlayer sender;
    public double timestamp;
}

public class PhotonStream
{
    readonly List<object> data;
    int next;
    public bool isWriting { get; private set; }
    /// <summary>In reading mode the values are the incoming packet, in order.</summary>
    public PhotonStream(bool write, object[] incomingData)
    {
        isWriting = write;
        data = incomingData == null ? new List<object>() : incomingData.ToList();
    }
    public void SendNext(object obj) { data.Add(obj); }
    public object ReceiveNext() { return data[next++]; }
}

public class PhotonView : Photon.MonoBehaviour
{
    public int viewID;
    public int ownerId;
    /// <summary>
    /// A view with owner 0 is never counted as mine in this stub, whereas PUN treats such scene
    /// views as the master client's.
    /// </summary>
    public bool isMine { get { return ownerId == PhotonNetwork.player.ID; } }

    /// <summary>All and AllViaServer run here at once; nobody else is connected to this process's server.</summary>
    public void RPC(string methodName, PhotonTargets target, params object[] parameters)
    {
        if (target == PhotonTargets.Others || target == PhotonTargets.OthersBuffered) return;
        foreach (var c in GetComponents<UnityEngine.MonoBehaviour>())
        {
            var m = c.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            // Only the given parameters are passed, so a method ending in a PhotonMessageInfo
            // parameter fails to invoke here, while PUN appends that argument.
            if (m != null && m.GetCustomAttributes(typeof(PunRPC), true).Length > 0) m.Invoke(c, parameters);
        }
    }

    /// <summary>This client's views write their state each frame, as PUN does at its send rate.</summary>
    private void Update()
    {
        if (!isMine || !PhotonNetwork.inRoom) return;
        var info = new PhotonMessageInfo { sender = PhotonNetwork.player, timestamp = PhotonNetwork.time };
        foreach (var c in GetComponents<UnityEngine.MonoBehaviour>()) if (c != this) Engine.Send(c, "OnPhotonSerializeView", new PhotonStream(true, null), info);
    }
}

public static class PhotonNetwork
{
    static readonly List<Room> rooms = new List<Room>();
    static int lastViewId;
    public static bool autoJoinLobby = true;
    /// <summary>Whether the server answers; false plays a connection failure.</summary>
    public static bool serverReachable = true;
    public static bool connected { get; private set; }
    public static bool insideLobby { get; private set; }
    public static Room room { get; private set; }
    public static bool inRoom { get { return room != null; } }
    public static readonly PhotonPlayer player = new PhotonPlayer(1);
    public static PhotonPlayer[] playerList { get { return room == null ? new[] { player } : room.players.ToArray(); } }
    /// <summary>The server's clock: the wall clock, in seconds.</summary>
    public static double time { get { return DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() / 1000.0; } }

    internal static void Callback(string name, params object[] args) { Engine.Later(() => Engine.Broadcast(name, args)); }

    public static bool ConnectUsingSettings(string gameVersion)
    {
        if (!serverReachable) { Callback("OnFailedToConnectToPhoton", DisconnectCause.ExceptionOnConnect); return false; }
        connected = true;
        Callback("OnConnectedToPhoton");
        Callback("OnConnectedToMaster");
        if (autoJoinLobby) JoinLobby(TypedLobby.Default);
        return true;
    }

    public static bool JoinLobby(TypedLobby lobby)
    {
        if (!connected) return false;
        insideLobby = true;
        Callback("OnJoinedLobby");
        return true;
    }

    public static RoomInfo[] GetRoomList() { return insideLobby ? rooms.Where(r => r.PlayerCount > 0).ToArray() : new RoomInfo[0]; }

    public static bool JoinOrCreateRoom(string roomName, RoomOptions options, TypedLobby lobby)
    {
        if (!connected || inRoom) return false;
        room = rooms.FirstOrDefault(r => r.Name == roomName);
        if (room == null)
        {
            room = new Room { Name = roomName, MaxPlayers = options.MaxPlayers, CustomProperties = options.CustomRoomProperties };
            rooms.Add(room);
            Callback("OnCreatedRoom");
        }
        else if (room.MaxPlayers > 0 && room.PlayerCount >= room.MaxPlayers)
        {
            room = null;
            Callback("OnPhotonJoinRoomFailed", new object[] { new object[] { 32765, "Game full" } });
            return false;
        }
        insideLobby = false;
        room.players.Add(player);
        Callback("OnJoinedRoom");
        return true;
    }

    public static bool LeaveRoom()
    {
        if (room == null) return false;
        room.players.Remove(player);
        rooms.RemoveAll(r => r.PlayerCount == 0);
        room = null;
        Callback("OnLeftRoom");
        return true;
    }

    public static void Disconnect()
    {
        LeaveRoom();
        connected = insideLobby = false;
        Callback("OnDisconnectedFromPhoton");
    }

    /// <summary>Instantiates a prefab registered under its name, owned by this client.</summary>
    public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation, int group)
    {
        // This stub instantiates even outside a room and ignores group, whereas PUN refuses to
        // instantiate when not in a room.
        var go = UnityEngine.Object.Instantiate(Resources.Load<GameObject>(prefabName), position, rotation);
        foreach (var view in go.GetComponents<PhotonView>()) { view.viewID = ++lastViewId; view.ownerId = player.ID; }
        var info = new PhotonMessageInfo { sender = player, timestamp = time };
        foreach (var c in go.GetComponents<UnityEngine.MonoBehaviour>()) Engine.Send(c, "OnPhotonInstantiate", info);
        return go;
    }
}
