using UnityEngine;

public class ALRORIOSingleton<T> : MonoBehaviour where T : MonoBehaviour
{
    static T instance;

    // The scene's one T, found on first use.
    public static T I
    {
        get
        {
            if (!instance)
            {
                instance = FindObjectOfType<T>();
            }
            return instance;
        }
    }
}
