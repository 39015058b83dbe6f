// Stand-in for Unity Netcode for GameObjects and its UnityTransport, not the real package: a host-only network
// in one process. The host spawns the scene's network objects and the local player; a client has no remote host
// to reach, so no player arrives. Without Unity's code weaving an RPC method runs where it is called.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Unity.Netcode
{
    public enum SendTo { Server, NotServer, ClientsAndHost, Everyone }

    public class RpcAttribute : Attribute { public RpcAttribute(SendTo target) { } }

    public class ClientRpcAttribute : Attribute { }

    public struct ClientRpcSendParams { public IReadOnlyList<ulong> TargetClientIds; }

    public struct ClientRpcParams { public ClientRpcSendParams Send; }

    public enum NetworkVariableReadPermission { Everyone, Owner }

    public enum NetworkVariableWritePermission { Server, Owner }

    public class NetworkVariable<T>
    {
        public T Value;
        /// <summary>
        /// Permissions are ignored, and a new value reaches no other peer; Netcode checks the write
        /// permission on each write and sends changes to clients.
        /// </summary>
        public NetworkVariable(T value = default, NetworkVariableReadPermission readPerm = NetworkVariableReadPermission.Everyone,
            NetworkVariableWritePermission writePerm = NetworkVariableWritePermission.Server) { Value = value; }
    }

    public struct NetworkTime
    {
        public float TimeAsFloat;
    }

    public class NetworkClient
    {
        public NetworkObject PlayerObject;
    }

    public class NetworkSpawnManager
    {
        public readonly Dictionary<ulong, NetworkObject> SpawnedObjects = new Dictionary<ulong, NetworkObject>();
    }

    public class NetworkManager : MonoBehaviour
    {
        public static NetworkManager Singleton { get; private set; }
        public GameObject PlayerPrefab;
        public bool IsServer { get; private set; }
        public bool IsClient { get; private set; }
        public bool IsHost { get; private set; }
        public bool IsListening { get; private set; }
        public ulong LocalClientId => 0;
        public NetworkClient LocalClient { get; } = new NetworkClient();
        public NetworkSpawnManager SpawnManager { get; } = new NetworkSpawnManager();
        public NetworkTime ServerTime => new NetworkTime { TimeAsFloat = Time.time };
        public NetworkTime LocalTime => ServerTime;

        public NetworkManager() { Singleton = this; }

        public bool StartHost()
        {
            // Nothing checks for an already running network: Netcode refuses a second start and
            // returns false, while here a second call spawns another player.
            IsServer = IsClient = IsHost = IsListening = true;
            foreach (NetworkObject sceneObject in FindObjectsOfType<NetworkObject>()) sceneObject.Spawn();
            LocalClient.PlayerObject = Instantiate(PlayerPrefab).GetComponent<NetworkObject>();
            LocalClient.PlayerObject.Spawn();
            return true;
        }

        public bool StartClient()
        {
            IsClient = IsListening = true;
            var connection = GetComponent<Transports.UTP.UnityTransport>().ConnectionData;
            Debug.Log("Client started, connecting to " + connection.Address + ":" + connection.Port + " (no remote host in this stand-in)");
            return true;
        }
    }

    public class NetworkObject : MonoBehaviour
    {
        static ulong nextId = 1;
        public ulong NetworkObjectId { get; private set; }
        public bool IsSpawned { get; private set; }
        /// <summary>
        /// Every spawned object counts as owned here, whereas Netcode compares the object's owner
        /// client id with the local one.
        /// </summary>
        public bool IsOwner => IsSpawned;

        public void Spawn()
        {
            NetworkObjectId = nextId++;
            IsSpawned = true;
            NetworkManager.Singleton.SpawnManager.SpawnedObjects[NetworkObjectId] = this;
            foreach (NetworkBehaviour behaviour in gameObject.components.OfType<NetworkBehaviour>().ToArray()) behaviour.OnNetworkSpawn();
        }

        internal override void Destroyed()
        {
            if (IsSpawned) NetworkManager.Singleton.SpawnManager.SpawnedObjects.Remove(NetworkObjectId);
        }
    }

    public class NetworkBehaviour : MonoBehaviour
    {
        public NetworkManager NetworkManager => NetworkManager.Singleton;
        public bool IsServer => NetworkManager != null && NetworkManager.IsServer;
        public bool IsClient => NetworkManager != null && NetworkManager.IsClient;
        public bool IsHost => NetworkManager != null && NetworkManager.IsHost;
        public ulong NetworkObjectId => GetComponent<NetworkObject>().NetworkObjectId;
        public virtual void OnNetworkSpawn() { }
    }
}

namespace Unity.Netcode.Transports.UTP
{
    public class UnityTransport : MonoBehaviour
    {
        public ConnectionAddressData ConnectionData = new ConnectionAddressData { Address = "127.0.0.1", Port = 7777 };

        public void SetConnectionData(string ipv4Address, ushort port, string listenAddress = null)
        {
            ConnectionData.Address = ipv4Address;
            ConnectionData.Port = port;
        }

        public struct ConnectionAddressData
        {
            public string Address;
            public ushort Port;
        }
    }
}
