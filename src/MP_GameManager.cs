/*
 * Counts seconds of game time by adding each frame's deltaTime in Update.
 */
using UnityEngine;

public class MP_GameManager : MonoBehaviour
{
    public float timeSinceStart;
    public bool disconnectQuit;

    void Update()
    {
        timeSinceStart += Time.deltaTime;
    }
}
