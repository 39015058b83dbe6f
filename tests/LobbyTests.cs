using System.Linq;
using Steamworks;
using TMPro;
using UnityEngine;
using Xunit;

// Jobs 1 to 3: the Steam lobby, invites and starting the game.
public class LobbyTests
{
    /// <summary>
    /// Card texts come in the order found; the asserts compare whole arrays, so order matters as
    /// well as names.
    /// </summary>
    static string[] MemberNames() => Object.FindObjectsOfType<SteamMemberCard>().Select(c => c.GetComponent<TMP_Text>().text).ToArray();

    [Fact]
    public void SignInMakesAndShowsTheOwnersLobbyAndAFriendJoins()
    {
        // The lobby text is read only after a short wait has let it fill in.
        Play.Lobby("wait 0.1");

        Assert.Matches(@"^Lobby ID: \d+$", Play.Find<TMP_Text>("LobbyID").text);
        Assert.Equal("Lobby Owner Name: " + SteamClient.Name, Play.Find<TMP_Text>("LobbyOwnerName").text);
        Assert.Equal(new[] { SteamClient.Name }, MemberNames());
        Assert.NotNull(GameObject.Find("StartGameButton"));

        Play.Run("friend joins Bob", "wait 0.1");

        Assert.Equal(new[] { SteamClient.Name, "Bob" }, MemberNames());
    }

    [Fact]
    public void InviteShowsTheFriendAndJoinEntersTheFriendsLobby()
    {
        Play.Lobby("wait 0.1", "friend invites Bob", "wait 0.1");
        Assert.Equal("Bob", Play.Find<TMP_Text>("InviteButton(Clone)").text);

        Play.Run("join", "wait 0.1");

        Assert.Equal("Lobby Owner Name: Bob", Play.Find<TMP_Text>("LobbyOwnerName").text);
        Assert.Equal(new[] { "Bob", SteamClient.Name }, MemberNames());
        // A member who joined sees no start button; only the owner has one.
        Assert.Null(GameObject.Find("StartGameButton"));
        Assert.NotNull(GameObject.Find("InviteButton(Clone)"));
        // The invite stays after joining and is gone only once 20 seconds have passed.
        Play.Run("wait 20");
        Assert.Null(GameObject.Find("InviteButton(Clone)"));
    }

    [Fact]
    public void OwnersStartLoadsTheGameAndTellsTheLobby()
    {
        Play.Lobby("wait 0.1", "start", "wait 0.1");

        Assert.NotNull(GameObject.Find("GameManager"));
        Assert.True(SteamLobbyManager.instance);
        // Key and value are compared exactly, spaces and case included.
        Assert.Equal("Yes", SteamLobbyManager.instance.currentLobby.GetData("Has Started"));
        Assert.Contains("Game is starting for other players", Play.Log);
    }

    [Fact]
    public void MemberLoadsTheGameWhenTheOwnerStarts()
    {
        Play.Lobby("wait 0.1", "friend invites Bob", "wait 0.1", "join", "wait 0.1");
        Assert.Null(GameObject.Find("GameManager"));

        Play.Run("friend starts Bob", "wait 0.1");

        Assert.NotNull(GameObject.Find("GameManager"));
    }
}
