using UnityEngine;
using Steamworks;

public class SteamStartUp : MonoBehaviour
{
    public SteamLobbyManager lobbyManager;


    // Start is called before the first frame update
    void Start()
    {
        // A failed Init is only logged; the IsLoggedOn check below then stops startup.
        try
        {
            //if this works logs into game
            SteamClient.Init(480, true);
        }
        catch (System.Exception error)
        {
            //if this doesnt work many things go wrong, so logs it to console
            Debug.LogError($"Steam did not start up correctly, Exception: {error} ({gameObject.name})");
        }

        if(SteamClient.IsLoggedOn){
            //logs that steam has logged on
            Debug.Log("Steam has logged in (" + gameObject.name + ")");
        }else{
            return;
        }
        // The lobby manager stays disabled until Steam is logged on, so its Start, which reads
        // SteamClient and creates a lobby, runs only after login.
        lobbyManager.enabled = true; 
        //turns on the steamLobbyManager script
        
    }
}
