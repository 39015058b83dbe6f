using UnityEngine;
using Steamworks;
using Steamworks.Data;
using UnityEngine.SceneManagement;
using Unity.Netcode;
using UnityEngine.UI;
using TMPro;

public class SteamLobbyManager : NetworkBehaviour
{
    //scripts steam info variables
    public string steamName;
    public SteamId steamID;
    public int maxPlayers;
    public Lobby currentLobby;
    public string gameScene;
    public static SteamLobbyManager instance;

    //links UI lobby and object to the SteamLobbyManager script
    public Button startGameBTN;
    public GameObject steamInvites;
    public SteamInviteBTN inviteBTNPrefab;
    public GameObject gameStartingPNL;

    // Start is called before the first frame update
    void Start()
    {
        // A second copy removes only this component and leaves its GameObject in place.
        if(instance){
            Destroy(this);
            return;
        }
        instance = this;
        //allows this object to be transfered to other scenes
        DontDestroyOnLoad(this.gameObject);

        //sets up the callbacks for usefull actions
        SteamMatchmaking.OnLobbyEntered += OnLobbyEntered;
        SteamMatchmaking.OnLobbyInvite += OnLobbyInvite;
        SteamMatchmaking.OnLobbyGameCreated += OnLobbyGameCreated;
        SteamMatchmaking.OnLobbyMemberJoined += OnLobbyMemberJoined;

        //fetches the steam username
        steamName = SteamClient.Name;
        
        // and user steamID to save
        steamID = SteamClient.SteamId;

        //creates a lobby for game with users max amount of players 
        SteamMatchmaking.CreateLobbyAsync(maxPlayers);
    }

    void OnLobbyMemberJoined(Lobby lobby, Friend friend){
        currentLobby = lobby;
        Debug.Log(friend.Name + " joined the lobby (" + gameObject.name + ")");
        UpdateMembersList();
    }

     void OnLobbyGameCreated(Lobby lobby, uint ip, ushort port, SteamId steamID){
        // Members other than the owner load the game when the owner sets the game server; the
        // owner has already loaded it in StartGame.
        if(!currentLobby.IsOwnedBy(SteamClient.SteamId)){
            Debug.Log("Game is starting (" + gameObject.name + ")");
            SceneManager.LoadScene(gameScene);
            return;
        }else{
            Debug.Log("Game is starting for other players (" + gameObject.name + ")");
        }
    }

    void OnLobbyInvite(Friend friend, Lobby lobby){
        Debug.Log(friend.Name + " invited you to " + lobby.Owner.Name + "'s lobby (" + gameObject.name + ")");
        SteamInviteBTN newInvite;
        newInvite = Instantiate(inviteBTNPrefab, steamInvites.transform);
        newInvite.inviteLobby = lobby;
        newInvite.friendNameText.text = friend.Name;
        // Invite buttons remove themselves after 20 seconds.
        Destroy(newInvite.gameObject, 20f);
    }

    void OnLobbyEntered(Lobby lobby){

        currentLobby = lobby;
        Debug.Log("You have joined " + lobby.Owner.Name + "'s lobby (" + gameObject.name + ")");

        UpdateMembersList();

        startGameBTN.gameObject.SetActive(currentLobby.IsOwnedBy(SteamClient.SteamId));
        if(currentLobby.IsOwnedBy(SteamClient.SteamId)){
            currentLobby.SetFriendsOnly();
            currentLobby.SetJoinable(true);
        }else{
            // This lets a member who enters after StartGame go straight to the game scene; the key
            // and value must match those set in StartGame.
            if(currentLobby.GetData("Has Started") == "Yes"){
                Debug.Log("Game is starting (" + gameObject.name + ")");
                SceneManager.LoadScene(gameScene);
            }
        }
    }

    public void UpdateMembersList(){
        //updates the list when called
        string id = currentLobby.Id.ToString();
        string owner = currentLobby.Owner.Name;

        SteamLobbyUIManager.instance.UpdateMemberList(currentLobby, id, owner);
    }

    public void StartGame(){
        /*when owner pressed the start game button, will initialise game for owner and other players will start in OnLobbyGameCreated()
        sets the panel gameStartingPNL active in the method*/
        if(currentLobby.IsOwnedBy(SteamClient.SteamId)){
            Debug.Log("You are starting the game (" + gameObject.name + ")");
            gameStartingPNL.SetActive(true);
            currentLobby.SetData("Has Started", "Yes");
            // Setting the game server is what raises OnLobbyGameCreated for the other members.
            currentLobby.SetGameServer(steamID);
            SceneManager.LoadScene(gameScene);
        }
    }
}
