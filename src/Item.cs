using UnityEngine;

/// <summary>
/// Base component for item prefabs; the subclasses only give each kind its own type.
/// </summary>
public class Item : MonoBehaviour
{

    public enum ItemType
    {

            GrowingPot,
            GrowingMedium,
            Seed,
            WateringCan,
            LightStand,
            GrowLight,
            Clippers,
            Product,
    }
    public string itemName;
    public string itemDescription;
    public GameObject itemPrefab;
    public bool isStackable; //whether the item is stackable or not
    public int maxStackableAmount;
    public int currentStackedAmount = 1;

    public ItemType itemType;
    // Start is called before the first frame update
    void Start()
    {
        // Replaces any inspector value with this object.
        itemPrefab = this.gameObject;
    }


}
