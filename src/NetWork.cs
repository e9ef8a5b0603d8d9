using System.Collections.Generic;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using DefaultNamespace;
using Newtonsoft.Json;
using UnityEngine;


public class NetWork : MonoBehaviour
{
    private Socket socket;
    public string _key;
    public string myId;
    public string myName;
    public string myPassword;
    /// <summary>
    /// Static default, overwritten by ChangeURL.
    /// </summary>
    public static string URL = "http://localhost:8080/";
    private static readonly HttpClient client = new HttpClient();
    void Awake()
    {
        // Keeps the network state across scene loads.
        DontDestroyOnLoad(gameObject);
        Debug.Log("hello");
    }

    public void GeneratePlayer()
    {
        Post("generate", new { id = myId, username = myName, password = myPassword });
    }

    /// <summary>
    /// Keeps the key that the server gives for this id and password.
    /// </summary>
    public void ConnectGame()
    {
        _key = Post("connect", new { id = myId, password = myPassword });
    }

    /// <summary>
    /// Sends this player's latest information, and returns that of every player who has played.
    /// </summary>
    public List<PlayerInformation> InGamePlay(PlayerInformation info)
    {
        return JsonConvert.DeserializeObject<List<PlayerInformation>>(Post("play", new { key = _key, player = info }));
    }

    /// <summary>
    /// Throws when the server's answer is not a success.
    /// </summary>
    private string Post(string path, object body)
    {
        var content = new StringContent(JsonConvert.SerializeObject(body), Encoding.UTF8, "application/json");
        var response = client.PostAsync(URL + path, content).Result;
        response.EnsureSuccessStatusCode();
        return response.Content.ReadAsStringAsync().Result;
    }
}
