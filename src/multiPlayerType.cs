/*
 * Holds a Players side value that can be set on a game object.
 */
using UnityEngine;

public class multiPlayerType : MonoBehaviour
{
    public Players player;
}
