/*
 * Adds player input to the table. Interact copies the selected inventory item and enables input
 * for the next Update, where E loads or collects product and P packs one unit. Each change goes
 * through a server RPC that relays to every client and the host, so all copies run the same table
 * method.
 */
using Unity.Netcode;
using UnityEngine;

public class PackagingTableControler : PackagingTable
{
    public bool canInteract = false;
    public InventoryItem itemFromPlayer;

    public void Interact()
    {
        // A separate copy, so capping its quantity below leaves the inventory's own item count
        // untouched.
        InventoryItem _item = new InventoryItem();
        _item.SetName(InventoryManager.instance.GetSelectionItem().GetName());
        _item.SetQuantity(InventoryManager.instance.GetSelectionItem().GetQuantity());

        itemFromPlayer = _item;
        canInteract = true;
    }

    private void Update()
    {
        if (!canInteract)
        {
            return;
        }
        if (Input.GetKeyDown(KeyCode.E))
        {
            // Loading needs an empty table and takes at most 20 units. For example, holding 35
            // consumes 20 and sends 20, while holding 12 consumes all 12. Once capped, 20 fails
            // the < 20 test, so nothing is consumed twice.
            if (amountOfPackagedProduct == 0 && amountOfProduct == 0 && itemFromPlayer.GetName() == "Dried Space Weed" )
            {
                if (itemFromPlayer.GetQuantity() >= 20)
                {
                    InventoryManager.instance.GetSelectionItem().Consume(20);
                    itemFromPlayer.SetQuantity(20);
                }
                if (itemFromPlayer.GetQuantity() < 20)
                {
                    InventoryManager.instance.GetSelectionItem().Consume(itemFromPlayer.GetQuantity());
                }


               
                AddProductServerRpc(itemFromPlayer.GetQuantity(), itemFromPlayer.GetName());
            }

            if (amountOfProduct == 0 && amountOfPackagedProduct > 0)
            {
                InventoryItem _item = new InventoryItem();
                // The packed count is read from this peer's state before the clear is relayed.
                _item.SetName(ReturnNameLocal());
                _item.SetQuantity(ReturnAmountLocal());
                InventoryManager.instance.PickUpItem(_item);

                TakeProductServerRpc();
            }
        }

        if (Input.GetKeyDown(KeyCode.P))
        {
            PackProductServerRpc();
        }

        // Cleared every frame, so keys only register in the Update right after an Interact call.
        canInteract = false;
    }

    #region Functions
    [Rpc(SendTo.Server)] private void AddProductServerRpc(int _ammount, string _name) { AddProductClientRpc(_ammount, _name); }
    [Rpc(SendTo.ClientsAndHost)] private void AddProductClientRpc(int _ammount, string _name) { AddProduct(_ammount, _name); }

    [Rpc(SendTo.Server)] private void PackProductServerRpc() { PackProductClientRpc(); }
    [Rpc(SendTo.ClientsAndHost)] private void PackProductClientRpc() { PackProduct(); }

    [Rpc(SendTo.Server)] private void TakeProductServerRpc() { TakeProductClientRpc(); }
    [Rpc(SendTo.ClientsAndHost)] private void TakeProductClientRpc() { TakePackagedProducts(); }
    #endregion
}
