/*
 * Drives the scripts in src/ through the stub engine and the in-memory game server. Key sets given
 * to Example.Run decide the player's velocity. Clients made by Join post positions, and the
 * manager's play calls should turn these into AnotherPlayer objects. The server starts once, on
 * its own port, and every instance first rebuilds the scene and points the manager at that server.
 * Each test uses its own ids, so Spawned finds only its own players among those earlier tests left
 * on the server.
 */
using System.Net.Sockets;
using DefaultNamespace;
using UnityEngine;
using Xunit;

// Each test builds the example's scene anew; the server stand-in's state is static, so one class runs them in turn.
public class Tests
{
    private const string Url = "http://localhost:8765/";
    private readonly IngameNetworkPlayManager manager;

    static Tests()
    {
        GameServer.Start(Url);
    }

    public Tests()
    {
        Example.BuildScene();
        manager = Script<IngameNetworkPlayManager>();
        manager.ChangeURL(Url);
    }

    private static T Script<T>() where T : Component => (T)Example.Script(typeof(T).Name);

    // A second client, beside the scene's player.
    private static NetWork Join(string id)
    {
        // Made as an asset, so this object stays out of Engine.Scene and its NetWork gets no
        // Awake, Start or Update; only the direct calls below reach the server.
        var other = new GameObject(id, true).AddComponent<NetWork>();
        other.myId = id;
        other.myPassword = "secret";
        other.GeneratePlayer();
        other.ConnectGame();
        return other;
    }

    private static void Play(NetWork other, float x, float y) =>
        other.InGamePlay(new PlayerInformation { id = other.myId, username = other.myId, position = new Vector2(x, y) });

    private static AnotherPlayer Spawned(string id) =>
        Assert.Single(Engine.Scene.Select(o => o.GetComponent<AnotherPlayer>()), p => p?.playerInformation.id == id);

    private void Register(string id)
    {
        manager.ChangeName(id + "!");
        manager.ChangeId(id);
        manager.Generate();
        manager.Connect();
    }

    [Fact]
    public void KeysMoveThePlayerUnlessStopped()
    {
        var player = Script<Player>();
        var body = player.GetComponent<Rigidbody2D>();
        Example.Run("keys WS");
        Engine.Frame();
        Assert.Equal(new Vector2(0, 5), body.velocity);
        Example.Run("keys SAD");
        Engine.Frame();
        Assert.Equal(new Vector2(-5, -5), body.velocity);
        Example.Run("keys D");
        Engine.Frame();
        Assert.Equal(new Vector2(5, 0), body.velocity);
        player.Stop();
        Example.Run("keys W");
        Engine.Frame();
        Assert.Equal(new Vector2(5, 0), body.velocity);
        player.DisStop();
        Engine.Frame();
        Assert.Equal(new Vector2(0, 5), body.velocity);
        // Each frame moves the body by the velocity the previous Update set, times 0.02: (0, 0.1),
        // (-0.1, -0.1), (0.1, 0) and (0.1, 0) sum to (0.1, 0), and the last (0, 5) has not moved
        // it yet.
        Assert.Equal(new Vector2(5 * 0.02f, 0), player.playerInformation.position);
        Assert.Equal(player.transform.position, (Vector3)player.playerInformation.position);
    }

    [Fact]
    public void PlayGameOnceSpawnsOtherPlayersOnceAndMovesThem()
    {
        var bob = Join("bob");
        Play(bob, 3, 4);
        Register("alice");
        Assert.Equal("alice!", Script<Player>().playerName);
        manager.playGameOnce();
        // bob is unchanged on the server, so Spawned below fails if this second call adds a
        // duplicate.
        manager.playGameOnce();
        var spawned = Spawned("bob");
        Assert.Equal("bob", spawned.playerName);
        Assert.Equal(new Vector3(3, 4, 0), spawned.transform.position);
        Assert.DoesNotContain(Engine.Scene, o => o.GetComponent<AnotherPlayer>()?.playerInformation.id == "alice");
        Play(bob, 5, 6);
        manager.playGameOnce();
        Assert.Equal(new Vector3(5, 6, 0), Spawned("bob").transform.position);
    }

    [Fact]
    public void RefusedConnectThrowsAndPlaySpawnsNothing()
    {
        Play(Join("carol"), 1, 1);
        manager.ChangeId("dave");
        manager.Generate();
        Script<NetWork>().myPassword = "wrong";
        Assert.ThrowsAny<Exception>(() => manager.Connect());
        // carol is on the server, but with no accepted key this call is expected to spawn nobody.
        manager.playGameOnce();
        Assert.Empty(manager.InGamePlayers);
    }

    [Fact]
    public void PlayGameForTickFollowsOtherPlayersUntilStopped()
    {
        var erin = Join("erin");
        Play(erin, 1, 1);
        Register("frank");
        manager.PlayGameForTick();
        Assert.Equal(new Vector3(1, 1, 0), Spawned("erin").transform.position);
        Play(erin, 2, 2);
        Example.Run("frames 5");
        Assert.Equal(new Vector3(2, 2, 0), Spawned("erin").transform.position);
        // The assertion expects the manager to clear this flag itself within the next five frames.
        manager.stop = true;
        Example.Run("frames 5");
        Assert.False(manager.stop);
    }

    [Fact]
    public void ServerCreateKeepsEachClientThatConnects()
    {
        var server = Script<NewBehaviourScript>();
        server.ServerCreate();
        using var client = new TcpClient("localhost", 8080);
        // The connection is accepted away from this thread, so the count is polled for up to five
        // seconds.
        Assert.True(SpinWait.SpinUntil(() => server.Clients.Count == 1, 5000));
        Assert.Equal("Default", server.Clients[0].Name);
        // The listener from the first call still holds port 8080, so a second one is expected to
        // fail.
        Assert.ThrowsAny<SocketException>(() => server.ServerCreate());
    }
}
