/*
 * Loads the saved best combo score, under the shared prefs prefix, into bestScore when the object
 * starts.
 */
using UnityEngine;

public class LevelScore : MonoBehaviour {

    public float winScore;
    public int bestScore;
    public string leaderboardID;

	// Use this for initialization
	void Start () {

        bestScore = PlayerPrefs.GetInt(VehicleList.Instance.getPrefsPrefix() + "_bestComboScore");

	}
}
