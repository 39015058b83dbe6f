using UnityEngine;
using Xunit;

// Jobs 1 to 3: the Steam lobby, invites and starting the game.
public class LobbyTests
{
    [Fact]
    public void OwnersStartLoadsTheGameAndTellsTheLobby()
    {
        Play.Lobby("wait 0.1", "start", "wait 0.1");

        Assert.NotNull(GameObject.Find("GameManager"));
        Assert.True(SteamLobbyManager.instance);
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
