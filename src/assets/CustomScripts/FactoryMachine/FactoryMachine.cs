/*
 * Holds recipe data and a networked machine that turns items placed at its input sphere into
 * output items. On the host, Update polls the input every 3 seconds. ConsumeInput destroys one
 * matching WorldObject per recipe input and starts a countdown of ProductionTime. When that
 * countdown ends, ProduceOutput has the GameManager spawn each output at OutputNode and at once
 * tries to consume the next batch. On each poll the host also pushes the recipe text and progress
 * fraction to clients through a NotServer RPC.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Unity.Netcode;
using Steamworks;
using TMPro;
using Unity.Collections;

/// <summary>
/// Recipe record holding input names, output names, seconds to produce and a display name; SetData
/// stores the arrays it is given by reference.
/// </summary>
internal class FactoryBlueprint
{
    public string[] ItemsInput;

    public string[] ItemsOutput;

    public float ProductionTime;

    public string BlueprintName;

    public void SetData(string[] Inputs, string[] Outputs, float PTime, string BName)
    {
        ItemsInput = Inputs;
        ItemsOutput = Outputs;
        ProductionTime = PTime;
        BlueprintName = BName;
    }

    public FactoryBlueprint(string[] Inputs, string[] Outputs, float PTime, string BName)
    {
        SetData(Inputs, Outputs, PTime, BName);
    }

    private FactoryBlueprint()
    {
    }

    ~FactoryBlueprint()
    {
    }
}

public class FactoryMachine : NetworkBehaviour
{

    /// <summary>
    /// Built-in recipes that Start selects when BlueprintToUse holds their name.
    /// </summary>
    private FactoryBlueprint Fries = new FactoryBlueprint
        (
        new string[] { "Potato" },
        new string[] { "Fries" },
        3.0f, "Fries"
        );
    
    private FactoryBlueprint WeirdOne = new FactoryBlueprint
       (
       new string[] { "Fries", "Cheeseburger" },
       new string[] { "Antimatter Tank" },
       5.0f, "WeirdOne"
       );

    private float CurrentTimer;
    /// <summary>
    /// Seconds left until the host's next input poll; it counts down from 3 and resets to 3 each
    /// time it expires.
    /// </summary>
    private float CheckMachineInputAutoTimer = 3.0f;


    [SerializeField]
    private GameObject FactoryMachineCanvas;
    [SerializeField]
    private GameObject ProgressBarBack;
    [SerializeField]
    private GameObject ProgressBarFront;
    [SerializeField]
    private GameObject TopText;
    [SerializeField]
    private GameObject BarText;
    [SerializeField]
    private GameObject InputPlacementSphere;
    [SerializeField]
    private GameObject OutputNode;

    private GameObject GameManager;
    [SerializeField]
    private bool IsMachineActive = false;
    /// <summary>
    /// Set by the poll timer and cleared when ConsumeInput runs, so input is checked at most once
    /// per poll and only while the machine is idle.
    /// </summary>
    [SerializeField]
    private bool CheckMachineInput;



    [Header("Initial FactoryBlueprintData")]

    [SerializeField]
    private string[] FactoryInputs;


    [SerializeField]
    private string[] FactoryOutputs;

    [SerializeField]
    private float FactoryTimeToProduce;

    [SerializeField]
    private string FactoryName;

    /// <summary>
    /// Chosen in Start from the inspector fields or a built-in recipe, and read by every other
    /// method.
    /// </summary>
    [SerializeField]
    private FactoryBlueprint CurrentFactoryBlueprint;


    [Header("Alternativley, The name of a pre made blueprint to use:")]
    [SerializeField]
    private string BlueprintToUse;



    /// <summary>
    /// Matches WorldObject-tagged objects within 1 unit of the input sphere against the recipe
    /// inputs, one object per slot. If every slot matches, it destroys those objects and starts
    /// production. Otherwise nothing is consumed.
    /// </summary>
    private void ConsumeInput()
    {

        
        GameObject[] AllWorldObjects = GameObject.FindGameObjectsWithTag("WorldObject");


        int i = 0;
        int k = 0;
        bool[] Correct = new bool[CurrentFactoryBlueprint.ItemsInput.Length];
        

        for (i = 0; i < Correct.Length; i++)
        {
            Correct[i] = false;
        }
        // With inputs [Fries, Cheeseburger] and two Fries nearby, the first fills slot 0 and the
        // second finds no open slot, so NumCorrect is 1 of 2 and nothing is consumed.
        for (i = 0; i < AllWorldObjects.Length; i++)
        {
            Vector3 Dist = AllWorldObjects[i].transform.position - InputPlacementSphere.transform.position;
            if (Dist.magnitude <= 1.0f)
            {
                
                for (k = 0; k < CurrentFactoryBlueprint.ItemsInput.Length; k++)
                {

                    if (!Correct[k])
                    {
                        if (AllWorldObjects[i].GetComponent<InteractBlock>().TheStoredItem.GetName() == CurrentFactoryBlueprint.ItemsInput[k])
                        {
                            Correct[k] = true;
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

        // The flags are cleared so the consuming pass can reuse them to destroy exactly one object
        // per slot.
        for (i = 0; i < Correct.Length; i++)
        {
            Correct[i] = false;
        }

        if (NumCorrect == CurrentFactoryBlueprint.ItemsInput.Length)
        {
            
            for (i = 0; i < AllWorldObjects.Length; i++)
            {
                Vector3 Dist = AllWorldObjects[i].transform.position - InputPlacementSphere.transform.position;
                if (Dist.magnitude <= 1.0f)
                {
                    
                    for (k = 0; k < CurrentFactoryBlueprint.ItemsInput.Length; k++)
                    {
                        if (!Correct[k])
                        {
                            if (AllWorldObjects[i].GetComponent<InteractBlock>().TheStoredItem.GetName() == CurrentFactoryBlueprint.ItemsInput[k])
                            {
                                Correct[k] = true;
                                Destroy(AllWorldObjects[i]);
                                break;
                            }
                        }

                    }

                }
            }

            print("Machine Input Was Correct.. Producing...");
            IsMachineActive = true;
            // CurrentTimer counts down from here while IsMachineActive is true.
            CurrentTimer = CurrentFactoryBlueprint.ProductionTime;
        }
        else
        {
            print("Machine Input Was Incorrect");
        }


    }


    /// <summary>
    /// Stops the machine and has the GameManager spawn one item per output name, on the server
    /// only. It then calls ConsumeInput so inputs already waiting start the next cycle without the
    /// 3-second poll.
    /// </summary>
    private void ProduceOutput()
    {
        IsMachineActive = false;
        int i = 0;
        for (i = 0; i < CurrentFactoryBlueprint.ItemsOutput.Length; i++)
        {
            if (IsServer)
            {
                this.GameManager.GetComponent<GameManager>().SpawnWorldDropItemRpc("WorldDropItem", 1, CurrentFactoryBlueprint.ItemsOutput[i], OutputNode.transform.position);
            }
            print("Machine Produced Output: " + CurrentFactoryBlueprint.ItemsOutput[i]);
        }

        ConsumeInput();
    }

    [Rpc(SendTo.NotServer)]
    private void GetInfoAboutServerSideMachineRpc(FixedString128Bytes FactoryNameAndData, float PercentageOfBar)
    {
        TopText.GetComponent<TMP_Text>().text = FactoryNameAndData.ToString();
        ProgressBarFront.GetComponent<RectTransform>().sizeDelta = new Vector2(100.0f * (1.0f - PercentageOfBar), 100.0f);
        

    }

    private void SendInfoAboutMachineToClients()
    {
        // FixedString128Bytes has a fixed byte capacity, so the assembled label has to fit within
        // it.
        FixedString128Bytes FactoryNameAndData = "";

        string InputsText = "Input[";
        int i = 0;
        for (i = 0; i < CurrentFactoryBlueprint.ItemsInput.Length; i++)
        {
            InputsText += CurrentFactoryBlueprint.ItemsInput[i] + "|";
        }
        InputsText += "]";

        string OutputsText = "Output[";
        for (i = 0; i < CurrentFactoryBlueprint.ItemsOutput.Length; i++)
        {
            OutputsText += CurrentFactoryBlueprint.ItemsOutput[i] + "|";
        }
        OutputsText += "]";

        FactoryNameAndData = CurrentFactoryBlueprint.BlueprintName + "\n(" + InputsText + " : " + OutputsText + "{" + CurrentFactoryBlueprint.ProductionTime.ToString() + " Seconds}" + ")";
        // The fraction is remaining time over production time; after ProduceOutput refills
        // CurrentTimer it is 1, and clients draw an empty bar.
        GetInfoAboutServerSideMachineRpc(FactoryNameAndData, CurrentTimer / CurrentFactoryBlueprint.ProductionTime);
    }

    // Start is called before the first frame update
    void Start()
    {
        this.GameManager = GameObject.Find("GameManager");
        // An empty BlueprintToUse builds a recipe from the inspector fields; otherwise only the
        // names Fries and WeirdOne select a built-in recipe.
        if(BlueprintToUse == null || BlueprintToUse == "")
        {
            CurrentFactoryBlueprint = new FactoryBlueprint(FactoryInputs, FactoryOutputs, FactoryTimeToProduce, FactoryName);
        }
        else
        {
            if(BlueprintToUse == "Fries")
            {
                CurrentFactoryBlueprint = Fries;
            }
            if (BlueprintToUse == "WeirdOne")
            {
                CurrentFactoryBlueprint = WeirdOne;
            }
        }



    }

    // Update is called once per frame
    void Update()
    {
        // Only the host runs the poll, the production timer and its own canvas; clients get their
        // display through the RPC.
        if (IsHost)
        {
            CheckMachineInputAutoTimer -= Time.deltaTime;
            if (CheckMachineInputAutoTimer <= 0.0f)
            {
                
                CheckMachineInputAutoTimer = 3.0f;
                CheckMachineInput = true;

                SendInfoAboutMachineToClients();
            }

            if (!IsMachineActive && CheckMachineInput)
            {
                CheckMachineInput = false;
                ConsumeInput();
            }


            // Rebuilds every frame, for the host's canvas, the same label that
            // SendInfoAboutMachineToClients sends.
            string InputsText = "Input[";
            int i = 0;
            for (i = 0; i < CurrentFactoryBlueprint.ItemsInput.Length; i++)
            {
                InputsText += CurrentFactoryBlueprint.ItemsInput[i] + "|";
            }
            InputsText += "]";

            string OutputsText = "Output[";
            for (i = 0; i < CurrentFactoryBlueprint.ItemsOutput.Length; i++)
            {
                OutputsText += CurrentFactoryBlueprint.ItemsOutput[i] + "|";
            }
            OutputsText += "]";
            TopText.GetComponent<TMP_Text>().text = CurrentFactoryBlueprint.BlueprintName + "\n(" + InputsText + " : " + OutputsText + "{" + CurrentFactoryBlueprint.ProductionTime.ToString() + " Seconds}" + ")";

            if (IsMachineActive)
            {
                CurrentTimer -= Time.deltaTime;
                // With ProductionTime 3 and 1 second left, CurrentPercentage is about 0.333
                // remaining and TimePassed is 2.
                float CurrentPercentage = (CurrentTimer / CurrentFactoryBlueprint.ProductionTime);
                float TimePassed = CurrentFactoryBlueprint.ProductionTime - CurrentTimer;

                ProgressBarFront.GetComponent<RectTransform>().sizeDelta = new Vector2(100.0f * (1.0f - CurrentPercentage), 100.0f);
                BarText.GetComponent<TMP_Text>().text = TimePassed.ToString() + " / " + CurrentFactoryBlueprint.ProductionTime.ToString();
               
                // When the countdown ends, the timer is refilled and ProduceOutput emits the items
                // and may start the next batch at once.
                if (CurrentTimer <= 0.0f)
                {
                    CurrentTimer = CurrentFactoryBlueprint.ProductionTime;
                    ProduceOutput();
                }
            }
        }

    }
}
