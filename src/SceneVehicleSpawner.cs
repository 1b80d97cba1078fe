/*
 * Publishes itself as Instance in Awake and holds the player's starting position.
 */
using UnityEngine;

public class SceneVehicleSpawner : MonoBehaviour
{
    public static SceneVehicleSpawner Instance;

    public Transform startingPosition;

    void Awake()
    {
        Instance = this;
    }
}
