// Stand-in for Facepunch.Steamworks, not Steam: sign-in and lobbies held in this process. The local user is named
// after the machine's user; the only other Steam users are the friends that the start plays (FriendJoins,
// FriendInvites, FriendStarts). Callbacks wait in a queue until RunCallbacks, as Steam's callback pump does.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Steamworks.Data;

namespace Steamworks
{
    public struct SteamId
    {
        public ulong Value;
        public static implicit operator SteamId(ulong value) { return new SteamId { Value = value }; }
        public static implicit operator ulong(SteamId id) { return id.Value; }
        public override string ToString() { return Value.ToString(); }
    }

    public static class SteamClient
    {
        internal static readonly Dictionary<ulong, string> users = new Dictionary<ulong, string>();
        static readonly Queue<Action> callbacks = new Queue<Action>();

        public static bool IsLoggedOn { get; private set; }
        public static SteamId SteamId { get; private set; }
        public static string Name => users[SteamId];

        /// <summary>
        /// Unlike Facepunch.Steamworks, this never fails and never checks that Steam is running. It
        /// ignores appid and also ignores asyncCallbacks: callbacks wait for RunCallbacks even when
        /// it is true, where the library would pump them on its own.
        /// </summary>
        public static void Init(uint appid, bool asyncCallbacks = true)
        {
            SteamId = User(Environment.UserName);
            IsLoggedOn = true;
        }

        public static void RunCallbacks()
        {
            while (callbacks.Count > 0) callbacks.Dequeue()();
        }

        public static void Shutdown()
        {
            IsLoggedOn = false;
            users.Clear();
            callbacks.Clear();
            Lobby.backends.Clear();
            SteamMatchmaking.Shutdown();
        }

        internal static void Post(Action callback) { callbacks.Enqueue(callback); }

        internal static SteamId User(string name)
        {
            ulong known = users.FirstOrDefault(u => u.Value == name).Key;
            if (known != 0) return known;
            ulong id = 76561197960265729UL + (ulong)users.Count;
            users[id] = name;
            return id;
        }
    }

    public static class SteamMatchmaking
    {
        public static event Action<Lobby> OnLobbyEntered;
        public static event Action<Friend, Lobby> OnLobbyInvite;
        public static event Action<Lobby, uint, ushort, SteamId> OnLobbyGameCreated;
        public static event Action<Lobby, Friend> OnLobbyMemberJoined;

        /// <summary>
        /// This always succeeds, whereas the library's task can yield null when Steam fails to
        /// create the lobby.
        /// </summary>
        public static Task<Lobby?> CreateLobbyAsync(int maxMembers = 100)
        {
            Lobby lobby = Lobby.Create(SteamClient.SteamId, maxMembers);
            lobby.Join();
            return Task.FromResult<Lobby?>(lobby);
        }

        // Steam's part: another user, a friend named `name`, joins the lobby that the local user is in.
        public static string FriendJoins(string name)
        {
            Lobby lobby = Lobby.Newest(state => state.Members.Contains(SteamClient.SteamId));
            Lobby.Backend state = lobby.State;
            if (!state.Joinable || state.Members.Count >= state.MaxMembers) return name + " cannot join: the lobby is not joinable or is full";
            Friend friend = new Friend(SteamClient.User(name));
            state.Members.Add(friend.Id);
            SteamClient.Post(() => OnLobbyMemberJoined?.Invoke(lobby, friend));
            return name + " joins the lobby";
        }

        // Steam's part: the friend makes a lobby of their own and invites the local user to it.
        public static string FriendInvites(string name)
        {
            Friend friend = new Friend(SteamClient.User(name));
            Lobby lobby = Lobby.Create(friend.Id, 4);
            SteamClient.Post(() => OnLobbyInvite?.Invoke(friend, lobby));
            return name + " invites you";
        }

        // Steam's part: the friend starts the game in their newest lobby, as StartGame does.
        public static string FriendStarts(string name)
        {
            SteamId friend = SteamClient.User(name);
            Lobby lobby = Lobby.Newest(state => state.Owner.Value == friend.Value);
            lobby.SetData("Has Started", "Yes");
            lobby.SetGameServer(friend);
            return name + " starts the game";
        }

        internal static void Entered(Lobby lobby) { SteamClient.Post(() => OnLobbyEntered?.Invoke(lobby)); }

        internal static void GameCreated(Lobby lobby, SteamId server) { SteamClient.Post(() => OnLobbyGameCreated?.Invoke(lobby, 0, 0, server)); }

        internal static void Shutdown() { OnLobbyEntered = null; OnLobbyInvite = null; OnLobbyGameCreated = null; OnLobbyMemberJoined = null; }
    }
}

namespace Steamworks.Data
{
    public struct Friend
    {
        public SteamId Id;
        public Friend(SteamId steamid) { Id = steamid; }
        public string Name => SteamClient.users[Id];
    }

    public struct Lobby
    {
        internal class Backend
        {
            public SteamId Owner;
            public int MaxMembers;
            public bool Joinable;
            public readonly List<SteamId> Members = new List<SteamId>();
            public readonly Dictionary<string, string> Data = new Dictionary<string, string>();
        }

        internal static readonly Dictionary<ulong, Backend> backends = new Dictionary<ulong, Backend>();

        public SteamId Id { get; private set; }
        internal Backend State => backends[Id];

        internal static Lobby Create(SteamId owner, int maxMembers)
        {
            var lobby = new Lobby { Id = 109775240917469184UL + (ulong)backends.Count };
            backends[lobby.Id] = new Backend { Owner = owner, MaxMembers = maxMembers };
            lobby.State.Members.Add(owner);
            return lobby;
        }

        internal static Lobby Newest(Func<Backend, bool> which)
        {
            return new Lobby { Id = backends.Last(b => which(b.Value)).Key };
        }

        public Friend Owner => new Friend(State.Owner);
        public IEnumerable<Friend> Members => State.Members.Select(id => new Friend(id)).ToArray();
        public bool IsOwnedBy(SteamId k) { return State.Owner.Value == k.Value; }
        // The only other users here are the local user's friends, so a friends-only lobby lets them all in.
        public void SetFriendsOnly() { }
        public void SetJoinable(bool b) { State.Joinable = b; }
        public string GetData(string key) { return State.Data.TryGetValue(key, out string value) ? value : ""; }
        public bool SetData(string key, string value) { State.Data[key] = value; return true; }

        public void SetGameServer(SteamId steamServer)
        {
            if (State.Members.Contains(SteamClient.SteamId)) SteamMatchmaking.GameCreated(this, steamServer);
        }

        public void Join()
        {
            if (!State.Members.Contains(SteamClient.SteamId)) State.Members.Add(SteamClient.SteamId);
            SteamMatchmaking.Entered(this);
        }

        public void Leave()
        {
            // The lobby's record stays even after its last member leaves, whereas Steam deletes an
            // empty lobby.
            if (backends.ContainsKey(Id)) State.Members.Remove(SteamClient.SteamId);
        }
    }
}
