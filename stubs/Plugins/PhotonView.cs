// Stand-in for Photon PUN classic's networked-object types: PhotonView with its RPCs and observed
// components, PhotonPlayer, PhotonStream, PhotonMessageInfo, [PunRPC], IPunObservable and
// Photon.MonoBehaviour.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using PhotonServer;
using UnityEngine;

#region Players and messages
/// <summary>
/// A player in the room; the local one is PhotonNetwork.player (ID -1 outside a room).
/// </summary>
public class PhotonPlayer
{
    internal string nick;
    public int ID { get; internal set; }
    public bool IsLocal { get; }

    internal PhotonPlayer(bool isLocal, int id, string name) { IsLocal = isLocal; ID = id; nick = name; }

    /// <summary>
    /// Setting the local player's name sends it to the others in the room.
    /// </summary>
    public string NickName
    {
        get { return nick; }
        set
        {
            if (!IsLocal || nick == value) return;
            nick = value;
            PhotonNetwork.SyncName();
        }
    }

    public string name { get { return NickName; } set { NickName = value; } }
    public bool IsMasterClient { get { return PhotonNetwork.inRoom && PhotonNetwork.masterClient == this; } }

    /// <summary>
    /// The room's player with that actor number, or null.
    /// </summary>
    public static PhotonPlayer Find(int ID) { return PhotonNetwork.FindPlayer(ID); }
    public override string ToString() { return string.Format("#{0:00} '{1}'", ID, nick); }
}

/// <summary>
/// Who sent a message, when (PhotonNetwork.time at the sender) and to which view.
/// </summary>
public struct PhotonMessageInfo
{
    public readonly PhotonPlayer sender;
    public readonly double timestamp;
    public readonly PhotonView photonView;

    public PhotonMessageInfo(PhotonPlayer player, double timestamp, PhotonView view) { sender = player; this.timestamp = timestamp; photonView = view; }
}

[AttributeUsage(AttributeTargets.Method)]
public class PunRPC : Attribute { }

public interface IPunObservable
{
    void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info);
}

/// <summary>
/// The values of one view's update: written by the owner, read in the same order by replicas.
/// </summary>
public class PhotonStream
{
    readonly List<object> values;
    int next;

    public PhotonStream(bool write, object[] incomingData)
    {
        isWriting = write;
        values = new List<object>(incomingData ?? new object[0]);
    }

    public bool isWriting { get; private set; }
    public bool isReading { get { return !isWriting; } }
    public void SendNext(object obj) { if (isWriting) values.Add(obj); }
    public object ReceiveNext() { return isReading && next < values.Count ? values[next++] : null; }
    public object[] ToArray() { return values.ToArray(); }
}

public static class PhotonExtensions
{
    public static PhotonView GetPhotonView(this GameObject go) { return go.GetComponent<PhotonView>(); }
}
#endregion

#region PhotonView
/// <summary>
/// Identifies a networked object across the players: its owner, its id, the data it was
/// instantiated with; it runs RPCs and synchronises its observed components.
/// </summary>
public class PhotonView : UnityEngine.MonoBehaviour
{
    static readonly Dictionary<(Type, string, int), MethodInfo> rpcMethods = new Dictionary<(Type, string, int), MethodInfo>();
    public int viewID;
    /// <summary>
    /// The owner's actor number; 0 for scene objects, which the master client controls.
    /// </summary>
    public int ownerId;
    public object[] instantiationData;
    /// <summary>
    /// A Transform sends the parts onSerializeTransformOption names; an IPunObservable writes its
    /// own values.
    /// </summary>
    public List<Component> ObservedComponents = new List<Component>();
    public OnSerializeTransform onSerializeTransformOption = OnSerializeTransform.PositionAndRotation;
    internal GameObject root;

    public bool isSceneView { get { return ownerId == 0; } }
    public bool isMine { get { return isSceneView ? PhotonNetwork.isMasterClient : ownerId == PhotonNetwork.player.ID; } }
    public PhotonPlayer owner { get { return PhotonPlayer.Find(ownerId); } }

    public static PhotonView Find(int viewID) { return PhotonNetwork.views.TryGetValue(viewID, out PhotonView v) && v != null ? v : null; }

    /// <summary>
    /// The view on the component's object or its nearest parent.
    /// </summary>
    public static PhotonView Get(Component component)
    {
        for (Transform t = component.transform; t != null; t = t.parent)
        {
            PhotonView v = t.GetComponent<PhotonView>();
            if (v != null) return v;
        }
        return null;
    }

    void Awake() { if (viewID != 0) PhotonNetwork.views[viewID] = this; }
    void OnDestroy() { if (PhotonNetwork.views.TryGetValue(viewID, out PhotonView v) && ReferenceEquals(v, this)) PhotonNetwork.views.Remove(viewID); }

    #region RPC
    /// <summary>
    /// Runs the [PunRPC] method on every player the target names: All and AllBuffered run here at
    /// once, the ViaServer forms come back through the server, Buffered ones reach later joiners.
    /// </summary>
    public void RPC(string methodName, PhotonTargets target, params object[] parameters)
    {
        if (!InRoom(methodName)) return;
        bool viaServer = target == PhotonTargets.AllViaServer || target == PhotonTargets.AllBufferedViaServer;
        bool cache = target == PhotonTargets.AllBuffered || target == PhotonTargets.OthersBuffered || target == PhotonTargets.AllBufferedViaServer;
        bool here = target == PhotonTargets.All || target == PhotonTargets.AllBuffered || (target == PhotonTargets.MasterClient && PhotonNetwork.isMasterClient);
        if (viaServer) Send(Relay.All, cache, methodName, parameters);
        else if (target != PhotonTargets.MasterClient) Send(Relay.Others, cache, methodName, parameters);
        else if (!here) Send(Relay.MasterClient, false, methodName, parameters);
        if (here) Execute(methodName, parameters, new PhotonMessageInfo(PhotonNetwork.player, PhotonNetwork.time, this));
    }

    /// <summary>
    /// Runs the [PunRPC] method on one player only (at once when that is the local player).
    /// </summary>
    public void RPC(string methodName, PhotonPlayer targetPlayer, params object[] parameters)
    {
        if (targetPlayer == null)
        {
            Debug.Log("RPC \"" + methodName + "\" not sent: the target player is null.");
            return;
        }
        if (!InRoom(methodName)) return;
        if (targetPlayer.IsLocal) Execute(methodName, parameters, new PhotonMessageInfo(PhotonNetwork.player, PhotonNetwork.time, this));
        else Send(targetPlayer.ID, false, methodName, parameters);
    }

    bool InRoom(string methodName)
    {
        if (!PhotonNetwork.inRoom) Debug.Log("RPCs can only be sent in rooms. Call of \"" + methodName + "\" is not sent.");
        return PhotonNetwork.inRoom;
    }

    void Send(int target, bool cache, string methodName, object[] parameters)
    {
        PhotonNetwork.Raise(target, cache, false, "rpc", viewID, methodName, PhotonNetwork.Encode(parameters ?? new object[0]), PhotonNetwork.time);
    }

    /// <summary>
    /// Invokes the method of that name marked [PunRPC] on each MonoBehaviour of the object,
    /// adding the PhotonMessageInfo when it declares one last.
    /// </summary>
    internal void Execute(string methodName, object[] args, PhotonMessageInfo info)
    {
        args = args ?? new object[0];
        bool found = false;
        foreach (UnityEngine.MonoBehaviour b in gameObject.GetComponents<UnityEngine.MonoBehaviour>())
        {
            MethodInfo m = FindRpc(b.GetType(), methodName, args.Length);
            if (m == null) continue;
            found = true;
            try { m.Invoke(b, m.GetParameters().Length == args.Length ? args : args.Append(info).ToArray()); }
            catch (TargetInvocationException e) { Debug.Log(e.InnerException.GetType().Name + ": " + e.InnerException.Message + " in RPC " + methodName); }
            catch (ArgumentException) { Debug.Log("PhotonView with ID " + viewID + ": RPC \"" + methodName + "\" got arguments of the wrong types."); }
        }
        if (!found) Debug.Log("PhotonView with ID " + viewID + " has no method \"" + methodName + "\" marked with the [PunRPC](C#) property!");
    }

    static MethodInfo FindRpc(Type type, string name, int count)
    {
        if (rpcMethods.TryGetValue((type, name, count), out MethodInfo found)) return found;
        for (Type t = type; t != null && found == null; t = t.BaseType)
            found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).FirstOrDefault(m =>
            {
                ParameterInfo[] p = m.GetParameters();
                return m.Name == name && m.IsDefined(typeof(PunRPC), true) && (p.Length == count || (p.Length == count + 1 && p[count].ParameterType == typeof(PhotonMessageInfo)));
            });
        return rpcMethods[(type, name, count)] = found;
    }
    #endregion

    /// <summary>
    /// Writes (owner) or reads (replica) the observed components, in their order.
    /// </summary>
    internal void Serialize(PhotonStream stream, PhotonMessageInfo info)
    {
        foreach (Component c in ObservedComponents.Where(c => c != null))
        {
            try
            {
                if (!(c is Transform t)) (c as IPunObservable)?.OnPhotonSerializeView(stream, info);
                else SerializeTransform(t, stream);
            }
            catch (Exception e) { Debug.Log(e.GetType().Name + ": " + e.Message + " in OnPhotonSerializeView of view " + viewID); }
        }
    }

    void SerializeTransform(Transform t, PhotonStream stream)
    {
        OnSerializeTransform o = onSerializeTransformOption;
        bool all = o == OnSerializeTransform.All, both = o == OnSerializeTransform.PositionAndRotation;
        if (all || both || o == OnSerializeTransform.OnlyPosition)
        {
            if (stream.isWriting) stream.SendNext(t.position); else t.position = (Vector3)stream.ReceiveNext();
        }
        if (all || both || o == OnSerializeTransform.OnlyRotation)
        {
            if (stream.isWriting) stream.SendNext(t.rotation); else t.rotation = (Quaternion)stream.ReceiveNext();
        }
        if (all || o == OnSerializeTransform.OnlyScale)
        {
            if (stream.isWriting) stream.SendNext(t.localScale); else t.localScale = (Vector3)stream.ReceiveNext();
        }
    }
}
#endregion

namespace Photon
{
    /// <summary>
    /// PUN's MonoBehaviour with the object's PhotonView.
    /// </summary>
    public class MonoBehaviour : UnityEngine.MonoBehaviour
    {
        public PhotonView photonView { get { return PhotonView.Get(this); } }
    }
}
