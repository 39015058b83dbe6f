using System.Collections.Generic;
using UnityEngine;
using Steamworks.Data;
using TMPro;

public class SteamLobbyUIManager : MonoBehaviour
{
    public TMP_Text lobbyID;
    public TMP_Text lobbyOwnerName;

    public SteamMemberCard memberCardPrefab;
    public List<GameObject> memberCards;
    public Transform MembersListTransform;
    
    public static SteamLobbyUIManager instance;
    // Start is called before the first frame update
    void Start()
    {
        // A later copy destroys its whole GameObject.
        if(instance){
            Destroy(this.gameObject);
            return;
        }

        instance = this;
    }

    public void UpdateMemberList(Lobby lobby, string _lobbyID, string _ownerName){
        lobbyID.text = "Lobby ID: " + _lobbyID;
        lobbyOwnerName.text = "Lobby Owner Name: " + _ownerName;
        //updates member list with lobby infomation, takes lobby infomation ID and owner name as paramets

        Debug.Log("Updating members");

        // Every call rebuilds all cards from lobby.Members instead of updating them.
        if(memberCards.Count > 0){ // destroys all member cards to delete all members in UI
            foreach (GameObject card in memberCards){
                Destroy(card);
            }
        }

        foreach (Friend member in lobby.Members){ // loop for each member in the lobby
            SteamMemberCard newMember; //creates a member card (prefab)
            // playerName is set right after Instantiate, before the card's Start copies it into
            // the text.
            newMember = Instantiate(memberCardPrefab, MembersListTransform); //instantiates it so its properties are available to set
            newMember.playerName = member.Name; //sets the member's name
            memberCards.Add(newMember.gameObject); //add new member to list
            Debug.Log("Member added " + member.Name);
        }
    }
}
