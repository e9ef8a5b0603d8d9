/*
 * Opens a TCP listener on port 8080 on every local address and keeps each incoming connection as a
 * ServerClient named Default. ServerCreate must run first, because it creates the lists that the
 * accept callback adds to.
 */
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using UnityEngine;

public class NewBehaviourScript : MonoBehaviour
{
    public List<ServerClient> Clients;
    public List<ServerClient> disconnectList;
    private TcpListener Server;
    private bool serverStarted;

    public void ServerCreate()
    {
        Clients = new List<ServerClient>();
        disconnectList = new List<ServerClient>();
        try
        {
            int port = 8080;
            Server = new TcpListener(IPAddress.Any, port);

            Server.Start();
            Server.BeginAcceptTcpClient(AcceptTcpClient, Server);
        }
        catch (System.Exception e)
        {
            System.Console.WriteLine(e);
            throw;
        }
    }

    /// <summary>
    /// Keeps each client that connects, and goes on accepting.
    /// </summary>
    private void AcceptTcpClient(System.IAsyncResult result)
    {
        TcpListener listener = (TcpListener)result.AsyncState;
        Clients.Add(new ServerClient(listener.EndAcceptTcpClient(result)));
        // Each accept is armed again after every connection; without this step only the first
        // client would be taken.
        listener.BeginAcceptTcpClient(AcceptTcpClient, listener);
    }
}
