// A plain stand-in for the game's server, which is not part of this project: it serves generate,
// connect and play at the address on its command line, keeping accounts, keys and players in memory.
using System.Net;
using System.Text;
using Newtonsoft.Json.Linq;

public static class GameServer
{
    private static readonly Dictionary<string, string> passwords = new Dictionary<string, string>();
    private static readonly Dictionary<string, string> ids = new Dictionary<string, string>();
    private static readonly Dictionary<string, JToken> players = new Dictionary<string, JToken>();

    public static void Main(string[] args)
    {
        Start(args.Length > 0 ? args[0] : "http://localhost:8080/");
        Thread.Sleep(Timeout.Infinite);
    }

    // Answers one request at a time, on a background thread.
    public static void Start(string url)
    {
        var listener = new HttpListener();
        listener.Prefixes.Add(url);
        listener.Start();
        Console.WriteLine("Listening at " + url);
        new Thread(() =>
        {
            while (true)
            {
                Serve(listener.GetContext());
            }
        }) { IsBackground = true }.Start();
    }

    private static void Serve(HttpListenerContext context)
    {
        string answer = null;
        try
        {
            var body = JObject.Parse(new StreamReader(context.Request.InputStream).ReadToEnd());
            var id = (string)body["id"] ?? "";
            switch (context.Request.Url.Segments.Last())
            {
                case "generate":
                    passwords[id] = (string)body["password"];
                    answer = "";
                    break;
                case "connect" when passwords.TryGetValue(id, out var password) && password == (string)body["password"]:
                    answer = Guid.NewGuid().ToString();
                    ids[answer] = id;
                    break;
                case "play" when ids.TryGetValue((string)body["key"] ?? "", out id):
                    players[id] = body["player"];
                    answer = new JArray(players.Values).ToString();
                    break;
            }
            context.Response.StatusCode = answer == null ? 401 : 200;
        }
        catch
        {
            context.Response.StatusCode = 400;
        }
        context.Response.Close(Encoding.UTF8.GetBytes(answer ?? ""), false);
    }
}
