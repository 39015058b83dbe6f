/*
 * Update calls RunInputs only while canInteract is set, and both Interact and RunInputs have empty
 * bodies.
 */
using Unity.Netcode;
using UnityEngine;

public class Tools : NetworkBehaviour
{
    public bool canInteract = false;
    public InventoryItem itemFromPlayer;

    public void Interact()
    {
        
    }

    private void Update()
    {
        if (!canInteract)
        {
            return;
        }

        RunInputs();
    }

    public void RunInputs()
    {
        
    }
}
