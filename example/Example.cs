// Plays the engine's part for the scripts in src/: builds the scene, runs its frames, and passes the
// lines typed on standard input to the scripts, as the scene's buttons and fields would.
using System.Reflection;
using DefaultNamespace;
using UnityEngine;

public static class Example
{
    public static void Main()
    {
        BuildScene();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            Run(line);
        }
    }

    // Builds the scene as its file would hold it, and runs the first frame, so every Start has run.
    public static void BuildScene()
    {
        Engine.Clear();
        new GameObject("NetWork") { tag = "NetWork" }.AddComponent<NetWork>();
        var player = new GameObject("Player");
        player.AddComponent<Rigidbody2D>();
        var playerScript = player.AddComponent<Player>();
        playerScript.speed = 5;
        playerScript.playerInformation = new PlayerInformation();
        var prefab = new GameObject("AnotherPlayer", true);
        prefab.AddComponent<AnotherPlayer>().speed = 5;
        var manager = new GameObject("IngameNetworkPlayManager").AddComponent<IngameNetworkPlayManager>();
        var flags = BindingFlags.Instance | BindingFlags.NonPublic;
        manager.GetType().GetField("player", flags).SetValue(manager, player);
        manager.GetType().GetField("anotherPlayerPrefab", flags).SetValue(manager, prefab);
        new GameObject("NewBehaviourScript").AddComponent<NewBehaviourScript>();
        new GameObject("AnotherPlayersManager").AddComponent<AnotherPlayersManager>();
        Engine.Frame();
    }

    public static Component Script(string name) =>
        Engine.Scene.SelectMany(o => o.components).First(c => c.GetType().Name == name);

    // An exception is printed, and the scene goes on.
    public static void Run(string line)
    {
        var words = line.Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
        try
        {
            if (words[0] == "keys")
            {
                Engine.Keys = string.Concat(words.Skip(1)).Select(k => Enum.Parse<KeyCode>(k.ToString())).ToHashSet();
            }
            else if (words[0] == "frames")
            {
                for (var i = 0; i < int.Parse(words[1]); i++)
                {
                    Engine.Frame();
                }
                foreach (var o in Engine.Scene)
                {
                    Console.WriteLine($"{o.name} {o.GetComponent<DefaultPlayer>()?.playerName} {o.transform.position}");
                }
            }
            else
            {
                var script = Script(words[0]);
                var method = script.GetType().GetMethod(words[1]);
                if (method != null)
                {
                    method.Invoke(script, words.Skip(2).ToArray());
                }
                else
                {
                    var field = script.GetType().GetField(words[1]);
                    field.SetValue(script, Convert.ChangeType(words[2], field.FieldType));
                }
            }
        }
        catch (Exception e)
        {
            Console.WriteLine(e.InnerException ?? e);
        }
    }
}
