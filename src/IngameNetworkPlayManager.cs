/*
 * Drives the online game through NetWork. ChangeName and ChangeId edit the local Player's
 * information, Generate copies its id and name into NetWork and registers the player, and Connect
 * obtains the session key. PlayGame then sends the local information and gets every player's back.
 * Each returned player other than this one is kept in InGamePlayers by id: it is spawned from the
 * prefab the first time it appears and moved on later rounds.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class IngameNetworkPlayManager : MonoBehaviour
{
    public Dictionary<string, GameObject> InGamePlayers;
    [SerializeField] private NetWork netWork;
    [SerializeField] private GameObject player;
    [SerializeField] private GameObject anotherPlayerPrefab;
    private Player playerScript;
    public bool stop;

    // Start is called before the first frame update
    void Start()
    {
        // The dictionary is created here, so playGameOnce or PlayGameForTick must not run before
        // Start.
        InGamePlayers = new Dictionary<string, GameObject>();
        playerScript = player.GetComponent<Player>();
        // This replaces any serialized reference with the object tagged NetWork, which its own
        // Awake keeps across scene loads.
        netWork = GameObject.FindWithTag("NetWork").GetComponent<NetWork>();

    }

    public void ChangeURL(string url)
    {
        Debug.Log(url);
        // URL is static, so every later request from any NetWork goes to the new address.
        NetWork.URL = url;
    }

    public void ChangeName(string newname)
    {
        playerScript.playerInformation.username = newname;
        // InitInfo copies the new username into the Player's displayed playerName.
        playerScript.InitInfo();
    }

    public void ChangeId(string id)
    {
        playerScript.playerInformation.id = id;
    }

    public void Generate()
    {
        // NetWork sends these copies, so later ChangeName or ChangeId calls only reach it when
        // Generate runs again; myId is also what the polling uses to skip the local player.
        netWork.myId = playerScript.playerInformation.id;
        netWork.myName = playerScript.playerInformation.username;
        netWork.myPassword = "YOUR_PASSWORD_HERE";
        try
        {
            netWork.GeneratePlayer();
        }
        catch (System.Exception e)
        {
            Debug.LogError(e);
            throw;
        }
    }

    public void Connect()
    {
        try
        {
            netWork.ConnectGame();
            
        }
        catch (System.Exception e)
        {
            System.Console.WriteLine(e);
            throw;
        }
    }

    public List<DefaultNamespace.PlayerInformation> PlayGame()
    {
        try
        {
           // Any failure, including the exception Post throws on a non-success status, is logged
           // and turned into null so that callers skip this round.
           return netWork.InGamePlay(player.GetComponent<Player>().playerInformation);
        }
        catch (System.Exception e)
        {
            Debug.Log(e);
            return null;
        }
    }

    public void playGameOnce()
    {
        var playing = PlayGame();
        if (playing == null)
        {
            return;
        }

        // For example, with ids a, b and this player's id returned, a known a only moves its
        // object, a new b is spawned at its reported pose, and this player's entry is skipped.
        foreach (var i  in playing.Where(i => i.id != netWork.myId))
        {
            if (InGamePlayers.ContainsKey(i.id))
            {
                InGamePlayers[i.id].transform.position = i.position;
                InGamePlayers[i.id].transform.rotation = i.rotation;
            }
            else
            {
                GameObject anotherPlayer = Instantiate(anotherPlayerPrefab, i.position, i.rotation);
                anotherPlayer.GetComponent<AnotherPlayer>().Init(i.id, i.username);
                InGamePlayers.Add(i.id, anotherPlayer);
            }
        }
    }
    
    public void PlayGameForTick()
    {
        StartCoroutine(PlayForTick());
    }

    IEnumerator PlayForTick()
    {
        // Polls about ten times a second until stop is set, and each request blocks the frame
        // until it returns; stop is then reset so that a later PlayGameForTick can loop again.
        while (stop == false)
        {
            var playing = PlayGame();
            if (playing != null)
            {
                foreach (var i in playing)
                {
                    if (i.id != netWork.myId)
                    {
                        if (InGamePlayers.ContainsKey(i.id))
                        {
                            InGamePlayers[i.id].transform.position = i.position;
                            InGamePlayers[i.id].transform.rotation = i.rotation;
                        }
                        else
                        {
                            GameObject anotherPlayer = Instantiate(anotherPlayerPrefab, i.position, i.rotation);
                            anotherPlayer.GetComponent<AnotherPlayer>().Init(i.id, i.username);
                            InGamePlayers.Add(i.id, anotherPlayer);
                        }
                    }
                }
            }

            yield return new WaitForSeconds(0.1f);
        }
        stop = false;
    }
}
