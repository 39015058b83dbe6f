/*
 * Holds one inventory entry as a name and a quantity, with stack limit and stackable flags stored
 * alongside. Callers change the quantity directly or through Consume, and an item counts as empty
 * once Consume clears its name.
 */
using UnityEngine;

public class InventoryItem
{
    [SerializeField] private string ItemName;
    [SerializeField] private int Quantity;

    [SerializeField] private int MaxQuantity;
    [SerializeField] private bool CanStack;

    public string GetName()
    {
        return ItemName;
    }

    public void SetName(string n)
    {
        ItemName = n;
    }


    public int GetQuantity()
    {
        return Quantity;
    }
    public void SetQuantity(int Q)
    {
        Quantity = Q;
    }

    public int GetMaxQuantity()
    {
        return MaxQuantity;
    }
    public void SetMaxQuantity(int newMaxQuantity)
    {
        MaxQuantity = newMaxQuantity;
    }

    public bool GetCanStack()
    {
        return CanStack;
    }
    public void SetCanStack(bool newCanStack)
    {
        CanStack = newCanStack;
    }

    /// <summary>
    /// Nothing here checks the sum against MaxQuantity.
    /// </summary>
    public void AddToQuantity(int addingQuantity)
    {
        Quantity += addingQuantity;
    }

    public bool CheckIfCanConsume(int ConsumeAmount)
    {
        // Runs the same test as Consume but leaves the item unchanged.
        if (Quantity >= ConsumeAmount) { return true; }
        return false;
    }

    public bool Consume(int ConsumeAmount)
    {
        if (Quantity >= ConsumeAmount)
        {
            this.Quantity -= ConsumeAmount;
            // Emptying clears the name to "", which InventoryManager treats as a free slot. For
            // example, quantity 1 consuming 1 leaves 0 and "", while consuming 5 from 3 returns
            // false and changes nothing.
            if (Quantity <= 0) { ItemName = ""; }
            return true;
        }
        return false;
    }

    public InventoryItem() { }
    public InventoryItem(string N, int Q)
    {
        ItemName = N;
        Quantity = Q;

    }


    ~InventoryItem() { }


}
