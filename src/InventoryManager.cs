/*
 * Runs the player's nine-slot hotbar. Start claims a static instance and fills every slot with a
 * fixed starting loadout. Each frame, Update moves Selection with the scroll wheel or number keys,
 * redraws the slot labels, and notifies InventoryUIManager. G consumes one of the selected item,
 * and X drops one through the GameManager's server RPC. PickUpItem merges a picked-up item into a
 * matching or empty slot, and drops it back into the world if neither exists.
 */
using TMPro;
using Unity.Collections;
using Unity.Netcode;
using UnityEngine;
using UnityEngine.UI;

public class InventoryManager : NetworkBehaviour
{
    /// <summary>
    /// The first instance to run Start claims this. Any later instance destroys its own component.
    /// </summary>
    public static InventoryManager instance = null; //the static var can be accessed without creating a new inventory manager
    private NetworkObject LocalPlayerObject;

    [SerializeField] GameObject GameManager;

    public GameObject SlotMarker;
    public GameObject[] Slots;

    public InventoryItem[] SlotItems;

    int Selection = 0;

    /// <summary>
    /// An item's number is its position in this array, so reordering it changes every name–number
    /// mapping.
    /// </summary>
    string[] GameItemsList = { "Tray", "Space Weed", "Dried Space Weed", "GrowingMedium", "Seed", "WateringCan", "Fuel Tank", "Antimatter Tank", "Clippers", "Hoverboard", "LightStand", "Light", "Fries", "Cheeseburger", "Packet of spaceweed", "Milkshake", "Rocket fuel", "Giga Shake", "Basic Plant Pot", "WallBlock" };


    public string GetItemNameFromNum(int num)
    {
        string ReturnItem = "";
        if (num >= 0 && num < GameItemsList.Length) //between 0 and length of gameitemlist
        {
            ReturnItem = GameItemsList[num];
        }
        return ReturnItem;
    }
    public int GetNumFromItemName(string ItemName)
    {
        // Returns -1 when the name is absent. The loop has no break, so a duplicated name would
        // yield its last index.
        int ReturnNum = -1;
        for (int i = 0; i < GameItemsList.Length; i++)
        {
            if (GameItemsList[i] == ItemName)
            {
                ReturnNum = i;
            }
        }

        return ReturnNum;
    }

    private string GetRandomItemName()
    {
        // The integer Random.Range excludes its maximum, so this picks indices 1 to 10, "Space
        // Weed" through "Hoverboard". "Tray" at index 0 is never chosen.
        return GetItemNameFromNum(Random.Range(1, 11));
    }

    void Start()
    {
        if (instance)
        {
            Destroy(this);
            return;
        }
        instance = this;

        // Nine entries match the 0–8 range of Selection, so Slots must also hold at least nine
        // objects.
        SlotItems = new InventoryItem[9];

        for (int i = 0; i < SlotItems.Length; i++)
        {
            SlotItems[i] = new InventoryItem(GetRandomItemName(), Random.Range(1, 10));
            Slots[i].GetComponentInChildren<TMP_Text>().text = SlotItems[i].GetName() + "\n[" + SlotItems[i].GetQuantity().ToString() + "X]";

        }

        // These assignments replace all nine random entries, and Update rewrites the labels from
        // them on the next frame.
        SlotItems[0] = new InventoryItem("GrowingMedium", 20);
        SlotItems[1] = new InventoryItem("WateringCan", 1);
        SlotItems[2] = new InventoryItem("Seed", 20);
        SlotItems[3] = new InventoryItem("Light", 20);
        SlotItems[4] = new InventoryItem("LightStand", 20);
        SlotItems[5] = new InventoryItem("Clippers", 1);
        SlotItems[6] = new InventoryItem("Basic Plant Pot", 10);
        SlotItems[7] = new InventoryItem("WallBlock", 10);
        SlotItems[8] = new InventoryItem("Space Weed", 20);
    }



    public InventoryItem GetSelectionItem()
    {
        // Returns the live slot object, so callers that modify it change the inventory directly.
        return (SlotItems[Selection]);
    }
    public void RemoveFromSelectionItem(int Num)
    {
        SlotItems[Selection].Consume(Num);
    }







    private void DropItemSpecific(InventoryItem I)
    {

        // Drops the whole stack at the player's position, so LocalPlayerObject must already be
        // set.
        GameManager.GetComponent<GameManager>().SpawnWorldDropItemRpc("WorldDropItem", I.GetQuantity(), I.GetName(), LocalPlayerObject.transform.position);
    }



    private void DropItem()
    {
        if (SlotItems[Selection].CheckIfCanConsume(1))
        {
            // Spawns the drop before decrementing. A Seed slot of 20 drops one Seed and keeps 19,
            // and at 1 the slot reaches 0 and its name clears.
            GameManager.GetComponent<GameManager>().SpawnWorldDropItemRpc("WorldDropItem", 1, SlotItems[Selection].GetName(), LocalPlayerObject.transform.position);
            SlotItems[Selection].Consume(1);
        }

    }

    private void UseInHand()
    {
        if (LocalPlayerObject != null)
        {

            string SelectedItemName = SlotItems[Selection].GetName();

            // Consume empties a slot to "" rather than null, so an empty slot gets past this check
            // and reaches the quantity test, which fails at 0.
            if (SelectedItemName != null)
            {


                if (SlotItems[Selection].CheckIfCanConsume(1))
                {
                    SlotItems[Selection].Consume(1);
                    print("Used Consumable " + SelectedItemName);
                }
                else
                {
                    print("Cannot Use Consumable, None Left!");
                }

            }

        }


    }

    public void PickUpItem(InventoryItem I)
    {
        bool WasAbleToStack = false;
        // HasStack stops an item from landing in an empty slot when a matching stack sits later in
        // the array. With slots ["", "Seed"], picking up Seed skips slot 0 and merges into slot 1.
        bool HasStack = System.Array.Exists(SlotItems, Slot => Slot.GetName() == I.GetName());

        for (int i = 0; i < SlotItems.Length; i++)
        {
            if (SlotItems[i].GetName() == I.GetName())
            {
                if (!WasAbleToStack)
                {
                    // Only the first matching slot is increased, and nothing caps the result at
                    // MaxQuantity.
                    SlotItems[i].SetQuantity(SlotItems[i].GetQuantity() + I.GetQuantity()); WasAbleToStack = true;
                }
            }
            else if (SlotItems[i].GetName() == "" && !WasAbleToStack && !HasStack)
            {
                SlotItems[i].SetName(I.GetName());
                SlotItems[i].SetQuantity(I.GetQuantity());
                WasAbleToStack = true;
            }
        }

        print("Was Able To Pickup: " + WasAbleToStack.ToString() + " ( " + I.GetName() + " | " + I.GetQuantity().ToString() + ")");

        if (!WasAbleToStack)
        {
            // Reached only when no slot matches and no empty slot exists. The item then returns to
            // the world at the player's feet.
            DropItemSpecific(I);
        }
    }

    // Update is called once per frame
    void Update()
    {

        if (Input.GetAxis("Mouse ScrollWheel") > 0f) // forward
        {
            // Scrolling forward moves the selection left and wraps from 0 to 8. Scrolling backward
            // wraps from 8 to 0.
            Selection--;
            if (Selection < 0) { Selection = 8; }
        }
        else if (Input.GetAxis("Mouse ScrollWheel") < 0f) // backwards
        {
            Selection++;
            if (Selection > 8) { Selection = 0; }
        }

        for (int i = 0; i < SlotItems.Length; i++)
        {
            if (SlotItems[i].GetName() != "")
            {
                Slots[i].GetComponentInChildren<TMP_Text>().text = SlotItems[i].GetName() + "\n[" + SlotItems[i].GetQuantity().ToString() + "X]";
            }
            else
            {
                Slots[i].GetComponentInChildren<TMP_Text>().text = "";
            }
            // InventoryUIManager.instance must already exist, or this throws every frame.
            InventoryUIManager.instance.UpdateItemSlot(SlotItems[i].GetName(), i);

        }

        if (LocalPlayerObject == null)
        {
            // Polls until GameManager has found the player, which drops and the G key need.
            LocalPlayerObject = GameManager.GetComponent<GameManager>().LocalPlayerObject;
        }



        // The number keys are read after the scroll wheel, so on the same frame a key press wins.
        if (Input.GetKeyDown(KeyCode.Alpha1)) { Selection = 0; }
        if (Input.GetKeyDown(KeyCode.Alpha2)) { Selection = 1; }
        if (Input.GetKeyDown(KeyCode.Alpha3)) { Selection = 2; }
        if (Input.GetKeyDown(KeyCode.Alpha4)) { Selection = 3; }
        if (Input.GetKeyDown(KeyCode.Alpha5)) { Selection = 4; }
        if (Input.GetKeyDown(KeyCode.Alpha6)) { Selection = 5; }
        if (Input.GetKeyDown(KeyCode.Alpha7)) { Selection = 6; }
        if (Input.GetKeyDown(KeyCode.Alpha8)) { Selection = 7; }
        if (Input.GetKeyDown(KeyCode.Alpha9)) { Selection = 8; }



        if (Input.GetKeyDown(KeyCode.G))
        {
            UseInHand();
        }

        if (Input.GetKeyDown(KeyCode.X))
        {
            DropItem();
        }

        SlotMarker.transform.position = Slots[Selection].transform.position;
        InventoryUIManager.instance.UpdateSelection(Selection);


    }
}
