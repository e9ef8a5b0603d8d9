/*
 * Awake publishes this component through the static instance field.
 */
using UnityEngine;

public class AnotherPlayersManager : MonoBehaviour
{
    public static AnotherPlayersManager instance;
    void Awake()
    {
        instance = this;
    }
}
