/*
 * Base fields shared by the local Player and each remote AnotherPlayer.
 */
using UnityEngine;

public abstract class DefaultPlayer : MonoBehaviour
{
    public Rigidbody2D _rigidbody2D;
    public string playerName;
    public SpriteRenderer skin;
    public float speed;

}
