/*
 * Highlights the selected inventory slot and sets slot names through one shared static instance.
 */
using UnityEngine;

public class InventoryUIManager : MonoBehaviour
{
    public static InventoryUIManager instance;

    [SerializeField] ItemSlotUI[] inventorySlots;

    [SerializeField] int selection;

    void Start()
    {
        // A later instance removes only this component and keeps the first one as the shared
        // instance.
        if (instance)
        {
            Destroy(this);
            return;
        }

        instance = this;

        inventorySlots[selection].SetSelected();
    }

    public void UpdateSelection(int newSelection)
    {
        // newSelection must be a valid index into inventorySlots; the old slot turns white before
        // the new one turns green.
        inventorySlots[selection].SetSelected(false);
        selection = newSelection;
        inventorySlots[selection].SetSelected();
    }

    public void UpdateItemSlot(string itemName, int index)
    {
        inventorySlots[index].SetInfo(itemName);
    }
}
