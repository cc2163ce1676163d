// Stand-in for Photon PUN classic's client (PhotonNetwork, NetworkingPeer, PhotonHandler and the
// option types), talking to the in-process relay of stubs/PhotonServer; PhotonHost is the host's
// side of it.
using System;
using System.Collections.Generic;
using System.Linq;
using PhotonServer;
using UnityEngine;

#region Options
/// <summary>
/// PUN's client states, by their names.
/// </summary>
public enum ClientState
{
    Uninitialized, PeerCreated, Authenticated, JoinedLobby, ConnectingToGameserver, ConnectedToGameserver, Joining, Joined, Leaving,
    ConnectingToMasterserver, Disconnecting, Disconnected, ConnectedToMaster, Authenticating
}

public enum PhotonTargets { All, Others, MasterClient, AllBuffered, OthersBuffered, AllViaServer, AllBufferedViaServer }

/// <summary>
/// Which parts of an observed Transform a PhotonView synchronises.
/// </summary>
public enum OnSerializeTransform { OnlyPosition, OnlyRotation, OnlyScale, PositionAndRotation, All }

/// <summary>
/// maxPlayers 0 means no limit.
/// </summary>
public class RoomOptions
{
    public bool isVisible = true;
    public byte maxPlayers;
}

public class TypedLobby
{
    public static readonly TypedLobby Default = new TypedLobby();
}

/// <summary>
/// LastSendAckTime (ms) advances each frame while connected and not cut.
/// </summary>
public class NetworkingPeer
{
    public int LastSendAckTime { get; internal set; }
}
#endregion

#region PhotonNetwork
/// <summary>
/// PUN's static API. Operations go out on the next frame's handler update, so each answer takes a
/// frame; callbacks go by name to every active MonoBehaviour.
/// </summary>
public static class PhotonNetwork
{
    #region State
    static ClientState state = ClientState.PeerCreated, stateBeforeJoin;
    static PhotonHandler handler;
    static readonly List<(int frame, object[] op)> outbox = new List<(int, object[])>();
    static readonly SortedDictionary<int, PhotonPlayer> players = new SortedDictionary<int, PhotonPlayer>();
    internal static readonly Dictionary<int, PhotonView> views = new Dictionary<int, PhotonView>();
    static int masterId, lastViewNumber, lastSceneNumber;
    internal static int clientId, ping;
    internal static bool cut;
    public static NetworkingPeer networkingPeer { get; private set; } = new NetworkingPeer();
    public static PhotonPlayer player { get; private set; } = new PhotonPlayer(true, -1, "");
    #endregion

    #region Status
    public static ClientState connectionStateDetailed { get { return state; } }
    public static bool connected { get { return state != ClientState.PeerCreated && state != ClientState.Disconnected && state != ClientState.ConnectingToMasterserver; } }
    public static bool connectedAndReady { get { return state == ClientState.ConnectedToMaster || state == ClientState.JoinedLobby || inRoom; } }
    public static bool inRoom { get { return state == ClientState.Joined; } }
    /// <summary>
    /// This returns the local game time, while PUN's PhotonNetwork.time is the server's time, kept
    /// in step across the clients of a room, so two players' values can differ here.
    /// </summary>
    public static double time { get { return Time.time; } }
    /// <summary>
    /// This gives whatever PhotonHost.Ping was set to, 0 until it is set; PUN measures the
    /// round-trip time to the server.
    /// </summary>
    public static int GetPing() { return ping; }
    public static string playerName { get { return player.NickName; } set { player.NickName = value; } }
    public static bool isMasterClient { get { return inRoom && player.ID == masterId; } }
    public static PhotonPlayer masterClient { get { return FindPlayer(masterId); } }

    /// <summary>
    /// In a room every player by ID; outside one just the local player.
    /// </summary>
    public static PhotonPlayer[] playerList { get { return inRoom ? players.Values.ToArray() : new[] { player }; } }
    internal static PhotonPlayer FindPlayer(int id) { return inRoom && players.TryGetValue(id, out PhotonPlayer p) ? p : null; }
    #endregion

    #region Operations
    /// <summary>
    /// Connects to the master server of that game version, then joins the lobby on its own.
    /// </summary>
    public static bool ConnectUsingSettings(string gameVersion)
    {
        if (state != ClientState.PeerCreated && state != ClientState.Disconnected)
        {
            Debug.Log("ConnectUsingSettings() failed. Can only connect while in state 'Disconnected'. Current state: " + state);
            return false;
        }
        state = ClientState.ConnectingToMasterserver;
        Send("connect", gameVersion);
        return true;
    }

    /// <summary>
    /// The typed lobby argument is ignored here, while PUN lists the new room in that lobby.
    /// </summary>
    public static bool CreateRoom(string roomName, RoomOptions roomOptions, TypedLobby typedLobby) { return Enter("CreateRoom", "create", roomName, roomOptions); }
    public static bool JoinRoom(string roomName) { return Enter("JoinRoom", "join", roomName, null); }
    public static bool JoinOrCreateRoom(string roomName, RoomOptions roomOptions, TypedLobby typedLobby) { return Enter("JoinOrCreateRoom", "joinOrCreate", roomName, roomOptions); }

    static bool Enter(string call, string op, string roomName, RoomOptions options)
    {
        if (state != ClientState.ConnectedToMaster && state != ClientState.JoinedLobby)
        {
            Debug.Log(call + " failed. Client is not on Master Server or not yet ready to call operations. Wait for callback: OnJoinedLobby or OnConnectedToMaster.");
            return false;
        }
        options = options ?? new RoomOptions();
        stateBeforeJoin = state;
        state = ClientState.Joining;
        Send(op, roomName, player.NickName, (int)options.maxPlayers, options.isVisible);
        return true;
    }

    /// <summary>
    /// Destroys every networked object of the room here, then leaves it and returns to the lobby.
    /// </summary>
    public static bool LeaveRoom(bool becomeInactive = true)
    {
        if (!inRoom)
        {
            Debug.Log("PhotonNetwork.LeaveRoom() failed: not in a room. State: " + state);
            return false;
        }
        DestroyViews(v => true);
        state = ClientState.Leaving;
        Send("leave");
        return true;
    }

    /// <summary>
    /// The group argument is ignored here, while PUN gives it to the new object's views as their
    /// interest group.
    /// </summary>
    public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation, byte group, object[] data = null) { return Create(prefabName, position, rotation, data, false); }

    /// <summary>
    /// Master client only: the room owns the object, which stays when its creator leaves.
    /// </summary>
    public static GameObject InstantiateSceneObject(string prefabName, Vector3 position, Quaternion rotation, byte group, object[] data) { return Create(prefabName, position, rotation, data, true); }

    static GameObject Create(string prefab, Vector3 position, Quaternion rotation, object[] data, bool scene)
    {
        if (!inRoom || (scene && !isMasterClient))
        {
            Debug.Log("Failed to Instantiate prefab: " + prefab + (inRoom ? ". Client is not the MasterClient in this room." : ". Client should be in a room. Current connectionStateDetailed: " + state));
            return null;
        }
        GameObject go = Build(prefab, out List<PhotonView> list);
        if (go == null) return null;
        int[] ids = list.Select(v => scene ? ++lastSceneNumber : player.ID * 1000 + ++lastViewNumber).ToArray();
        int owner = scene ? 0 : player.ID;
        Setup(go, list, position, rotation, data, ids, owner);
        Raise(Relay.Others, true, scene, "inst", prefab, Encode(position), Encode(rotation), Encode(data), ids, owner);
        // Scripts on the new object get no OnPhotonInstantiate message here, nor on remote
        // instantiation, while PUN sends it to each instantiated object.
        go.SetActive(true);
        return go;
    }
    #endregion

    #region Objects
    /// <summary>
    /// The prefab's inactive root and its PhotonViews, root first then the children in order;
    /// Setup fills them before activation, so Awake sees them.
    /// </summary>
    static GameObject Build(string prefab, out List<PhotonView> list)
    {
        list = new List<PhotonView>();
        GameObject go;
        try { go = EngineHost.BuildPrefab(prefab); }
        catch (ArgumentException)
        {
            Debug.Log("Failed to Instantiate prefab: " + prefab + ". Verify the Prefab is in a Resources folder.");
            return null;
        }
        Collect(go.transform, list);
        return go;
    }

    static void Collect(Transform t, List<PhotonView> list)
    {
        list.AddRange(t.gameObject.GetComponents<PhotonView>());
        for (int i = 0; i < t.childCount; i++) Collect(t.GetChild(i), list);
    }

    static void Setup(GameObject go, List<PhotonView> list, Vector3 position, Quaternion rotation, object[] data, int[] ids, int owner)
    {
        for (int i = 0; i < list.Count && i < ids.Length; i++)
        {
            PhotonView v = views[ids[i]] = list[i];
            v.viewID = ids[i];
            v.ownerId = owner;
            v.instantiationData = data;
            v.root = go;
        }
        go.transform.position = position;
        go.transform.rotation = rotation;
    }

    static void DestroyViews(Func<PhotonView, bool> which)
    {
        foreach (PhotonView v in views.Values.Where(v => v != null && v.root != null && which(v)).ToList()) UnityEngine.Object.Destroy(v.root);
        foreach (int id in views.Where(p => p.Value == null).Select(p => p.Key).ToList()) views.Remove(id);
    }
    #endregion

    #region Traffic
    static void Send(params object[] op)
    {
        if (handler == null)
        {
            handler = new GameObject("PhotonMono").AddComponent<PhotonHandler>();
            UnityEngine.Object.DontDestroyOnLoad(handler.gameObject);
        }
        if (clientId == 0)
        {
            clientId = Relay.Open();
            Relay.SetCut(clientId, cut);
        }
        outbox.Add((Time.frameCount, op));
    }

    internal static void Raise(int target, bool cache, bool keep, params object[] ev) { Send("raise", target, cache, keep, ev); }
    internal static void SyncName() { if (inRoom) Send("name", player.NickName); }

    /// <summary>
    /// Vector3 and Quaternion travel as float[3] and float[4]; arrays are copied.
    /// </summary>
    internal static object Encode(object v)
    {
        if (v is Vector3 p) return new[] { p.x, p.y, p.z };
        if (v is Quaternion q) return new[] { q.x, q.y, q.z, q.w };
        return v is object[] a ? a.Select(Encode).ToArray() : v;
    }

    internal static object Decode(object v)
    {
        if (v is float[] f && f.Length == 3) return new Vector3(f[0], f[1], f[2]);
        if (v is float[] g && g.Length == 4) return new Quaternion(g[0], g[1], g[2], g[3]);
        return v is object[] a ? a.Select(Decode).ToArray() : v;
    }

    /// <summary>
    /// Each frame: the ack time, operations queued before this frame go out, incoming messages
    /// are dispatched, the own views' serialization is queued.
    /// </summary>
    internal static void Step()
    {
        if (clientId == 0) return;
        if (connected && !cut) networkingPeer.LastSendAckTime = (int)(Time.time * 1000);
        int n = outbox.FindIndex(o => o.frame == Time.frameCount);
        List<(int, object[] op)> due = outbox.GetRange(0, n < 0 ? outbox.Count : n);
        outbox.RemoveRange(0, due.Count);
        foreach (var o in due) Relay.Send(clientId, o.op);
        for (object[] m; (m = Relay.Poll(clientId)) != null;) Dispatch(m);
        // Views are serialized every frame here, while PUN does so at
        // PhotonNetwork.sendRateOnSerialize, by default 10 times a second.
        if (inRoom && players.Count > 1) SendSerialization();
    }

    static void Dispatch(object[] m)
    {
        switch ((string)m[0])
        {
            case "connected":
                state = ClientState.ConnectedToMaster;
                // The lobby is joined after every connect, and OnConnectedToMaster is raised as
                // well. PUN joins only while autoJoinLobby is true, which is its default, and in
                // that case calls OnJoinedLobby instead of OnConnectedToMaster.
                Send("lobby");
                EngineHost.Broadcast("OnConnectedToMaster");
                break;
            case "lobby":
                if (state == ClientState.Joining) stateBeforeJoin = ClientState.JoinedLobby;
                if (state != ClientState.ConnectedToMaster) break;
                state = ClientState.JoinedLobby;
                EngineHost.Broadcast("OnJoinedLobby");
                break;
            case "failed":
                state = stateBeforeJoin;
                EngineHost.Broadcast((bool)m[1] ? "OnPhotonCreateRoomFailed" : "OnPhotonJoinRoomFailed", (object)new object[] { m[2], m[3] });
                break;
            case "joined":
                state = ClientState.Joined;
                player.ID = (int)m[2];
                masterId = (int)m[3];
                lastViewNumber = lastSceneNumber = 0;
                players.Clear();
                object[] list = (object[])m[4];
                for (int i = 0; i < list.Length; i += 2) players[(int)list[i]] = (int)list[i] == player.ID ? player : new PhotonPlayer(false, (int)list[i], (string)list[i + 1]);
                if ((bool)m[1]) EngineHost.Broadcast("OnCreatedRoom");
                EngineHost.Broadcast("OnJoinedRoom");
                break;
            case "left":
                state = ClientState.ConnectedToMaster;
                players.Clear();
                player.ID = -1;
                EngineHost.Broadcast("OnLeftRoom");
                Send("lobby");
                break;
            default:
                if (inRoom) RoomEvent(m, (int)m[1]);
                break;
        }
    }

    static void RoomEvent(object[] m, int actor)
    {
        PhotonPlayer p;
        switch ((string)m[0])
        {
            case "enter":
                players[actor] = p = new PhotonPlayer(false, actor, (string)m[2]);
                EngineHost.Broadcast("OnPhotonPlayerConnected", p);
                break;
            case "leave":
                if (!players.TryGetValue(actor, out p)) break;
                players.Remove(actor);
                // A leaving player's objects are always destroyed here, while PUN does so only
                // when the room's cleanupCacheOnLeave option is on, which is its default.
                DestroyViews(v => v.ownerId == actor);
                int before = masterId;
                masterId = (int)m[2];
                EngineHost.Broadcast("OnPhotonPlayerDisconnected", p);
                if (masterId != before) EngineHost.Broadcast("OnMasterClientSwitched", masterClient);
                break;
            case "name":
                if (players.TryGetValue(actor, out p)) p.nick = (string)m[2];
                break;
            case "ev":
                Event(FindPlayer(actor), (object[])m[2]);
                break;
        }
    }

    /// <summary>
    /// "inst": prefab, position, rotation, data, view ids, owner; "rpc": view id, method,
    /// arguments, time; "ser": view id and values, per view.
    /// </summary>
    static void Event(PhotonPlayer sender, object[] e)
    {
        switch ((string)e[0])
        {
            case "inst":
                int[] ids = (int[])e[5];
                if ((int)e[6] == 0) lastSceneNumber = Math.Max(lastSceneNumber, ids.DefaultIfEmpty().Max());
                GameObject go = Build((string)e[1], out List<PhotonView> list);
                if (go == null) return;
                Setup(go, list, (Vector3)Decode(e[2]), (Quaternion)Decode(e[3]), (object[])Decode(e[4]), ids, (int)e[6]);
                go.SetActive(true);
                break;
            case "rpc":
                PhotonView view = PhotonView.Find((int)e[1]);
                if (view == null) Debug.Log("Received RPC \"" + e[2] + "\" for viewID " + e[1] + " but this PhotonView does not exist!");
                else view.Execute((string)e[2], (object[])Decode(e[3]), new PhotonMessageInfo(sender, (double)e[4], view));
                break;
            case "ser":
                for (int i = 1; i + 1 < e.Length; i += 2)
                {
                    PhotonView v = PhotonView.Find((int)e[i]);
                    if (v != null && !v.isMine) v.Serialize(new PhotonStream(false, (object[])Decode(e[i + 1])), new PhotonMessageInfo(sender, time, v));
                }
                break;
        }
    }

    static void SendSerialization()
    {
        List<object> batch = new List<object> { "ser" };
        foreach (PhotonView v in views.Values.Where(v => v != null && v.isMine && v.gameObject.activeInHierarchy && v.ObservedComponents?.Count > 0).ToList())
        {
            PhotonStream stream = new PhotonStream(true, null);
            v.Serialize(stream, new PhotonMessageInfo(player, time, v));
            batch.Add(v.viewID);
            batch.Add(Encode(stream.ToArray()));
        }
        if (batch.Count > 1) Raise(Relay.Others, false, false, batch.ToArray());
    }
    #endregion
}
#endregion

#region Handler and host
/// <summary>
/// Runs the client each frame from a hidden object, as PUN's PhotonHandler.
/// </summary>
public class PhotonHandler : UnityEngine.MonoBehaviour
{
    void Update() { PhotonNetwork.Step(); }
}

/// <summary>
/// The host's controls over this player's connection, for the start and the tests.
/// </summary>
public static class PhotonHost
{
    /// <summary>
    /// The latency GetPing reports, in ms.
    /// </summary>
    public static int Ping { get { return PhotonNetwork.ping; } set { PhotonNetwork.ping = value; } }

    /// <summary>
    /// While cut, nothing this player sends or should receive is delivered and LastSendAckTime
    /// stops; restored, the held traffic flows in order.
    /// </summary>
    public static bool Cut
    {
        get { return PhotonNetwork.cut; }
        set
        {
            PhotonNetwork.cut = value;
            if (PhotonNetwork.clientId != 0) Relay.SetCut(PhotonNetwork.clientId, value);
        }
    }
}
#endregion
