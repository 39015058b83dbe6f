/*
 * Drives one networked player. Each frame it finds the canvas, the ghosts and the game manager by
 * name, and every copy shows the held item's name from a server-owned network variable. For the
 * owner alone, it pushes the selected item into that variable, sends Interact to whatever the
 * cursor hits within 3 units, and handles build mode. In build mode a click spawns a selected wall
 * block or plant pot through GameManager on a 1.5-unit grid.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

using Unity.Netcode;
public class PlayerScript : NetworkBehaviour
{
    private NetworkObject NetObject;
    public bool IsBuildMode;
    private GameObject GameManager;
    private GameObject PlacementGhost;
    private GameObject ObjectGhost;
    public GameObject Camera;
    [SerializeField] GameObject HoldingText;
    GameObject MostRecentInteractable;
    GameObject MainCanvas;
    void Start()
    {
        if(IsServer){
            CurrentHoldingNetVar.Value = 0;
        }
        NetObject = GetComponent<NetworkObject>();

        // Only the owner keeps its child camera on, so each client renders through its own player.
        if(!NetObject.IsOwner){
            Camera cam = gameObject.GetComponentInChildren<Camera>();
            if (cam != null)
            {
                cam.enabled = false;
            }
        }
    }
    /// <summary>
    /// Does nothing until Update has found the GameManager object.
    /// </summary>
    public void DoInvokeSpawnItem(string Item, Vector3 Position){
        if(this.GameManager != null){
            this.GameManager.GetComponent<GameManager>().InvokeSpawnItem(Item,Position);

        }
    }
    Vector3 GetPlacementPosFromHitPos(Vector3 HitPos){
        // Floors each axis to a multiple of 1.5, so 2.9 becomes 1.5 and -0.2 becomes -1.5;
        // flooring rather than rounding puts the cell below and behind the hit point.
        float spacing = 1.5f;
        return new Vector3(Mathf.Floor(HitPos.x / spacing) * spacing, Mathf.Floor(HitPos.y / spacing) * spacing, Mathf.Floor(HitPos.z / spacing) * spacing);
    }
    /// <summary>
    /// Clients cannot write this variable, so they go through SetCurrHoldingNetVarRpc while the
    /// server writes it directly.
    /// </summary>
    private NetworkVariable<int> CurrentHoldingNetVar = new NetworkVariable<int>(0,NetworkVariableReadPermission.Everyone,NetworkVariableWritePermission.Server);
    [Rpc(SendTo.Server)] void SetCurrHoldingNetVarRpc(int num){
        if(NetworkManager == null || !NetworkManager.IsListening)
            return;
        CurrentHoldingNetVar.Value = num;
    }
    // Update is called once per frame
    void Update()
    {
        // Find is retried every frame while an object is still missing.
        if(MainCanvas == null){
            MainCanvas = GameObject.Find("MainCanvas");
        }
        if(PlacementGhost == null){
            PlacementGhost = GameObject.Find("PlacementGhostPrefab");
        }
        if(ObjectGhost == null){
            ObjectGhost = GameObject.Find("ObjectGhost");
        }
        if(GameManager == null){
            GameManager = GameObject.Find("GameManager");
        }

        // Runs on every copy of the player, so others see what this player holds.
        if(CurrentHoldingNetVar != null)
            HoldingText.GetComponent<TMP_Text>().text = MainCanvas.GetComponent<InventoryManager>().GetItemNameFromNum(CurrentHoldingNetVar.Value);
        if(NetObject.IsOwner){
            if(MainCanvas != null){
                InventoryItem CurrItem = MainCanvas.GetComponent<InventoryManager>().GetSelectionItem();
                if(CurrItem != null){
                    // The held number is sent every frame while an item is selected.
                    if(IsServer){
                        CurrentHoldingNetVar.Value = MainCanvas.GetComponent<InventoryManager>().GetNumFromItemName(CurrItem.GetName());
                    }else{
                        SetCurrHoldingNetVarRpc(MainCanvas.GetComponent<InventoryManager>().GetNumFromItemName(CurrItem.GetName()));
                    }                    
                }
            }
            RaycastHit interactHit;
            if(Physics.Raycast(Camera.GetComponent<Camera>().ScreenPointToRay(Input.mousePosition), out interactHit, 3f)){
                MostRecentInteractable = interactHit.transform.gameObject;
                // Fires every frame the object stays under the cursor; objects without Interact
                // are skipped without error.
                MostRecentInteractable.SendMessage("Interact", SendMessageOptions.DontRequireReceiver);
            }
            if(Input.GetKeyDown(KeyCode.B)){
                IsBuildMode = !IsBuildMode;
            }
            if(Input.GetKeyDown(KeyCode.R)){
                transform.position = GameManager.transform.position;
            }

            if(IsBuildMode){
                if(ObjectGhost != null){
                    ObjectGhost.GetComponent<MeshRenderer>().enabled = true;
                }
                // This ray has no length limit. On a miss, hit keeps its default, so clicks are
                // ignored and the ghost goes to the origin.
                RaycastHit hit;
                Ray ray = Camera.GetComponent<Camera>().ScreenPointToRay(Input.mousePosition);
                if(Physics.Raycast(ray, out hit)){
                    Debug.DrawLine(Camera.transform.position,hit.point);
                }

                if(Input.GetMouseButtonDown(0) && hit.collider != null){
                    InventoryItem SelectItem = MainCanvas.GetComponent<InventoryManager>().GetSelectionItem();
                    if(SelectItem != null){
                        // Only these two names can be placed, and each placement takes one from
                        // the selected stack.
                        if(SelectItem.GetName() == "WallBlock" && SelectItem.GetQuantity() > 0){
                            DoInvokeSpawnItem("WallBlock",GetPlacementPosFromHitPos(hit.point));
                            MainCanvas.GetComponent<InventoryManager>().RemoveFromSelectionItem(1);
                        }
                        if(SelectItem.GetName() == "Basic Plant Pot" && SelectItem.GetQuantity() > 0){
                            DoInvokeSpawnItem("Basic Plant Pot",GetPlacementPosFromHitPos(hit.point));
                            MainCanvas.GetComponent<InventoryManager>().RemoveFromSelectionItem(1);
                        }
                    }
                }

                if(PlacementGhost != null){
                    PlacementGhost.transform.position = GetPlacementPosFromHitPos(hit.point);
                }
            }else{
                if(ObjectGhost != null){
                    ObjectGhost.GetComponent<MeshRenderer>().enabled = false;
                }
            }

        }

    }
}
