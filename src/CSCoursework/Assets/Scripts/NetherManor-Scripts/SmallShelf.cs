using Unity.Collections;
using Unity.Netcode;
using UnityEngine;

/// <summary>
/// Four-slot shelf whose slot changes are mirrored to all peers by RPC.
/// </summary>
public class SmallShelf : NetworkBehaviour
{
    [SerializeField] private InventoryItem[] shelfInventory = new InventoryItem[4];

    [SerializeField] public InventoryItem testItemToAdd;
    
    /// <summary>
    /// Returns 0 when everything fits, the overflow after topping up a stack, or -1 when no stack
    /// or empty slot can take it.
    /// </summary>
    public int AddItemToShelf(InventoryItem newItem) //return amount still left to add similar to inventory,
    {                                                               
        //add to existing stacks
        for (int i = 0; i < shelfInventory.Length; i++)
        {
            // Skips slots that are already full and incoming items that are themselves a full
            // stack.
            if (shelfInventory[i] == newItem && shelfInventory[i].GetQuantity() != shelfInventory[i].GetMaxQuantity() && newItem.GetQuantity() != newItem.GetMaxQuantity())
            {
                if (newItem.GetQuantity() + shelfInventory[i].GetQuantity() <= newItem.GetMaxQuantity())
                {
                    shelfInventory[i].AddToQuantity(newItem.GetQuantity()); //add qty to stack

                    // Every call passes false, so receivers replace the slot with the sent total
                    // rather than adding to it.
                    UpdateInventoryServerRPC(i, newItem.GetName(), shelfInventory[i].GetQuantity(), false); //update inventory for sync

                    return 0;
                }
                else
                {
                    // Example: max 10, slot holds 7, incoming 5 leaves 2 and fills the slot to 10.
                    int amountLeft = newItem.GetQuantity() + shelfInventory[i].GetQuantity() - shelfInventory[i].GetMaxQuantity();
                    shelfInventory[i].SetQuantity(shelfInventory[i].GetMaxQuantity()); //set to slot max

                    UpdateInventoryServerRPC(i, newItem.GetName(), shelfInventory[i].GetQuantity(), false); //update inventory for sync

                    return amountLeft;
                }
                    
            }
        }

        //if nothing to add  to, find first null slot and add there
        for (int i = 0; i < shelfInventory.Length; i++)
        {
            if (shelfInventory[i] == null)
            {
                shelfInventory[i] = newItem;

                UpdateInventoryServerRPC(i, newItem.GetName(), newItem.GetQuantity(), false); //update inventory for sync

                return 0;
            }
        }

        //if it gets to this point then all slots are not null (full) and cant be added to (wrong item), return -1
        return -1;
    }

    #region RPCs
    /// <summary>
    /// The name must fit in a FixedString32Bytes, which holds up to 29 UTF-8 bytes.
    /// </summary>
    [Rpc(SendTo.Server)] private void UpdateInventoryServerRPC(int index, FixedString32Bytes itemName, int quantity, bool isAddingToExistingStack) { UpdateInventoryClientRPC(index, itemName, quantity, isAddingToExistingStack) ;}
    [Rpc(SendTo.ClientsAndHost)] private void UpdateInventoryClientRPC(int index, FixedString32Bytes itemName, int quantity, bool isAddingToExistingStack) 
    {
        //IF ADDING TO EXISTING STACK, QUANTITY IS THE AMOUNT ADDED TO EXISTING STACK
        if (isAddingToExistingStack)
        {
            // Requires the slot to already hold an item.
            shelfInventory[index].AddToQuantity(quantity);

            Debug.Log(shelfInventory[index].GetName() + ": " + shelfInventory[index].GetQuantity() + ": " + "was added to shelf");
        } 

        //OTHERWISE THE QUANTITY IS THE TOTAL QUANTITY OF THE SLOT
        else
        {
            shelfInventory[index] = new InventoryItem(itemName.ToString(), quantity);

            Debug.Log(shelfInventory[index].GetName() + ": " + shelfInventory[index].GetQuantity() + ": " + "was added to shelf");
        }
    }
    #endregion

    //Testing Function
    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Alpha1))
        {
            // Adds a copy, so the serialized test item itself never goes onto the shelf.
            InventoryItem _item = new InventoryItem(testItemToAdd.GetName(), testItemToAdd.GetQuantity());
            AddItemToShelf(_item);
        }
    }
}
