/*
 * Lets the local player load Space Weed from the selected inventory slot onto a drying rack, or
 * take the rack's product back, and mirrors each change to every peer over Netcode RPCs. Interact
 * copies the selected item and opens a one-frame window. The next Update reads the E key, updates
 * the local inventory, then sends a server RPC that rebroadcasts to clients and host, where the
 * inherited AddProduct or TakeProduct runs. The inherited hasProduct decides which branch applies.
 */
using TMPro;
using Unity.Netcode;
using UnityEngine;

public class BasicDryingRackControls : BasicDryingRack
{
    public bool canInteract;
    public InventoryItem itemFromPlayer;
    public void Interact()
    {
        // A fresh InventoryItem is built so that capping its quantity below does not change the
        // inventory's own selected item.
        InventoryItem item = new InventoryItem();
        item.SetName(InventoryManager.instance.GetSelectionItem().GetName());
        item.SetQuantity(InventoryManager.instance.GetSelectionItem().GetQuantity());
        itemFromPlayer = item;
        canInteract = true;
    }

    private void Update()
    {
        if (!canInteract)
            return;

        if (Input.GetKeyDown(KeyCode.E) && !hasProduct)
        {
            if (itemFromPlayer.GetName() == "Space Weed")
            {
                // At most 20 go onto the rack: with 35 selected, 20 are consumed and the copy is
                // cut to 20, so the next check is false and 15 stay in the slot.
                if (itemFromPlayer.GetQuantity() >= 20)
                {
                    InventoryManager.instance.GetSelectionItem().Consume(20);
                    itemFromPlayer.SetQuantity(20);
                }

                // Below 20 the whole stack is used, e.g. 12 consumes all 12 and sends 12 to the
                // rack.
                if (itemFromPlayer.GetQuantity() < 20)
                {
                    InventoryManager.instance.GetSelectionItem().Consume(itemFromPlayer.GetQuantity());
                }

                AddProductServerRpc(itemFromPlayer.GetQuantity(), itemFromPlayer.GetName());
            }
        }
        else if (Input.GetKeyDown(KeyCode.E) && hasProduct)
        {
            // The local player's item is built from the rack's local values before the RPC makes
            // every peer run TakeProduct, so they are read first.
            InventoryItem itemFromRack = new InventoryItem(ReturnProductLocalName(), ReturnProductLocalAmmount());
            InventoryManager.instance.PickUpItem(itemFromRack);

            TakeProductServerRpc();
        }

        // Cleared after any frame that saw it set, so a key press only counts on the first Update
        // after Interact.
        canInteract = false;
    }
    #region Network
    [Rpc(SendTo.Server)]
    private void AddProductServerRpc(int _ammount, string _name)
    {
        // The server only relays to clients and host while Netcode is listening, so a stopped
        // session applies nothing.
        if (NetworkManager.Singleton.IsListening)
        {
            AddProductClientRpc(_ammount, _name);
        }  
    }
    [Rpc(SendTo.ClientsAndHost)]
    private void AddProductClientRpc(int _ammount, string _name)
    {
        if (NetworkManager.Singleton.IsListening)
            AddProduct(_ammount, _name);
    }
    
    [Rpc(SendTo.Server)]
    [Tooltip("!! Make sure you call TakeProductLocal() on the player that is interacting first !!")]
    private void TakeProductServerRpc()
    {
        if (NetworkManager.Singleton.IsListening)
        {
            TakeProductClientRpc();
        }
    }

    [Rpc(SendTo.ClientsAndHost)]
    [Tooltip("!! Make sure you call TakeProductLocal() on the player that is interacting first !!")]
    private void TakeProductClientRpc()
    {
        if (NetworkManager.Singleton.IsListening)
        {
            Debug.Log("Taking product");
            TakeProduct();
        }
    }
    #endregion
}
