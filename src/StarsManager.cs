using UnityEngine;

// Marks a level's object.
public class StarsManager : MonoBehaviour
{
}
