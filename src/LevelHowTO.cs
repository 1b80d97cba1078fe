/*
 * Finds the currently selected level object from a saved preference and fetches its StarsManager.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelHowTO : ALRORIOSingleton<LevelHowTO> 
{	
	public GameObject levelThumb;
	public GameObject howTo;
	
	public void GetLevelsData()
	{
		string selectedLevelName = PlayerPrefs.GetString(VehicleList.Instance.getPrefsPrefix()+"SelectedLevelGameObjectName");
		char[] delim = {' '};
		string[] levelName_arr = selectedLevelName.Split(delim);
		// The saved name is split on spaces and the second word is used, so "Level 1" finds an
		// object named "1". A name without a space throws here.
		GameObject selectedLevel = GameObject.Find(levelName_arr[1]); // current level object
		StarsManager starManager = selectedLevel.GetComponent<StarsManager>();
		// Stars and objectives
		string star1 = "Reach the end of track!\n\r\n\r";
		string star2 = "Avoid bumping into borders\n\r";
		string star3 = "No level time limit\n\r";
		string star4 = "More bumps - less stars\n\r";
	}
}
