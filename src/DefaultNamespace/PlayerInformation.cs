/*
 * PlayerInformation is a serializable record of a player's id, username, 2D position and rotation,
 * and FormerlySerializedAs keeps values that were saved under the capitalized names. ServerClient
 * pairs an accepted TcpClient with a name that starts as Default.
 */
using System;
using System.Net.Sockets;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.Serialization;

namespace DefaultNamespace
{
    [Serializable]
    public class PlayerInformation
    {
        [FormerlySerializedAs("Username")] public string username;

        [FormerlySerializedAs("ID")] public string id;

        [FormerlySerializedAs("Position")] public Vector2 position;
        [FormerlySerializedAs("Rotation")] public Quaternion rotation;
    }


}
public class ServerClient
{
    public TcpClient Client;
    public string Name;

    public ServerClient(TcpClient client)
    {
        Name = "Default";
        Client = client;
    }
}
