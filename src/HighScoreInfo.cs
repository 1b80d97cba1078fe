/*
 * Shows the best score for the mode the ArenaEndlessManager is in, and shows the high-score alert
 * when this round ties or beats the stored best. Endless and survival compare roundScore against
 * separate stored cash bests. Special mode overrides both and compares deadOpponentCount against
 * its own best, shown without the dollar sign. The text goes to the Text on this GameObject.
 */
using UnityEngine;
using UnityEngine.UI;

public class HighScoreInfo : MonoBehaviour {

    public Text highScoreAlert;
    int roundGameScore;
    int thisRoundScore;

    // Use this for initialization
    void Start () {
        ArenaEndlessManager aem = ALRORIOSingleton<SimulatorManager>.I.gameObject.GetComponent<ArenaEndlessManager>();

        if (!aem.isSurvival && !aem.specialMode)
        {
          
            roundGameScore = PlayerPrefs.GetInt(VehicleList.Instance.getPrefsPrefix() + "BestRoundCashEndless");
            thisRoundScore = aem.roundScore;
        }

        // The branches exclude each other, because both cash branches require specialMode to be
        // false.
        if (aem.isSurvival && !aem.specialMode)
        {
            roundGameScore = PlayerPrefs.GetInt(VehicleList.Instance.getPrefsPrefix() + "BestRoundCashSurvival");
            thisRoundScore = aem.roundScore;
        }

        if (aem.specialMode)
        {

            roundGameScore = PlayerPrefs.GetInt(VehicleList.Instance.getPrefsPrefix() + "BestRoundSpecial");
            thisRoundScore = aem.deadOpponentCount;
        }

        if (!aem.specialMode)
        {
            // A tie counts as a new high. For example, best 800 and round 800 shows "$800" with
            // the alert on, while round 700 shows "$800" with the alert hidden.
            if (thisRoundScore >= roundGameScore)
            {
             
                gameObject.GetComponent<Text>().text = "Best so far: $" + thisRoundScore.ToString();
                highScoreAlert.text = "NEW HIGH SCORE!";
                highScoreAlert.gameObject.SetActive(true);
            }
            else
            {
               
                gameObject.GetComponent<Text>().text = "Best so far: $" + roundGameScore.ToString();
                highScoreAlert.text = "NEW HIGH SCORE!";
                highScoreAlert.gameObject.SetActive(false);
            }
        }
        else
        {
            if (thisRoundScore >= roundGameScore)
            {
                gameObject.GetComponent<Text>().text = "Best so far: " + thisRoundScore.ToString();
                highScoreAlert.text = "NEW HIGH SCORE!";
                highScoreAlert.gameObject.SetActive(true);
            }
            else
            {
                gameObject.GetComponent<Text>().text = "Best so far: " + roundGameScore.ToString();
                highScoreAlert.text = "NEW HIGH SCORE!";
                highScoreAlert.gameObject.SetActive(false);
            }
        }

    }
	

}
