/*
 * Holds a load of product that ripens and then decays in steps. AddProduct fills the rack, and
 * FixedUpdate raises the quality step once per interval up to maxQualitySteps and sets isFullyDry.
 * It then lowers the step once per interval until zero, where TakeProduct empties the rack. On
 * spawn, a client asks the server to resend its state when their hasProduct flags disagree.
 */
using UnityEngine;
using Unity.Netcode;

public class BasicDryingRack : NetworkBehaviour
{
    [SerializeField] GameObject[] spaceWeedSticks;
    public int ammountOnRack = 0;
    public string productName = null;
    [SerializeField] int maxQualitySteps;
    [SerializeField] int currentQualityStep;
    [SerializeField] float timeToNextQualityImprovment;
    [SerializeField] float timer;
    public bool hasProduct = false;
    public bool isFullyDry = false;

    public override void OnNetworkSpawn(){
        base.OnNetworkSpawn();
        // IsClient is also true on a host, whose call runs on the server with equal flags and so
        // gets no reply.
        if(IsClient)
        CheckReSyncServerRPC(hasProduct, NetworkManager.Singleton.LocalClientId);
    }

    public void AddProduct(int _ammount, string _name){
        ammountOnRack = _ammount;
        productName = _name;
        Debug.Log(string.Format("Added {0} {1} to Drying Rack",_ammount,_name));
        if(ammountOnRack > 0){
            hasProduct = true;
            // Presetting the timer past the interval makes the first FixedUpdate raise the step at
            // once.
            timer = Time.fixedDeltaTime + timeToNextQualityImprovment;
        }else{
            return;
        }
        // Sticks 0 to amount-1 are shown, so the amount must not exceed the length of
        // spaceWeedSticks.
        for(int i = 0; i < ammountOnRack; i ++){
            spaceWeedSticks[i].SetActive(true);
        }

    }

    void FixedUpdate()
    {
        // Example with maxQualitySteps 3 and a 5 s interval: step 1 on the first tick, 2 near 5 s,
        // and 3 near 10 s, when isFullyDry is set below. The decay branch then lowers the step
        // near 15, 20 and 25 s and clears the rack at 0.
        if(timer >= timeToNextQualityImprovment && currentQualityStep < maxQualitySteps && !isFullyDry && hasProduct){
            currentQualityStep ++;
            timer = 0;
        }else if(currentQualityStep < maxQualitySteps && currentQualityStep != -1 && !isFullyDry && hasProduct){
            timer += Time.fixedDeltaTime;
        }

        if(timer >= timeToNextQualityImprovment && isFullyDry && hasProduct){
            currentQualityStep --;
            timer = 0;
            if(currentQualityStep == 0){
                TakeProduct();
                ammountOnRack = 0;
                isFullyDry = false;
            }
        }else if(isFullyDry && currentQualityStep != 0 && hasProduct){
            timer += Time.fixedDeltaTime;
        }

        if(currentQualityStep == maxQualitySteps && hasProduct){
            isFullyDry = true;
        }
    }
    [Tooltip("!! Make sure you call TakeProductLocal() on the player that is interacting first !!")]
    public void TakeProduct(){
        for(int i = 0; i < ammountOnRack; i ++){
            spaceWeedSticks[i].SetActive(false);
        }
        hasProduct = false;
        ammountOnRack = 0;
        productName = null;
        currentQualityStep = 0;
        isFullyDry = false;
    }

    public int ReturnProductLocalAmmount(){
        return(ammountOnRack);
    }

    /// <summary>
    /// Only "Space Weed" maps to its dried name, whatever the drying progress; any other name gives
    /// "N/A".
    /// </summary>
    public string ReturnProductLocalName(){
        if(productName == "Space Weed"){
            Debug.Log(string.Format("Giving {0} {1} from Drying Rack",ammountOnRack,productName));
            return("Dried Space Weed");
        }else{
            return("N/A");
        }
    }

    [Rpc(SendTo.Server)]
    public void CheckReSyncServerRPC(bool _hasProduct, ulong clientId){

        // Replies only when the client's flag differs from the server's, and only to the asking
        // client through TargetClientIds.
        if(_hasProduct != hasProduct){
            var cRpcParams = new ClientRpcParams
            {
                Send = new ClientRpcSendParams
                {
                    TargetClientIds = new ulong[]{clientId}
                }
            };
            float serverTime = NetworkManager.Singleton.ServerTime.TimeAsFloat;

            ReSyncWithServerClientRPC(currentQualityStep, timer, serverTime, ammountOnRack, productName, isFullyDry, cRpcParams);
        }
    }

    [ClientRpc]
    public void ReSyncWithServerClientRPC(int _currentQuality, float _timer, float _serverTime, int _ammountOnRack, string _productName, bool _isFullyDry, ClientRpcParams clientRpcParams = default){
        if(NetworkManager == null || !NetworkManager.IsListening)
            return;


        if(NetworkManager.Singleton.IsClient || NetworkManager.Singleton.IsHost){
            AddProduct(_ammountOnRack, _productName);
            currentQualityStep = _currentQuality;
            isFullyDry = _isFullyDry;
            // Example: a server timer of 3.0 sent at server time 100.0 and received at local time
            // 100.2 gives a timer of 2.8. This overwrites AddProduct's timer preset.
            float timeLag = NetworkManager.Singleton.LocalTime.TimeAsFloat - _serverTime;

            timer = _timer - timeLag;
        }
        else{
            return;
        }
    }

}
