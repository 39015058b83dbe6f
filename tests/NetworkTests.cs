using Unity.Netcode;
using Xunit;

// Job 4: host or join.
public class NetworkTests
{
    [Fact]
    public void HostSpawnsTheLocalPlayerThatGameManagerFinds()
    {
        Play.Lobby("wait 0.1", "start", "wait 0.1");
        Assert.Null(Play.Find<GameManager>("GameManager").LocalPlayerObject);

        Play.Run("host", "wait 0.1");

        NetworkObject player = Play.Find<GameManager>("GameManager").LocalPlayerObject;
        Assert.Equal("Player(Clone)", player.name);
        Assert.True(player.IsOwner);
    }
}
