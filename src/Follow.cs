/*
 * Copies the player's position onto this object in every LateUpdate while following is on.
 */
using UnityEngine;

public class Follow : MonoBehaviour
{
    public Transform player;
    public bool doFollow;

    void LateUpdate()
    {
        if (doFollow)
        {
            transform.position = player.position;
        }
    }
}
