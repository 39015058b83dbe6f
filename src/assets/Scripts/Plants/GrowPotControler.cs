/*
 * Lets the local player use the selected inventory item on a networked grow pot by pressing E.
 * Interact takes a snapshot of the selection and arms a flag that lasts one Update. Update matches
 * the snapshot's name against fixed item names and the pot's state flags. Most matches consume one
 * item locally, then call a server RPC that relays to clients and host, where the base-class
 * method changes each copy of the pot.
 */
using Unity.Netcode;
using UnityEngine;

public class GrowPotControler : BasicPotNetworked
{
    public bool canInteract = false;

    public InventoryItem itemFromPlayer = null;
    public void Interact()
    {
        // Copies the name and quantity, so the checks in Update read the selection as it was when
        // Interact ran.
        InventoryItem tempItem = new InventoryItem();
        tempItem.SetName(InventoryManager.instance.GetSelectionItem().GetName());
        tempItem.SetQuantity(InventoryManager.instance.GetSelectionItem().GetQuantity());
        itemFromPlayer = tempItem;
        canInteract = true;

    }

    private void Update()
    {
        // canInteract is cleared at the end of every Update that gets past this check, so each
        // Interact call allows a single frame in which E must be down.
        if (!canInteract)
        {
            return;
        }
        //Growing Medium
        if (Input.GetKeyDown(KeyCode.E) && itemFromPlayer.GetName() == "GrowingMedium" && !hasGrowMedium)
        {
            InventoryManager.instance.GetSelectionItem().Consume(1);
            AddGrowMediumServerRpc();
        }
        //Watering
        if (Input.GetKeyDown(KeyCode.E) && itemFromPlayer.GetName() == "WateringCan")
        {
            WaterPlantServerRpc();
        }
        //Adding A Seed
        if (Input.GetKeyDown(KeyCode.E) && itemFromPlayer.GetName() == "Seed" && !hasSeed)
        {
            InventoryManager.instance.GetSelectionItem().Consume(1);
            // The name sent is always "Seed", since this branch runs only for that name.
            AddSeedServerRpc(itemFromPlayer.GetName());
        }
        //Adding a light
        if (Input.GetKeyDown(KeyCode.E) && itemFromPlayer.GetName() == "Light" && !hasLight && hasLightStand)
        {
            InventoryManager.instance.GetSelectionItem().Consume(1);
            AddGrowLightServerRpc();
        }
        //Adding a light stand
        if (Input.GetKeyDown(KeyCode.E) && itemFromPlayer.GetName() == "LightStand" && !hasLightStand)
        {
            InventoryManager.instance.GetSelectionItem().Consume(1);
            AddLightStandServerRpc();
        }
        if (Input.GetKeyDown(KeyCode.E) && itemFromPlayer.GetName() == "Clippers" && isGrown)
        {
            InventoryItem newStack = new InventoryItem();
            // Product name and amount come from local state and are read before the harvest RPC
            // clears the plant.
            newStack.SetName(ReturnProductNameLocal());
            newStack.SetQuantity(ReturnProductAmmountLocal());
            InventoryManager.instance.PickUpItem(newStack);
            HarvistPlantServerRpc();
        }

        canInteract = false;
    }

    /// <summary>
    /// Each pair forwards unchanged: the server method only calls the ClientsAndHost RPC, which
    /// runs the base action on every receiver.
    /// </summary>
    [Rpc(SendTo.Server)]
    private void WaterPlantServerRpc()
    {
        WaterPlantClientRpc();
    }
    [Rpc(SendTo.ClientsAndHost)]
    private void WaterPlantClientRpc()
    {
        WaterPlant();
    }

    [Rpc(SendTo.Server)]
    private void AddSeedServerRpc(string name)
    {
        AddSeedClientRpc(name);
    }
    [Rpc(SendTo.ClientsAndHost)]
    private void AddSeedClientRpc(string n)
    {
        AddSeed(n);
    }
    [Rpc(SendTo.Server)]
    private void AddGrowMediumServerRpc()
    {
        AddGrowMediumClientRpc();
    }
    [Rpc(SendTo.ClientsAndHost)]
    private void AddGrowMediumClientRpc()
    {
        AddGrowMedium();
    }
    [Rpc(SendTo.Server)]
    private void AddGrowLightServerRpc()
    {
        AddGrowLightClientRpc();
    }
    [Rpc(SendTo.ClientsAndHost)]
    private void AddGrowLightClientRpc()
    {
        AddGrowLight();
    }
    [Rpc(SendTo.Server)]
    private void AddLightStandServerRpc()
    {
        AddLightStandClientRpc();
    }
    [Rpc(SendTo.ClientsAndHost)]
    private void AddLightStandClientRpc()
    {
        AddLightStand();
    }
    [Rpc(SendTo.Server)]
    private void HarvistPlantServerRpc()
    {
        HarvistPlantClientRpc();
    }
    [Rpc(SendTo.ClientsAndHost)]
    private void HarvistPlantClientRpc()
    {
        HarvistPlant();
    }
}
