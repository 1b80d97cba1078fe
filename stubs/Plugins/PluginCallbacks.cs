// Stand-in for the native side of the outside plugins, not the plugins themselves: as theirs do,
// their answers reach the game on a later frame, through an object of their own.
using System;
using System.Collections;
using UnityEngine;

public class PluginCallbacks : MonoBehaviour
{
    static PluginCallbacks instance;

    public static void Later(Action answer)
    {
        if (!instance)
        {
            instance = new GameObject("PluginCallbacks").AddComponent<PluginCallbacks>();
        }
        instance.StartCoroutine(Answer(answer));
    }

    static IEnumerator Answer(Action answer)
    {
        yield return null;
        answer();
    }
}
