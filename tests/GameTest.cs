using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using Prime31;
using UnityEngine;
using Xunit;

// The engine stand-in is one static world: its tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts on an empty world, builds its scene below an inactive root as a loaded scene is
// built, and reads what the scripts log.
public abstract class GameTest
{
    protected readonly StringWriter log = new StringWriter();
    protected readonly GameObject scene;

    protected GameTest()
    {
        foreach (GameObject g in Engine.objects.Where(g => g.transform.parent == null).ToList())
        {
            UnityEngine.Object.Destroy(g);
        }
        PlayerPrefs.prefs.Clear();
        UnityEngine.Application.levelsAsked.Clear();
        foreach (FieldInfo f in typeof(GoogleIABManager).GetFields(BindingFlags.Static | BindingFlags.NonPublic).Where(f => typeof(Delegate).IsAssignableFrom(f.FieldType)))
        {
            f.SetValue(null, null);
        }
        GoogleIAB.products.Clear();
        PlayGameServices.signedIn = false;
        GPGMultiplayer.sentMessages.Clear();
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Console.SetOut(log);
        scene = new GameObject("Scene");
        scene.SetActive(false);
        Add<VehicleList>().prefsPrefix = "P_";
    }

    protected GameObject Make(bool active = true, string name = "", GameObject parent = null)
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent((parent ?? scene).transform);
        go.SetActive(active);
        return go;
    }

    protected T Add<T>(GameObject parent = null) where T : Component, new()
    {
        return Make(true, typeof(T).Name, parent).AddComponent<T>();
    }

    protected void Load()
    {
        scene.SetActive(true);
        Engine.Frame(0.02f);
    }
}
