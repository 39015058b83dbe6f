/*
 * Connects this game to a session and lets peers create and remove networked objects. Host and
 * client buttons start the cached NetworkManager, which Start must fetch first, and OnValueChanged
 * copies the address and port fields into the UnityTransport so a client connects to them. Server
 * RPCs spawn prefabs chosen by an item string, destroy spawned objects by ID, and spawn world
 * drops, whose item data is then broadcast to every peer. Update keeps polling until the local
 * player object exists, and InteractBlock and InventoryManager read it from here.
 */
using Unity.Netcode;
using Unity.Collections;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class GameManager : NetworkBehaviour
{

    private string AddressInput = "";
    private string PortInput = "";
    public NetworkObject LocalPlayerObject;
    public GameObject NetworkManagerGameObject;
    private NetworkManager NManager;
    private NetworkObject NetObject;

    public GameObject AddressInputField;
    public GameObject PortInputField;

    [Header("Prefabs")]
    [SerializeField] private NetworkObject GrowPotPrefab;
    [SerializeField] private NetworkObject WallBlockPrefab;
    [SerializeField] private NetworkObject WorldDropItem;

    [SerializeField] private GameObject TheFloorItems;





    void Start()
    {
        NManager = NetworkManagerGameObject.GetComponent<NetworkManager>();
        NetObject = GetComponent<NetworkObject>();
    }

    public void ClientButton()
    {
        if (NManager != null) { NManager.StartClient(); }
    }
    public void HostButton()
    {
        if (NManager != null) { NManager.StartHost(); }
    }

    public void OnValueChanged()
    {
        this.AddressInput = AddressInputField.GetComponent<TMP_InputField>().text;
        this.PortInput = PortInputField.GetComponent<TMP_InputField>().text;
        // ushort.Parse throws for empty or non-numeric port text and for values above 65535. In
        // those cases SetConnectionData is never reached and the transport keeps its previous
        // settings.
        NetworkManagerGameObject.GetComponent<Unity.Netcode.Transports.UTP.UnityTransport>().SetConnectionData(this.AddressInput, ushort.Parse(this.PortInput));

    }

    [Rpc(SendTo.Server)]
    public void SpawnItemRpc(string Item, Vector3 Position)
    {
        if (NetworkManager == null) { return; }
        if (!NetworkManager.IsListening) { return; }

        // Only a host passes this check. A server that is not also a host prints the message and
        // spawns nothing.
        if (!NetworkManager.Singleton.IsHost) { print("Is Not Host"); return; }

        print("Creating " + Item + " At " + Position.ToString());

        // Matching is exact on the item string, so any other name, or a prefab left unassigned,
        // creates nothing.
        if (Item == "Basic Plant Pot" && GrowPotPrefab != null)
        {
            NetworkObject NObj = Instantiate(GrowPotPrefab);
            NObj.transform.position = Position;
            NObj.Spawn();
        }
        if (Item == "WallBlock" && WallBlockPrefab != null)
        {
            NetworkObject NObj = Instantiate(WallBlockPrefab);
            NObj.transform.position = Position;
            NObj.Spawn();
        }

    }
    [Rpc(SendTo.Server)]
    public void DeleteNetworkObjectRpc(ulong NetObjectID)
    {
        if (NetworkManager == null) { return; }
        if (!NetworkManager.IsListening) { return; }

        print("Destroying NetObject: " + NetObjectID.ToString());
        try
        {
            // The GameObject is destroyed first, then the NetworkObject component. An ID missing
            // from SpawnedObjects throws KeyNotFoundException, which the catch prints instead of
            // letting it propagate.
            Destroy(NetworkManager.SpawnManager.SpawnedObjects[NetObjectID].gameObject);
            Destroy(NetworkManager.SpawnManager.SpawnedObjects[NetObjectID]);

        }
        catch (System.Exception e)
        {
            print(e);
        }
    }
    [Rpc(SendTo.Everyone)]
    public void UpdateInteractBlockRpc(ulong NetObjectID, string Type, int Quantity)
    {
        if (NetworkManager == null) { return; }
        if (!NetworkManager.IsListening) { return; }

        // This runs on every peer, so the ID must already be spawned locally and carry an
        // InteractBlock. Otherwise the lookup throws, and nothing here catches it.
        NetworkManager.SpawnManager.SpawnedObjects[NetObjectID].gameObject.GetComponent<InteractBlock>().TheStoredItem.SetName(Type);
        NetworkManager.SpawnManager.SpawnedObjects[NetObjectID].gameObject.GetComponent<InteractBlock>().TheStoredItem.SetQuantity(Quantity);
    }

    [Rpc(SendTo.Server)]
    public void SpawnWorldDropItemRpc(string Item, int Quantity, string Type, Vector3 Position)
    {
        if (NetworkManager == null) { return; }
        if (!NetworkManager.IsListening) { return; }

        if (!NetworkManager.Singleton.IsHost) { print("Is Not Host"); return; }

        print("Creating " + Item + " At " + Position.ToString());


        NetworkObject NObj = null;
        if (Item == "WorldDropItem" && WorldDropItem != null)
        {
            NObj = Instantiate(WorldDropItem);
            NObj.transform.position = Position;
            NObj.Spawn();

            // Sent right after Spawn so each peer names the new block's item with Type and sets
            // its quantity. Item only picks the prefab. For example, dropping one Seed calls
            // ("WorldDropItem", 1, "Seed", pos), and the block then shows Seed[1X].
            UpdateInteractBlockRpc(NObj.NetworkObjectId, Type, Quantity);
        }
    }



    /// <summary>
    /// Gives non-RPC callers a plain method that forwards to the server spawn RPC.
    /// </summary>
    public void InvokeSpawnItem(string Item, Vector3 Position)
    {

        SpawnItemRpc(Item, Position);
    }

    void Update()
    {
        if (LocalPlayerObject == null)
        {
            if (NManager != null)
            {
                // PlayerObject stays null until this client's player has spawned, so the check
                // repeats every frame until a value is found.
                LocalPlayerObject = NManager.LocalClient.PlayerObject;
            }
        }
    }
}
