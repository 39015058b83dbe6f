/*
 * Simulates one plant pot that is set up step by step, watered, grown on a timer and harvested.
 * Setup calls enable parts in order: grow medium before seed, light stand before grow light.
 * FixedUpdate drives the cycle, counting the timer down while the medium is wet and the plant
 * unfinished, calling GrowPlant when it runs out, and switching to the dry state when water is
 * gone or the plant is full. HarvistPlant succeeds only once isGrown is set, then resets the pot
 * for another seed.
 */
using UnityEngine;

public class BasicPot : MonoBehaviour
{
    [Header("Game Objects")]
    [SerializeField] private GameObject growingPot_GO;
    [SerializeField] private GameObject growingMedium_GO;
    [SerializeField] private GameObject plant_GO;
    [SerializeField] private GameObject LightStand_GO;
    [SerializeField] private GameObject growLight_GO;
    [SerializeField] private GameObject plantSeed_GO;

    [Header("Materials")]
    [SerializeField] private Material growingMediumWet_M;
    [SerializeField] private Material growingMediumDry_M;

    [Header("Plant Stats")]
    [SerializeField] private float wateredPercent;
    [SerializeField] private float grownPercent;

    [Header("Plant Grow Settings")]
    [SerializeField] private float growTime;
    [Tooltip("Used to increas rate or slow rate of growth")]
    [SerializeField] private float growTimeMultiplyer;
    [Range(0, 1)]
    public float growAmmount;
    [Range(0, 1)]
    public float dryingAmmount;

    [Header("Time untill next growth")]
    public float timer;

    [Header("Plant State")]
    public bool isWatered;
    public bool isGrown;
    public bool hasGrowMedium;
    public bool hasSeed;
    public bool hasLightStand;
    public bool hasLight;
    public bool canGrow;


    void Start()
    {
        // With growTime 5, growTimeMultiplyer 1 and a 0.02 step, the timer starts at 6.02.
        timer = Time.deltaTime + growTime + growTimeMultiplyer;
    }

    public void WaterPlant()
    {
        bool valid = true;

        // All three checks run before returning, so every reason for refusal is logged.
        if(wateredPercent > 0.5f)
        {
            Debug.LogWarning("Cant water, growing medium is saturated (" + this.name + ")");
            valid = false;
        }

        if (!hasGrowMedium)
        {
            Debug.LogWarning("Cant water, plant pot has no grow medium (" + this.name + ")");
            valid = false;
        }

        if (isGrown)
        {
            Debug.LogWarning("Cant water, plant is fully grown (" + this.name + ")");
            valid = false;
        }

        if (!valid)
            return;

        isWatered = true;
        wateredPercent = 1;
        growingMedium_GO.GetComponent<Renderer>().material = growingMediumWet_M;
    }

    //called when watered percent = 0
    private void DryPlant()
    {
        Debug.LogWarning("Growing medium is to dry (" + this.name + ")");
        wateredPercent = 0;
        growingMedium_GO.GetComponent<Renderer>().material = growingMediumDry_M;
    }

    //Called wehn growth Timer <= 0
    private void GrowPlant(float ammount)
    {
        if (!hasLight)
        {
            grownPercent += ammount / 2;

            Debug.Log($"Growing plant by {ammount / 2} !No Grow Light ({this.name})");

            plant_GO.transform.localScale = new Vector3(plant_GO.transform.localScale.x + (ammount/2), plant_GO.transform.localScale.y + (ammount/2), plant_GO.transform.localScale.z + (ammount / 2));
        }
        else
        {
            grownPercent += ammount;
            Debug.Log($"Growing plant by {ammount} ({this.name})");
            plant_GO.transform.localScale = new Vector3(plant_GO.transform.localScale.x + ammount, plant_GO.transform.localScale.y + ammount, plant_GO.transform.localScale.z + ammount);

        }

        // Water drains only when growth happens, so a pot that cannot grow keeps its water.
        wateredPercent -= dryingAmmount;

    }

    private void FixedUpdate()
    {
        //Dry Plant
        if (wateredPercent <=0 && isWatered)
        {
            DryPlant();
            isWatered = false;
        }
        //Plant is Grown
        if(grownPercent >= 1 && !isGrown)
        {
            // Growth can overshoot, e.g. 0.9 plus 0.2, so the value is clamped to 1 and canGrow
            // cleared to stop further steps.
            grownPercent = 1;
            isGrown = true;
            canGrow = false;
            Debug.Log("Plant is fully grown (" + this.name + ")");
            growingMedium_GO.GetComponent<Renderer>().material = growingMediumDry_M;
        }
        //Grow Plant
        if (timer <= Time.deltaTime && canGrow)
        {
            GrowPlant(growAmmount);
            timer = Time.deltaTime + growTime + growTimeMultiplyer;
        }
        else
        {
            //Grow timer
            if (wateredPercent > 0 && grownPercent < 1)
            {
                timer -= Time.deltaTime;
            }
        }
        
    }

    public void AddGrowMedium()
    {
        hasGrowMedium = true;
        growingMedium_GO.SetActive(true);
    }

    public void AddLightStand()
    {
        hasLightStand = true;
        LightStand_GO.SetActive(true);
    }

    public void AddGrowLight()
    {
        if (!hasLightStand)
        {
            Debug.LogWarning("Can't add grow light, no light stand (" + this.name + ")");
            return;
        }

        hasLight = true;
        growLight_GO.SetActive(true);
    }

    public void AddSeed()
    {
        if (!hasGrowMedium)
        {
            Debug.LogWarning("Can't add seed, no grow medium (" + this.name + ")");
            return;
        }

        hasSeed = true;
        // canGrow is only set here, so the timer can fire only after a seed is planted in medium.
        canGrow = true;
        plantSeed_GO.SetActive(true);
    }

    //called when playes presses the 'E' On the plant
    public void HarvistPlant()
    {
        if(this.isGrown == false)
        {
            Debug.LogWarning("Cant harvest, not fully grown (" + this.name + ")");
            return;
        }

        Debug.Log("Plant harvested, added to inventory (" + this.name + ")");
        ResetPlantPot();
    }

    private void ResetPlantPot()
    {
        // The light stand, grow light and timer are left as they were, so lighting carries over to
        // the next plant.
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
    }

}
