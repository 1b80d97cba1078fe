/*
 * Holds an arena round's counts and mode flags. Awake reads both flags from PlayerPrefs under the
 * VehicleList prefix, and each is true only for the exact string "Yes". AI_Died adds one to the
 * dead count whichever object is passed.
 */
using UnityEngine;
using UnityEngine.UI;

public class ArenaEndlessManager : MonoBehaviour
{
    public bool isSurvival;
    public bool specialMode;
    public int roundScore;
    public int deadOpponentCount;
    public int coinsCollectedCount;
    public int coinCashCollected;
    public Text oppCounterLabel;
    public Text dmgCounterLabel;

    // The arena mode that MPLevelManager wrote when it started this arena.
    void Awake()
    {
        isSurvival = PlayerPrefs.GetString(VehicleList.Instance.getPrefsPrefix() + "isSurvival") == "Yes";
        specialMode = PlayerPrefs.GetString(VehicleList.Instance.getPrefsPrefix() + "isSpecial") == "Yes";
    }

    public void AI_Died(GameObject ai)
    {
        deadOpponentCount++;
    }
}
