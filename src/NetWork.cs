using System.Net.Sockets;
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
    void Awake()
    {
        // Keeps the network state across scene loads.
        DontDestroyOnLoad(gameObject);
        Debug.Log("hello");
    }
}
