/*
 * Represents a remote player. Init builds its PlayerInformation from an id and name and copies the
 * name into playerName, and ChangePos sets its transform's position and rotation directly.
 */
using DefaultNamespace;
using UnityEngine;

public class AnotherPlayer : DefaultPlayer
{
    public PlayerInformation playerInformation;

    public void Init(string id, string name)
    {
        playerInformation = new PlayerInformation();
        playerInformation.id = id;
        playerInformation.username = name;
        playerName = playerInformation.username;
    }

    public void ChangePos(Vector2 pos,Quaternion rotation)
    {
        transform.position = pos;
        transform.rotation = rotation;
    }
}
