/*
 * Runs a networked drive-thru loop: the host spawns a customer car, moves it to the middle node
 * and shows a random order. It waits until the matching items sit near the placement sphere, then
 * moves the car to the exit and destroys it, after which the next car spawns. Only the host moves
 * cars and checks orders in Update. Clients learn the node, the order text and the order state
 * through NotServer RPCs, and a client pressing G asks the server to check the order. CurrentNode
 * steps through 0, 1 and 2 for each customer, and OrderReceived gates the move past node 1.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Unity.Netcode;
using Steamworks;
using TMPro;



public class DriveThruManager : NetworkBehaviour
{


    [SerializeField]
    private GameObject OrdersText;
    [SerializeField]
    private NetworkObject SpaceCarWithCustomerPrefab;
    [SerializeField]
    private GameObject EntranceNode;
    [SerializeField]
    private GameObject MiddleNode;
    [SerializeField]
    private GameObject ExitNode;
    [SerializeField]
    private GameObject PlacementSphere;


    /// <summary>
    /// Interpolation fraction for the car's Lerp; the host grows it by 0.01 per second and zeroes
    /// it at each node change.
    /// </summary>
    private float MoveAmount;
    private NetworkObject CurrentCustomer;
    /// <summary>
    /// 0 means heading to the middle node, 1 means waiting there for the order, 2 means the exit
    /// was reached and the car is about to be destroyed.
    /// </summary>
    private int CurrentNode;
    private bool OrderReceived;
    /// <summary>
    /// Holds one entry per requested item, so an order of two Fries needs two separate matching
    /// objects.
    /// </summary>
    private string[] CurrentOrders;


    private string[] ConversationStarters = new string[] { "Hi ill have the uh ", "Give me some ", "Im ordering the ", "Get me ", "Ill take the ", "Oi dickhead get me ", "HMMMMM ill take " };
    /// <summary>
    /// Checked against each placed item's GetName() result, so the entries must match those names
    /// exactly.
    /// </summary>
    private string[] PotentialOrders = new string[] { "Fries", "Cheeseburger", "Space Weed" };
    private string[] OnRecievedSay = new string[] { "Thanks", "Cheers Bossman", "Ok", "Good shit", " ... ", "Nice", "Yum", "Tasty" };

    /// <summary>
    /// Update calls this whenever CurrentCustomer is null; it resets the node to 0 on host and
    /// clients, then places a new car at the entrance and spawns it.
    /// </summary>
    private void NextCustomer()
    {
        CurrentNode = 0;
        UpdateCurrentNodeRpc(CurrentNode);
        NetworkObject NewCustomer = Instantiate(SpaceCarWithCustomerPrefab);
        NewCustomer.transform.position = EntranceNode.transform.position;
        CurrentCustomer = NewCustomer;
        CurrentCustomer.Spawn();
    }

    [Rpc(SendTo.NotServer)]
    private void OrderReceivedSetRpc(bool Value)
    {
        OrderReceived = Value;
    }
    /// <summary>
    /// Clears OrderReceived everywhere so the car holds at node 1, builds a new order and shows its
    /// text on the host and on clients.
    /// </summary>
    private void RequestOrder()
    {

        OrderReceived = false;
        OrderReceivedSetRpc(OrderReceived);

        string TextToShow = "";
        TextToShow += ConversationStarters[Random.Range(0, ConversationStarters.Length)];
        // The integer Random.Range excludes its upper bound, so an order holds 1 to 4 items;
        // HowMany 2 with picks Fries, Fries yields a starter plus "Fries And a Fries".
        int HowMany = Random.Range(1, 5);
        CurrentOrders = new string[HowMany];
        int i = 0;
        for (i = 0; i < HowMany; i++)
        {
            if (i > 0)
            {
                TextToShow += " And a ";
            }
            string OrderFromList = PotentialOrders[Random.Range(0, PotentialOrders.Length)];
            CurrentOrders[i] = OrderFromList;
            TextToShow += OrderFromList;
        }

        print(TextToShow);
        SetOrdersText(TextToShow);
        ShowMessageRpc(TextToShow);
    }
    private void SetOrdersText(string text)
    {
        OrdersText.GetComponent<TMP_Text>().text = text;
    }

    [Rpc(SendTo.NotServer)]
    private void DestroyCurrentCustomerRpc()
    {
        Destroy(CurrentCustomer);
    }

    [Rpc(SendTo.NotServer)]
    private void UpdateCurrentNodeRpc(int Num)
    {
        CurrentNode = Num;
        MoveAmount = 0.0f;
    }

    [Rpc(SendTo.NotServer)]
    private void ShowMessageRpc(string Message)
    {
        print(Message);
        SetOrdersText(Message);
    }

    /// <summary>
    /// Sets OrderReceived on host and clients and zeroes MoveAmount so the car's Lerp toward the
    /// exit starts slowly, then shows a random thank-you line.
    /// </summary>
    private void CompleteOrder()
    {
        MoveAmount = 0.0f;
        
        OrderReceived = true;
        OrderReceivedSetRpc(OrderReceived);

        string TextToShow = "";
        TextToShow += OnRecievedSay[Random.Range(0, OnRecievedSay.Length)];

        print(TextToShow);
        SetOrdersText(TextToShow);
        ShowMessageRpc(TextToShow);
    }    
    /// <summary>
    /// Returns true only when every order slot is matched by a distinct WorldObject-tagged object
    /// within 4 units of the placement sphere. In that case it destroys one matching object per
    /// slot. It returns false while no order exists yet.
    /// </summary>
    private bool CheckIfOrderIsRight()
    {
        bool RightOrder = false;

        GameObject[] AllWorldObjects = GameObject.FindGameObjectsWithTag("WorldObject");

        if (CurrentOrders == null)
        {
            return RightOrder;
        }

        int i = 0;
        bool[] Correct = new bool[CurrentOrders.Length];
        for (i = 0; i < Correct.Length; i++)
        {
            Correct[i] = false;
        }
        // The break lets each nearby object fill at most one open slot; orders [Fries, Fries] with
        // a single Fries nearby give 1 of 2 correct.
        for (i = 0; i < AllWorldObjects.Length; i++)
        {
            Vector3 Dist = AllWorldObjects[i].transform.position - PlacementSphere.transform.position;
            if (Dist.magnitude <= 4.0f)
            {
                int j = 0;
                for (j = 0; j < CurrentOrders.Length; j++)
                {

                    if (!Correct[j])
                    {
                        if (AllWorldObjects[i].GetComponent<InteractBlock>().TheStoredItem.GetName() == CurrentOrders[j])
                        {
                            Correct[j] = true;
                            break;
                        }
                    }
                }

            }
        }

        int NumCorrect = 0;
        for (i = 0; i < Correct.Length; i++)
        {
            if (Correct[i])
            {
                NumCorrect++;
            }
        }

        if (NumCorrect == CurrentOrders.Length)
        {
            RightOrder = true;
            print("All orders are right!");
            // Each matched slot is cleared as its object is destroyed, so extra copies of an item
            // near the sphere are left in place.
            for (i = 0; i < AllWorldObjects.Length; i++)
            {
                Vector3 Dist = AllWorldObjects[i].transform.position - PlacementSphere.transform.position;
                if (Dist.magnitude <= 4.0f)
                {
                    int j = 0;
                    for (j = 0; j < CurrentOrders.Length; j++)
                    {

                        if (Correct[j] && AllWorldObjects[i].GetComponent<InteractBlock>().TheStoredItem.GetName() == CurrentOrders[j])
                        {
                            Destroy(AllWorldObjects[i]);
                            Correct[j] = false;
                            break;
                        }
                    }

                }
            }
        }
        else
        {
            print(NumCorrect.ToString() + " Out Of " + CurrentOrders.Length.ToString() + " Orders were right.");
        }
        return RightOrder;
    }

    /// <summary>
    /// Runs on the server for a client's G press, so the check uses the host's view of the placed
    /// items.
    /// </summary>
    [Rpc(SendTo.Server)]
    private void TellServerOrderCompletedRpc()
    {
        if (CheckIfOrderIsRight())
        {
            CompleteOrder();
        }
    }


	

	// Start is called before the first frame update
	void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

        // A host checks directly, while a client forwards the request and sets its own
        // OrderReceived and MoveAmount without waiting for the result.
        if (Input.GetKeyDown(KeyCode.G))
        {
            if (NetworkManager.Singleton.IsHost)
            {
                if (CheckIfOrderIsRight())
                {
                    CompleteOrder();
                }
            }
            else
            {
                TellServerOrderCompletedRpc();
                OrderReceived = true;
                MoveAmount = 0.0f;
            }
        }


        if (IsHost)
        {
            // Lerp starts from the car's current position every frame, so MoveAmount near 0.01
            // after one second moves the car 1% of the remaining gap per frame, and it speeds up
            // as the fraction grows.
            if (MoveAmount <= 0.0f)
            {
                MoveAmount = 0.0f;
            }
            if (MoveAmount >= 1.0f)
            {
                MoveAmount = 1.0f;
            }
            MoveAmount += Time.deltaTime * 0.01f;

            if (CurrentCustomer != null)
            {
                //Move, and ask for order
                if (CurrentNode == 0)
                {
                    CurrentCustomer.transform.position = Vector3.Lerp(CurrentCustomer.transform.position, MiddleNode.transform.position, MoveAmount);
                    Vector3 Dist = CurrentCustomer.transform.position - MiddleNode.transform.position;
                    // A 3-unit radius counts as arrival, because the Lerp only closes in on the
                    // target gradually.
                    if (Dist.magnitude <= 3.0f)
                    {
                        CurrentNode = 1;
                        MoveAmount = 0.0f;
                        RequestOrder();
                    }
                }
                // The car may leave node 1 for the exit only after the order has been received.
                if (OrderReceived)
                {
                    if (CurrentNode == 1)
                    {
                        CurrentCustomer.transform.position = Vector3.Lerp(CurrentCustomer.transform.position, ExitNode.transform.position, MoveAmount);
                        Vector3 Dist = CurrentCustomer.transform.position - ExitNode.transform.position;
                        if (Dist.magnitude <= 3.0f)
                        {
                            CurrentNode = 2;
                            UpdateCurrentNodeRpc(CurrentNode);
                            MoveAmount = 0.0f;
                        }
                    }
                    // Once its GameObject is destroyed, CurrentCustomer compares equal to null, so
                    // a later frame spawns the next customer.
                    if (CurrentNode == 2)
                    {
                        //Delete
                        Destroy(CurrentCustomer.gameObject);
                        DestroyCurrentCustomerRpc();
                    }
                }
            }
            else
            {
                NextCustomer();
            }
        }

    }

}
