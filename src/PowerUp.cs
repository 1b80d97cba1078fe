/*
 * Data on a pickup object: whether it restores health, and its coin value.
 */
using UnityEngine;

public class PowerUp : MonoBehaviour
{
    public bool giveHealth;
    public int coinValue;
}
