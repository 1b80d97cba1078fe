/*
 * Builds the ordered checkpoint list for a level and tracks how far the player has got. Slot 0 is
 * the spawner's starting position, followed by each child of LevelCheckpoints with its mesh
 * hidden. UpdateCheckpointIndex advances lastSpotPassedIndex up to the last checkpoint.
 */
using UnityEngine;

public class CheckpointManager : MonoBehaviour {

    public Transform LevelCheckpoints;
    public Transform[] checkpoints;
    public int totalCheckPoints;
    public int lastSpotPassedIndex;
    public string leaderboardID;
    public Material checkpointMat;
    public Material checkpointMatAlt;

    // Use this for initialization
    void Start () {

        checkpoints = new Transform[LevelCheckpoints.childCount + 1];


        //Set the first checkpoint to the starting position
        checkpoints[0]= SceneVehicleSpawner.Instance.startingPosition;

        int index = 1;
        foreach (Transform child in LevelCheckpoints)
        {
            checkpoints[index] = child.transform;
            checkpoints[index].gameObject.GetComponentInChildren<MeshRenderer>().enabled = false;
            index++;
        }

        // index ends one past the last slot. With 5 children it reaches 6, so totalCheckPoints is
        // 5 and UpdateCheckpointIndex clamps at 5.
        totalCheckPoints = index - 1;   

        lastSpotPassedIndex = 0;
        
	}
   public void UpdateCheckpointIndex ()
    {
        lastSpotPassedIndex++;
        if (lastSpotPassedIndex > totalCheckPoints)
        {
            lastSpotPassedIndex = totalCheckPoints;
        }
    }
	
}
