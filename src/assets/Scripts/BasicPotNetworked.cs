/*
 * Models one networked plant pot. It is built up in stages (grow medium, seed, light stand,
 * light), then watered, grown over physics ticks and harvested back to an empty pot. FixedUpdate
 * drives growth once adding a seed sets canGrow: the timer counts up to one second, then each tick
 * adds growth and drains water until DryPlant fires. Most state changes refresh the shared
 * ToolInfoUIManager panel unless it is hiding. On spawn a client sends its local state to the
 * server. If any compared field differs, the server sends its own state back to that client alone,
 * which replays it through the same Add and Water methods.
 */
using Unity.Netcode;
using UnityEngine;

public class BasicPotNetworked : NetworkBehaviour
{
    [Header("Game Objects")]
    [SerializeField] GameObject growingPot_GO;
    [SerializeField] GameObject growingMedium_GO;
    [SerializeField] GameObject plant_GO;
    [SerializeField] GameObject LightStand_GO;
    [SerializeField] GameObject growLight_GO;
    [SerializeField] GameObject plantSeed_GO;
    [Header("Materials")]
    [SerializeField] Material growingMediumWet_M;
    [SerializeField] Material growingMediumDry_M;
    [Header("Plant Stats")]
    [SerializeField] float wateredPercent;
    /// <summary>
    /// Growth progress; FixedUpdate clamps it to 1 and also uses it directly as the plant's scale.
    /// </summary>
    [SerializeField] float grownPercent;
    [Header("Plant Grow Settings")]
    [SerializeField] float growTime;
    /// <summary>
    /// Multiplied with growTime in the per-tick increment, so a larger value slows growth.
    /// </summary>
    [SerializeField] [Tooltip("Used to increas rate or slow rate of growth")] float growTimeMultiplyer;
    [Range(0, 1)] public float growAmmount; // amount increased
    [Range(0, 1)] public float dryingAmmount; // amount drying, per growth
    [Header("Time untill next growth")]
    public float timer;
    [Header("Plant State")]
    public bool isWatered;                  // has been watered
    public bool isGrown;                    // has been watered and grown
    public bool hasGrowMedium;              // has grow medium
    public bool hasSeed;                    // has seed
    public bool hasLightStand;              // has light stand
    public bool hasLight;                   // has grow light
    public bool canGrow;                    // grow requirements
    /// <summary>
    /// Accumulates fixed time so the UI is refreshed about once per second while the plant can
    /// grow.
    /// </summary>
    public float uiUpdate;                  // time untill next UI update
    public string productName;              // what weed it is

    public override void OnNetworkSpawn()
    {
        base.OnNetworkSpawn();
        // A host is also a client, so it sends this too and compares against its own state.
        if (IsClient) // means that client joined, resync the game
        {
            CheckReSyncRPC(NetworkManager.Singleton.LocalClientId, wateredPercent, grownPercent, growTime, growTimeMultiplyer, timer, hasGrowMedium, hasSeed, hasLightStand, hasLight, canGrow, isWatered, isGrown, productName);
        }
    }

    /// <summary>
    /// All three checks run before returning, so every reason that blocks watering is logged. The
    /// first check means a pot only takes water again once it has drained to 0.5 or below.
    /// </summary>
    public void WaterPlant()
    {
        bool canWater = true;
        if (wateredPercent > 0.5f)
        {
            Debug.LogWarning("Cant water, growing medium is saturated (" + this.name + ")");
            canWater = false;
        }
        if (!hasGrowMedium)
        {
            Debug.LogWarning("Cant water, plant pot has no grow medium (" + this.name + ")");
            canWater = false;
        }
        if (isGrown)
        {
            Debug.LogWarning("Cant water, plant is fully grown (" + this.name + ")");
            canWater = false;
        }

        if (canWater == false) return;


        isWatered = true;
        wateredPercent = 1;
        growingMedium_GO.GetComponent<Renderer>().material = growingMediumWet_M;


        // if not hiding 
        if (ToolInfoUIManager.instance.isHiding == false)
        {
            SendUIInfo();
        }
    }

    /// <summary>
    /// Called from FixedUpdate when water reaches zero; the dry material signals that growth has
    /// paused.
    /// </summary>
    void DryPlant()
    {
        Debug.LogWarning("Growing medium is to dry (" + this.name + ")");
        wateredPercent = 0;
        growingMedium_GO.GetComponent<Renderer>().material = growingMediumDry_M;
        isWatered = false;


        // if not hiding 
        if (ToolInfoUIManager.instance.isHiding == false)
        {
            SendUIInfo();
        }
    }

    /// <summary>
    /// Without a light, half the amount goes to both grownPercent and scale, e.g. 0.1 adds 0.05.
    /// Unlike FixedUpdate, this adds to the current scale rather than setting it, and it drains
    /// dryingAmmount per call.
    /// </summary>
    void GrowPlant(float ammount)
    {
        if (hasLight == false)
        {
            grownPercent += ammount / 2;
            Debug.Log($"Growing plant by {ammount / 2} !No Grow Light" + $" ({this.name})");
            plant_GO.transform.localScale = new Vector3(plant_GO.transform.localScale.x + ammount/2, plant_GO.transform.localScale.y + ammount/2, plant_GO.transform.localScale.z + ammount/2);
        }
        else
        {
            grownPercent += ammount;
            Debug.Log($"Growing plant by {ammount}" + $" ({this.name})");
            plant_GO.transform.localScale = new Vector3(plant_GO.transform.localScale.x + ammount, plant_GO.transform.localScale.y + ammount, plant_GO.transform.localScale.z + ammount);
        }

        wateredPercent -= dryingAmmount;

        // if not hiding 
        if (ToolInfoUIManager.instance.isHiding == false)
        {
            SendUIInfo();
        }
    }

    /// <summary>
    /// The light stand, the light and productName are left as they are, so a harvested pot only
    /// needs medium and a seed again.
    /// </summary>
    void ResetPlantPot()
    {
        // harvesting a grown plant deletes the plant and resets the plant pot
        isWatered = false;
        isGrown = false;
        hasGrowMedium = false;
        hasSeed = false;
        canGrow = false;

        growingMedium_GO.SetActive(false);
        plantSeed_GO.SetActive(false);
        plant_GO.transform.localScale = new Vector3(0, 0, 0);
        wateredPercent = 0;
        grownPercent = 0;

        growingMedium_GO.GetComponent<Renderer>().material = growingMediumDry_M;

        // if not hiding 
        if (ToolInfoUIManager.instance.isHiding == false)
        {
            SendUIInfo();
        }
    }

    void FixedUpdate()
    {
        if (wateredPercent <= 0 && isWatered == true)
        {
            DryPlant();
            isWatered = false;
        }

        // Clamps overshoot back to exactly 1 and stops growth. The dry material is shown even
        // though wateredPercent is left unchanged.
        if (grownPercent >= 1 && isGrown == false)
        {
            grownPercent = 1;
            isGrown = true;
            canGrow = false;
            Debug.Log("Plant is fully grown (" + this.name + ")");
            growingMedium_GO.GetComponent<Renderer>().material = growingMediumDry_M;
        }

        if (canGrow == true)
        {
            if (timer >= 1 && wateredPercent > 0)
            {
                // Example: growTime 10 and multiplier 1 give 1/300 per tick with a light and 1/600
                // without, so going from 0 to 1 takes 300 or 600 ticks. If either setting is zero,
                // the float division yields infinity, and the clamp above turns that into full
                // growth on the next tick.
                grownPercent = grownPercent+(1/(growTime*growTimeMultiplyer*30))*(hasLight ? 1 : 0.5f);
                // Scale tracks grownPercent exactly, so a pot at 40% is drawn at scale 0.4.
                plant_GO.transform.localScale = new Vector3(grownPercent, grownPercent, grownPercent);          
                // From full, 1000 growth ticks empty the water, and then the first block of
                // FixedUpdate calls DryPlant.
                wateredPercent -= 0.001f;
                // if not hiding 
                if (ToolInfoUIManager.instance.isHiding == false)
                {
                    SendUIInfo();
                }
            }
            else
            {
                timer += Time.fixedDeltaTime;
            }
        }

        // Throttles UI refreshes to roughly one per second, separate from the refreshes each
        // growth tick already sends.
        if (uiUpdate >= 1 && canGrow == true)
        {
            // if not hiding 
            if (ToolInfoUIManager.instance.isHiding == false)
            {
                SendUIInfo();
            }
            uiUpdate = 0;
        } else if (canGrow == true)
        {
            uiUpdate += Time.fixedDeltaTime;
        }
    }

    // ------------------------------
    // ADD COMPONENTS TO PLANT STATION
    // ------------------------------

    public void AddGrowMedium()
    {
        // Add grow medium to plant pot
        hasGrowMedium = true;
        growingMedium_GO.SetActive(true);

        // if not hiding 
        if (ToolInfoUIManager.instance.isHiding == false)
        {
            SendUIInfo();
        }
    }

    public void AddLightStand()
    {
        // Add light stand to plant pot
        hasLightStand = true;
        LightStand_GO.SetActive(true);

        // if not hiding 
        if (ToolInfoUIManager.instance.isHiding == false)
        {
            SendUIInfo();
        }
    }

    /// <summary>
    /// A light can only be added after AddLightStand, and ReSyncWithServerClientRPC relies on that
    /// order.
    /// </summary>
    public void AddGrowLight()
    {
        // Add grow light to light stand
        if (hasLightStand == false)
        {
            Debug.LogWarning("Can't add grow light, no light stand (" + this.name + ")");
            return;
        }
        hasLight = true;
        growLight_GO.SetActive(true);

        // if not hiding 
        if (ToolInfoUIManager.instance.isHiding == false)
        {
            SendUIInfo();
        }
    }

    /// <summary>
    /// Requires medium first. Outside the resync, this is what enables growth. Only the name "Seed"
    /// sets productName; any other name leaves the previous productName in place.
    /// </summary>
    public void AddSeed(string _seedName)
    {
        // Add seed of some sort to built plant pot
        if (hasGrowMedium == false)
        {
            Debug.LogWarning("Can't add seed, no grow medium (" + this.name + ")");
            return;
        }

        hasSeed = true;
        canGrow = true;
        plantSeed_GO.SetActive(true);

        if (ToolInfoUIManager.instance.isHiding == false)
        {
            SendUIInfo();
        }

        if(_seedName == "Seed")
        {
            productName = "Seed";
        }
    }

    /// <summary>
    /// Only a fully grown plant can be harvested; the reset returns the pot to needing medium and a
    /// seed.
    /// </summary>
    public void HarvistPlant()
    {
        // use clippers on plant

        if (isGrown == false)
        {
            Debug.LogWarning("Cant harvest, not fully grown (" + this.name + ")");
            return;
        }

        Debug.Log("Plant harvested, added to inventory (" + this.name + ")");

        // reset plant to base level

        ResetPlantPot();

        if (ToolInfoUIManager.instance.isHiding == false)
        {
            SendUIInfo();
        }
    }

    // ------------------------------
    // FETCH FUNCTIONS
    // ------------------------------

    public int ReturnProductAmmountLocal()
    {
        if(isGrown == true)
        {
            // The integer overload of Random.Range excludes its maximum, so this yields 3 to 6.
            int ammountGot = Random.Range(3, 7);
            return ammountGot;
        } else
        {
            return 0;
        }
    }

    public string ReturnProductNameLocal()
    {
        // A grown plant reports its product name only when the seed was added as "Seed".
        if (isGrown == true && productName == "Seed")
        {
            return "Space Weed";
        }
        else
        {
            return "N/A";
        }

    }

    /// <summary>
    /// Runs on the server with the values the client held at spawn, so the server can decide
    /// whether that client is out of date.
    /// </summary>
    [Rpc(SendTo.Server)]
    public void CheckReSyncRPC(ulong clientId, float _wateredPercent, float _grownPercent, float _growTime, float _growTimeMultiplyer, float _timer, bool _hasGrowMedium, bool _hasSeed, bool _hasLightStand, bool _hasLight, bool _canGrow, bool _isWatered, bool _isGrown, string _productName)
    {
        if (IsServer==false) return;

        bool dataChanged = CheckIfReSync(_wateredPercent, _grownPercent, _growTime, _growTimeMultiplyer, _timer, _hasGrowMedium, _hasSeed, _hasLightStand, _hasLight, _canGrow, _isWatered, _isGrown, _productName);

        // Server time is sent along so the client can estimate how old the replicated timer is.
        float time = NetworkManager.Singleton.ServerTime.TimeAsFloat;

        if (dataChanged == true) // data is not the same, re sync on clients
        {
            // Targets only the requesting client, so other clients do not replay the state.
            ClientRpcParams clientRpcParams = new ClientRpcParams { Send = new ClientRpcSendParams { TargetClientIds = new ulong[] { clientId } } };
            ReSyncWithServerClientRPC(wateredPercent, grownPercent, growTime, growTimeMultiplyer, timer, hasGrowMedium, hasSeed, hasLightStand, hasLight, canGrow, isWatered, isGrown, time, productName, clientRpcParams);
        }
    }

    /// <summary>
    /// Exact equality on eleven fields; _timer and _productName are accepted but not compared, so a
    /// difference only in those triggers no resync.
    /// </summary>
    bool CheckIfReSync(float _wateredPercent, float _grownPercent, float _growTime, float _growTimeMultiplyer, float _timer, bool _hasGrowMedium, bool _hasSeed, bool _hasLightStand, bool _hasLight, bool _canGrow, bool _isWatered, bool _isGrown, string _productName)
    {
        if (_wateredPercent != wateredPercent)
        {
            return true;
        }

        if (_grownPercent != grownPercent)
        {
            return true;
        }

        if (_growTime != growTime)
        {
            return true;
        }

        if (_growTimeMultiplyer != growTimeMultiplyer)
        {
            return true;
        }

        if (_isWatered != isWatered)
        {
            return true;
        }

        if (_isGrown != isGrown)
        {
            return true;
        }

        if (_hasGrowMedium != hasGrowMedium)
        {
            return true;
        }

        if (_hasSeed != hasSeed)
        {
            return true;
        }

        if (_hasLightStand != hasLightStand)
        {
            return true;
        }

        if (_hasLight != hasLight)
        {
            return true;
        }

        if (_canGrow != canGrow)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Replays server state in dependency order. Medium is added before the seed because AddSeed
    /// requires it, and the stand before the light because AddGrowLight requires it.
    /// </summary>
    [ClientRpc]
    public void ReSyncWithServerClientRPC(float _wateredPercent, float _grownPercent, float _growTime, float _growTimeMultiplyer, float _timer, bool _hasGrowMedium, bool _hasSeed, bool _hasLightStand, bool _hasLight, bool _canGrow, bool _isWatered, bool _isGrown, float _time, string _productName, ClientRpcParams clientRpcParams = default)
    {
        grownPercent = _grownPercent;
        plant_GO.transform.localScale = new Vector3(_grownPercent, _grownPercent, _grownPercent);
        growTime = _growTime;
        growTimeMultiplyer = _growTimeMultiplyer;

        // Example: the server sent at 10.0 and local time is 10.2, so the offset is 0.2 and a
        // server timer of 0.8 becomes 0.6.
        float repOffset = NetworkManager.Singleton.LocalTime.TimeAsFloat - _time; // how many seconds in the past the replicated netvar value was
        timer = _timer - repOffset;

        Debug.Log(repOffset);

        if (_hasGrowMedium == true)
        {
            AddGrowMedium();
        }

        if (_hasSeed == true)
        {
            AddSeed(_productName);
        }

        if (_hasLightStand == true)
        {
            AddLightStand();
        }

        if (_hasLight == true)
        {
            AddGrowLight();
        }

        // Assigned after AddSeed, which always sets canGrow to true, so the server's value wins.
        canGrow = _canGrow;

        if (_isWatered == true)
        {
            // WaterPlant may refuse, e.g. if local water is still above 0.5, so the server's water
            // level is assigned afterwards either way.
            WaterPlant();
        }

        wateredPercent = _wateredPercent;

        isGrown = _isGrown;
        if (isGrown == true)
        {
            // A grown plant is forced to full scale regardless of the grownPercent scale set
            // earlier.
            plant_GO.transform.localScale = new Vector3(1, 1, 1);
        }

        Debug.Log("ReSyncWithServer was called (" + this.name + ")");
    }

    // ------------------------------
    // UI
    // ------------------------------

    public void SendUIInfo()
    {
        // The first matching branch wins. A pot with medium and a seed at 0% that is not watered
        // shows "Needs: Water" with "Product: No Seed", because the progress branch needs
        // grownPercent above 0. If no branch matches, the panel is not updated.
        if (hasGrowMedium == false)
        {
            ToolInfoUIManager.instance.SetAndShowUI("Basic Plant Pot", "Needs: Growing Medium", "Product: No Seed");
        }
        else if (isWatered == false && isGrown == false && grownPercent > 0 && hasSeed == true)
        {
            ToolInfoUIManager.instance.SetAndShowUI("Basic Plant Pot", "Needs: Water", $"Product: Space Weed, {System.MathF.Round((grownPercent * 100))}% Grown");
        }
        else if (isWatered == false && isGrown == false)
        {
            ToolInfoUIManager.instance.SetAndShowUI("Basic Plant Pot", "Needs: Water", $"Product: No Seed");
        }
        else if (hasSeed == false)
        {
            ToolInfoUIManager.instance.SetAndShowUI("Basic Plant Pot", "Needs: A Seed", $"Product: No Seed");
        }
        else if (canGrow == true && hasLight == false)
        {
            ToolInfoUIManager.instance.SetAndShowUI("Basic Plant Pot", "Growing at half rate, no grow light", $"Product: Space Weed, {System.MathF.Round((grownPercent * 100))}% Grown");
        }
        else if (canGrow == true && hasLight == true)
        {
            ToolInfoUIManager.instance.SetAndShowUI("Basic Plant Pot", "Growing at full rate", $"Product: Space Weed, {System.MathF.Round((grownPercent * 100))}% Grown");
        }
        else if (isGrown == true)
        {
            ToolInfoUIManager.instance.SetAndShowUI("Basic Plant Pot", "Plant is fully grown, use clippers to harvest", "Product: Space Weed");
        }
    }
}
