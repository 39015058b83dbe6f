/*
 * Keeps a table's count of loose and packed product, shows one scene object per unit from the weed
 * and weedPacked arrays, and keeps network peers in step. Callers load product with AddProduct,
 * convert one unit per PackProduct call, and clear the packed pile with TakePackagedProducts. On
 * spawn, a peer sends its own fields to the server, which pushes its values back to everyone when
 * any of them differ.
 */
using Unity.Netcode;
using UnityEngine;

public class PackagingTable : NetworkBehaviour
{
    public int amountOfProduct;
    [SerializeField] private GameObject[] weed;

    public int amountOfPackagedProduct;
    [SerializeField] private GameObject[] weedPacked;

    public bool canPackage = false;
    public string productName;

    public override void OnNetworkSpawn()
    {
        base.OnNetworkSpawn();

        CheckIfResyncServerRPC(amountOfProduct, amountOfPackagedProduct, productName, canPackage);
    }

    /// <summary>
    /// Sets rather than adds to the count; _amount must not exceed weed.Length, because one object
    /// is shown per unit.
    /// </summary>
    public void AddProduct(int _amount, string _productName)
    {
        amountOfProduct = _amount;
        productName = _productName;
        canPackage = true;

        for (int i = 0; i < amountOfProduct; i++)
        {
            weed[i].SetActive(true);
        }
    }

    public void PackProduct()
    {
        if (amountOfProduct <= 0)
        {
            return;
        }

        // Moves one unit across: for example, 3 loose and 0 packed become 2 and 1, which hides
        // weed[2] and shows weedPacked[0].
        amountOfProduct -= 1;
        amountOfPackagedProduct += 1;

        if (amountOfProduct == 0)
        {
            canPackage = false;
        }

        weed[amountOfProduct].SetActive(false);
        weedPacked[amountOfPackagedProduct - 1].SetActive(true);
    }

    public void TakePackagedProducts()
    {
        for (int i = 0; i < weedPacked.Length; i++)
        {
            weedPacked[i].SetActive(false);
        }

        // Packed objects are hidden across the whole array, not just up to the count.
        amountOfPackagedProduct = 0;
        canPackage = false;
    }

    public int ReturnAmountLocal()
    {
        return amountOfPackagedProduct;
    }

    public string ReturnNameLocal()
    {
        // Only dried space weed has a packaged name, and any other product maps to "N/A".
        if (productName == "Dried Space Weed")
        {
            return "Packet of spaceweed";
        }
        else
        {
            return "N/A";
        }
    }

    #region Function Calls
    [Rpc(SendTo.Server)]
    public void CheckIfResyncServerRPC(int _amountOfProduct, int _amountOfPackagedProduct, string _productName, bool _canPackage)
    {
        // Runs on the server with the caller's values, and nothing is sent when all four match.
        if (amountOfProduct != _amountOfProduct || amountOfPackagedProduct != _amountOfPackagedProduct || productName != _productName || canPackage != _canPackage)
        {
            ResyncClientRPC(amountOfProduct, amountOfPackagedProduct, productName, canPackage);
        }
    }

    [Rpc(SendTo.ClientsAndHost)]
    public void ResyncClientRPC(int _amountOfProduct, int _amountOfPackagedProduct, string _productName, bool _canPackage)
    {
        amountOfProduct = _amountOfProduct;
        amountOfPackagedProduct = _amountOfPackagedProduct;
        productName = _productName;
        canPackage = _canPackage;

        for (int i = 0; i < amountOfProduct; i++)
        {
            weed[i].SetActive(true);
        }

        for (int i = 0; i < amountOfPackagedProduct; i++)
        {
            weedPacked[i].SetActive(true);
        }
    }
    #endregion
}
