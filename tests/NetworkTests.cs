using Unity.Netcode;
using Unity.Netcode.Transports.UTP;
using Xunit;

// Job 4: host or join.
public class NetworkTests
{
    [Fact]
    public void HostSpawnsTheLocalPlayerThatGameManagerFinds()
    {
        Play.Lobby("wait 0.1", "start", "wait 0.1");
        // No local player exists until hosting starts.
        Assert.Null(Play.Find<GameManager>("GameManager").LocalPlayerObject);

        Play.Run("host", "wait 0.1");

        NetworkObject player = Play.Find<GameManager>("GameManager").LocalPlayerObject;
        Assert.Equal("Player(Clone)", player.name);
        Assert.True(player.IsOwner);
    }

    [Fact]
    public void TypedAddressAndPortReachTheTransportAndClientStarts()
    {
        // Port and address are typed before client, so the transport has them when the client
        // starts.
        Play.Lobby("wait 0.1", "start", "wait 0.1", "port 7778", "address localhost", "client", "wait 0.1");

        UnityTransport.ConnectionAddressData connection = Play.Find<UnityTransport>("NetworkManager").ConnectionData;
        Assert.Equal("localhost", connection.Address);
        Assert.Equal(7778, connection.Port);
        Assert.True(NetworkManager.Singleton.IsClient);
        // Joining as client must not also host.
        Assert.False(NetworkManager.Singleton.IsHost);
    }
}
