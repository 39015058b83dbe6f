/*
 * Makes a networked world object that the local player can pick up. Each frame it finds the
 * GameManager and MainCanvas by name and waits until the GameManager exposes the local player.
 * When that player is within DistanceToInteract, it shows a name and quantity label facing the
 * camera. Pressing F hands the stored item to InventoryManager and, unless DontDeleteOnPickup is
 * set, asks the server to destroy this object.
 */
using Unity.Netcode;
using TMPro;
using UnityEngine;

public class InteractBlock : NetworkBehaviour
{

    [SerializeField] float DistanceToInteract = 3f;
    public InventoryItem TheStoredItem = new InventoryItem();

    private NetworkObject LocalPlayerObject;
    [SerializeField] GameObject GameManager;
    GameObject MainCanvas;
    [SerializeField] GameObject InteractText;
    [SerializeField] bool DontDeleteOnPickup;
    [SerializeField] string StoredItemName="";
    [SerializeField] int StoredItemQuantity=0;

    void Start()
    {
        // The inspector name is applied only when the stored item has no name yet. A name already
        // set, for example by UpdateInteractBlockRpc, is kept.
        if (TheStoredItem.GetName() == "" || TheStoredItem.GetName() == null) { TheStoredItem.SetName(StoredItemName); }

        if (StoredItemQuantity != 0) { TheStoredItem.SetQuantity(StoredItemQuantity); }







    }


    void Update()
    {

        if (GameManager == null) { GameManager = GameObject.Find("GameManager"); }
        if (MainCanvas == null) { MainCanvas = GameObject.Find("MainCanvas"); }

        if (LocalPlayerObject == null)
        {

            // Returning here means the distance check first runs on the frame after the player
            // object is found.
            LocalPlayerObject = GameManager.GetComponent<GameManager>().LocalPlayerObject; return;
        }


        if ((LocalPlayerObject.transform.position - this.transform.position).magnitude <= DistanceToInteract)
        {
            InteractText.GetComponent<TMP_Text>().text = TheStoredItem.GetName() + "[" + TheStoredItem.GetQuantity().ToString() + "X]";
            InteractText.transform.LookAt(LocalPlayerObject.GetComponent<PlayerScript>().Camera.transform.position);
            // LookAt aims the label's forward axis at the camera. The 180° turn about up then
            // makes its readable face point toward the viewer.
            InteractText.transform.Rotate(Vector3.up, 180);
            InteractText.SetActive(true);


            if (Input.GetKeyDown(KeyCode.F))
            {
                if (MainCanvas != null)
                {
                    // The same InventoryItem instance is passed, so the inventory receives its
                    // current name and quantity.
                    MainCanvas.GetComponent<InventoryManager>().PickUpItem(TheStoredItem);
                    if(!DontDeleteOnPickup) { GameManager.GetComponent<GameManager>().DeleteNetworkObjectRpc(this.NetworkObjectId); }
                }
            }
        }
        else
        {
            InteractText.SetActive(false);
        }

    }

}
