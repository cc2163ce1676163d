// Stand-in for Photon's cloud (master and game servers): rooms, actors, the master client and the
// event cache, relaying messages between the players of one process. Its API uses BCL types only,
// as every player runs in its own AssemblyLoadContext while this assembly is shared.
using System.Collections.Generic;
using System.Linq;

namespace PhotonServer
{
    /// <summary>
    /// Clients send operations (object[], the first item names it) and poll their inbox. A
    /// "raise" goes to Others, All, MasterClient or the actor of that (positive) number.
    /// </summary>
    public static class Relay
    {
        #region State
        sealed class Client
        {
            public readonly Queue<object[]> inbox = new Queue<object[]>(), held = new Queue<object[]>();
            public bool cut;
            public string version = "", name = "";
            public Room room;
            public int actor;
        }

        sealed class Room
        {
            public string version, name;
            public int maxPlayers, nextActor = 1;
            public bool visible;
            public readonly SortedDictionary<int, Client> actors = new SortedDictionary<int, Client>();
            public readonly List<(int actor, bool keep, object[] ev)> cache = new List<(int, bool, object[])>();
            public int Master { get { return actors.Count == 0 ? 0 : actors.Keys.First(); } }
        }

        public const int Others = -1, All = -2, MasterClient = -3;
        static readonly object gate = new object();
        static readonly Dictionary<int, Client> clients = new Dictionary<int, Client>();
        static readonly Dictionary<(string, string), Room> rooms = new Dictionary<(string, string), Room>();
        static int lastClient;
        #endregion

        #region Client API
        /// <summary>
        /// A new client, not yet connected to any game version; returns its id.
        /// </summary>
        public static int Open()
        {
            lock (gate)
            {
                clients[++lastClient] = new Client();
                return lastClient;
            }
        }

        /// <summary>
        /// Runs an operation, or holds it while the client is cut.
        /// </summary>
        public static void Send(int client, params object[] operation)
        {
            lock (gate)
            {
                if (!clients.TryGetValue(client, out Client c)) return;
                if (c.cut) c.held.Enqueue(operation);
                else Process(c, operation);
            }
        }

        /// <summary>
        /// The next message for the client, or null (always null while it is cut).
        /// </summary>
        public static object[] Poll(int client)
        {
            lock (gate)
            {
                return clients.TryGetValue(client, out Client c) && !c.cut && c.inbox.Count > 0 ? c.inbox.Dequeue() : null;
            }
        }

        /// <summary>
        /// Cuts or restores a client's connection; on restore its held operations run in order.
        /// </summary>
        public static void SetCut(int client, bool cut)
        {
            lock (gate)
            {
                if (!clients.TryGetValue(client, out Client c)) return;
                c.cut = cut;
                while (!c.cut && c.held.Count > 0) Process(c, c.held.Dequeue());
            }
        }

        /// <summary>
        /// Players in that room, or -1 when there is none.
        /// </summary>
        public static int PlayerCount(string version, string room)
        {
            lock (gate) { return rooms.TryGetValue((version, room), out Room r) ? r.actors.Count : -1; }
        }

        /// <summary>
        /// Forgets every client and room.
        /// </summary>
        public static void Reset()
        {
            lock (gate)
            {
                clients.Clear();
                rooms.Clear();
            }
        }
        #endregion

        #region Operations
        static void Post(Client c, params object[] message) { c.inbox.Enqueue(message); }

        static void Process(Client c, object[] op)
        {
            switch ((string)op[0])
            {
                case "connect": c.version = (string)op[1]; Post(c, "connected"); break;
                case "lobby": Post(c, "lobby"); break;
                case "leave": Leave(c); Post(c, "left"); break;
                case "name": c.name = (string)op[1]; Raise(c, Others, false, false, null); break;
                case "raise": Raise(c, (int)op[1], (bool)op[2], (bool)op[3], (object[])op[4]); break;
                default: Enter(c, op); break;
            }
        }

        /// <summary>
        /// op: kind, room name, player name[, maxPlayers, visible]. Answers "joined" (created,
        /// actor, master, actor/name pairs) then the cached events, or "failed" (create, code,
        /// message).
        /// </summary>
        static void Enter(Client c, object[] op)
        {
            string kind = (string)op[0], name = (string)op[1];
            rooms.TryGetValue((c.version, name), out Room r);
            bool create = kind == "create" || (kind == "joinOrCreate" && r == null);
            if (create && r != null) Post(c, "failed", true, (short)32766, "A game with the specified id already exist.");
            else if (!create && r == null) Post(c, "failed", false, (short)32758, "Game does not exist");
            else if (!create && r.maxPlayers > 0 && r.actors.Count >= r.maxPlayers) Post(c, "failed", false, (short)32765, "Game full");
            else
            {
                if (create) rooms[(c.version, name)] = r = new Room { version = c.version, name = name, maxPlayers = (int)op[3], visible = (bool)op[4] };
                c.name = (string)op[2];
                c.actor = r.nextActor++;
                c.room = r;
                foreach (Client o in r.actors.Values) Post(o, "enter", c.actor, c.name);
                r.actors[c.actor] = c;
                Post(c, "joined", create, c.actor, r.Master, r.actors.SelectMany(a => new object[] { a.Key, a.Value.name }).ToArray());
                foreach (var e in r.cache) Post(c, "ev", e.actor, e.ev);
            }
        }

        /// <summary>
        /// Drops the actor's cached events except scene objects', tells the others who left and
        /// who is master, removes an empty room.
        /// </summary>
        static void Leave(Client c)
        {
            Room r = c.room;
            if (r == null) return;
            r.actors.Remove(c.actor);
            r.cache.RemoveAll(e => e.actor == c.actor && !e.keep);
            if (r.actors.Count == 0) rooms.Remove((r.version, r.name));
            foreach (Client o in r.actors.Values) Post(o, "leave", c.actor, r.Master);
            c.room = null;
            c.actor = 0;
        }

        /// <summary>
        /// An event (or, when null, the sender's new name) to its targets; cached if asked.
        /// </summary>
        static void Raise(Client c, int target, bool cache, bool keep, object[] ev)
        {
            Room r = c.room;
            if (r == null) return;
            foreach (Client o in r.actors.Values)
                if (target == All || (target == Others && o != c) || (target == MasterClient && o.actor == r.Master) || target == o.actor) Post(o, ev == null ? "name" : "ev", c.actor, ev ?? (object)c.name);
            if (cache) r.cache.Add((c.actor, keep, ev));
        }
        #endregion
    }
}
