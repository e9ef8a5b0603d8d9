/*
 * Moves the local player from keyboard input and copies its pose into playerInformation every
 * frame, which is the object the network manager sends to the server. Stop and DisStop switch only
 * the input handling, so the pose is still copied while the player is stopped.
 */
using DefaultNamespace;
using UnityEngine;

public class Player : DefaultPlayer
{
    public PlayerInformation playerInformation;
    private bool isStop;

    public void Start()
    {
        _rigidbody2D = this.GetComponent<Rigidbody2D>();
        playerName = playerInformation.username;
    }

    public void Stop()
    {
        isStop = true;
    }

    public void DisStop()
    {
        isStop = false;
    }
    
    public void InitInfo()
    {
        playerName = playerInformation.username;
    }
   
    private void Update()
    {
        if (!isStop)
        {
            // The two axes are set separately, and each keeps the other axis's velocity. W wins
            // over S and A wins over D when both are held. Releasing both keys of an axis zeroes
            // it, so with W and D held the velocity is (speed, speed).
            if (Input.GetKey(KeyCode.W))
            {
                _rigidbody2D.velocity = new Vector2(_rigidbody2D.velocity.x, speed);
            }
            else if (Input.GetKey(KeyCode.S))
            {
                _rigidbody2D.velocity = new Vector2(_rigidbody2D.velocity.x, -speed);
            }
            else
            {
                _rigidbody2D.velocity = new Vector2(_rigidbody2D.velocity.x, 0);
            }

            if (Input.GetKey(KeyCode.A))
            {
                _rigidbody2D.velocity = new Vector2(-speed, _rigidbody2D.velocity.y);
            }
            else if (Input.GetKey(KeyCode.D))
            {
                _rigidbody2D.velocity = new Vector2(speed, _rigidbody2D.velocity.y);
            }
            else
            {
                _rigidbody2D.velocity = new Vector2(0, _rigidbody2D.velocity.y);
            }
        }
        
        playerInformation.position = transform.position;
        playerInformation.rotation = transform.rotation;
    }

    private void FixedUpdate()
    {
      
    }
}
