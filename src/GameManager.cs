/*
 * Tracks whether a match runs: inGame turns true at Start, and EndGame turns it false and logs the
 * result.
 */
using UnityEngine;

public class GameManager : ALRORIOSingleton<GameManager>
{
    public bool inGame;
    public GameObject playerObject;

    void Start()
    {
        inGame = true;
    }

    public void EndGame(string result)
    {
        inGame = false;
        Debug.Log("Game ended: " + result);
    }
}
