/*
 * Leaves the current lobby on SteamLobbyManager.instance, then joins the invited lobby stored on
 * this button.
 */
using UnityEngine;
using Steamworks;
using Steamworks.Data;
using TMPro;

public class SteamInviteBTN : MonoBehaviour
{
    public Lobby inviteLobby;   

    public TMP_Text friendNameText;

    public void JoinFriend(){
        SteamLobbyManager.instance.currentLobby.Leave();
        inviteLobby.Join();
    }
}
