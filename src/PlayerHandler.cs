/*
 * Holds the player's current boost for other scripts to read and set.
 */
using UnityEngine;

public class PlayerHandler : MonoBehaviour
{
    public float currentBoost;
}
