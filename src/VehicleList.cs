using UnityEngine;

public class VehicleList : ALRORIOSingleton<VehicleList>
{
    // The game's PlayerPrefs keys begin with this prefix.
    public string prefsPrefix;

    public static VehicleList Instance
    {
        get { return I; }
    }

    public string getPrefsPrefix()
    {
        return prefsPrefix;
    }
}
