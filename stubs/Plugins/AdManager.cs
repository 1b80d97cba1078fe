// Stand-in for the ad service, not the service: logs the interstitial it would show, and shows none
// once the no-ads purchase is made.
using UnityEngine;

public class AdManager : ALRORIOSingleton<AdManager>
{
    public void DisplayInterstitial()
    {
        if (PlayerPrefs.GetInt(VehicleList.Instance.getPrefsPrefix() + "NoAdsAnymore") == 1)
        {
            Debug.Log("Ads: no interstitial, ads are bought off");
            return;
        }
        Debug.Log("Ads: interstitial shown");
    }
}
