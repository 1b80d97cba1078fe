/*
 * Starts game modes. The time-trial and multiplayer entries and the leaderboards pass the selected
 * level to GPGSActions. The single-player modes write their settings into PlayerPrefs under the
 * VehicleList prefix and then load a scene through a delayed coroutine. Other code reads these
 * saved keys later; LevelHowTO, for example, takes the level object name from
 * SelectedLevelGameObjectName.
 */
using UnityEngine;
using System.Collections;

public class MPLevelManager : ALRORIOSingleton<MPLevelManager>
{
	public GameObject[] mpLevels;
	/// <summary>
	/// Indexed by selectedLevelIndex, so it needs an entry for every level that can be selected.
	/// </summary>
	public string[] leaderboardIds;
	/// <summary>
	/// Zero-based. The match calls add one, so index 0 requests level "1".
	/// </summary>
	public int selectedLevelIndex = 0;
	
	private void Start()
	{
	}
	
	private void Update()
	{
	}
	
	public void ShowLeaderboardForSelectedLevelIndex()
	{
		// Throws IndexOutOfRangeException if selectedLevelIndex is beyond the end of
		// leaderboardIds.
		ALRORIOSingleton<GPGSActions>.I.ShowLeaderboard(leaderboardIds[selectedLevelIndex]);
	}
	
	public void StartTimeTrialForSelectedLevelIndex()
	{
		int levelIndex = selectedLevelIndex + 1;
		ALRORIOSingleton<GPGSActions>.I.QuickSceneMatchSingle(levelIndex.ToString());
		
	}

	public void StartMuliplayerForSelectedLevelIndex()
	{
		int levelIndex = selectedLevelIndex + 1;
		ALRORIOSingleton<GPGSActions>.I.QuickSceneMatch(levelIndex.ToString());
	}
	
	public void StartTimeTrialEndlessForSelectedLevelIndex()
	{
		// Always targets level 1, whatever selectedLevelIndex holds. Both keys get "Level 1",
		// which LevelHowTO splits to the object name "1".
		int levelIndex = 1;
		PlayerPrefs.SetString(VehicleList.Instance.getPrefsPrefix() + "SceneIndex", "Level " + levelIndex);
		PlayerPrefs.SetString(VehicleList.Instance.getPrefsPrefix() + "SelectedLevelGameObjectName", "Level "+ levelIndex);
		
		ALRORIOSingleton<AdManager>.I.DisplayInterstitial();
		// The PlayerPrefs writes come before the coroutine starts, so the settings are already
		// stored when the new scene loads.
		StartCoroutine(LoadScene("GameSceneSP_Endless"));
	}

	public void StartFreeForSelectedLevelIndex()
	{
		int levelIndex = 1;
		PlayerPrefs.SetString(VehicleList.Instance.getPrefsPrefix() + "SceneIndex", "Level " + levelIndex);
		PlayerPrefs.SetString(VehicleList.Instance.getPrefsPrefix() + "SelectedLevelGameObjectName", "Level "+ levelIndex);
		
		StartCoroutine(LoadScene("GameSceneSP_Free"));
	}

	public void StartRaceForSelectedLevelIndex()
	{
		int levelIndex = 1;
		PlayerPrefs.SetString(VehicleList.Instance.getPrefsPrefix() + "SceneIndex", "Level " + levelIndex);
		PlayerPrefs.SetString(VehicleList.Instance.getPrefsPrefix() + "SelectedLevelGameObjectName", "Level "+ levelIndex);
		
		StartCoroutine(LoadScene("GameSceneSP_Race"));
	}

	public void StartSpeedForSelectedLevelIndex()
	{
		int levelIndex = 1;
		PlayerPrefs.SetString(VehicleList.Instance.getPrefsPrefix() + "SceneIndex", "Level " + levelIndex);
		PlayerPrefs.SetString(VehicleList.Instance.getPrefsPrefix() + "SelectedLevelGameObjectName", "Level "+ levelIndex);
		
		StartCoroutine(LoadScene("GameSceneSP_Speed"));
	}

	public void StartCrashForSelectedLevelIndex()
	{
		int levelIndex = 1;
		PlayerPrefs.SetString(VehicleList.Instance.getPrefsPrefix() + "SceneIndex", "Level " + levelIndex);
		PlayerPrefs.SetString(VehicleList.Instance.getPrefsPrefix() + "SelectedLevelGameObjectName", "Level "+ levelIndex);
		
		StartCoroutine(LoadScene("GameSceneSP_Crash"));
	}
	
	public void StartArenaForSelectedLevelIndex()
	{
		int levelIndex = 1;
		PlayerPrefs.SetString(VehicleList.Instance.getPrefsPrefix() + "SceneIndex", "Level " + levelIndex);
		PlayerPrefs.SetString(VehicleList.Instance.getPrefsPrefix() + "SelectedLevelGameObjectName", "Level "+ levelIndex);
		
		StartCoroutine(LoadScene("GameSceneSP_Arena"));
	}

	public void StartArenaEndlessForSelectedLevelIndex(string sceneName)
	{
		int levelIndex = 1;
		// The two mode flags are stored as "Yes"/"No" strings. This entry sets both to "No", while
		// StartArenaSurvival and StartArenaSpecial each set exactly one of them to "Yes".
		PlayerPrefs.SetString(VehicleList.Instance.getPrefsPrefix() + "isSurvival", "No");
		PlayerPrefs.SetString(VehicleList.Instance.getPrefsPrefix() + "isSpecial", "No");
		PlayerPrefs.SetString(VehicleList.Instance.getPrefsPrefix() + "SceneIndex", "Level " + levelIndex);
		PlayerPrefs.SetString(VehicleList.Instance.getPrefsPrefix() + "SelectedLevelGameObjectName", "Level "+ levelIndex);
		
		StartCoroutine(LoadScene(sceneName));
	}

	public void StartArenaSurvival(string sceneName)
	{
		int levelIndex = 1;
		PlayerPrefs.SetString(VehicleList.Instance.getPrefsPrefix() + "isSurvival", "Yes");
		PlayerPrefs.SetString(VehicleList.Instance.getPrefsPrefix() + "isSpecial", "No");
		PlayerPrefs.SetString(VehicleList.Instance.getPrefsPrefix() + "SceneIndex", "Level " + levelIndex);
		PlayerPrefs.SetString(VehicleList.Instance.getPrefsPrefix() + "SelectedLevelGameObjectName", "Level "+ levelIndex);
		
		StartCoroutine(LoadScene(sceneName));
	}
	
	public void StartArenaSpecial(string sceneName)
	{
		int levelIndex = 1;
		PlayerPrefs.SetString(VehicleList.Instance.getPrefsPrefix() + "isSurvival", "No");
		PlayerPrefs.SetString(VehicleList.Instance.getPrefsPrefix() + "isSpecial", "Yes");
		PlayerPrefs.SetString(VehicleList.Instance.getPrefsPrefix() + "SceneIndex", "Level " + levelIndex);
		PlayerPrefs.SetString(VehicleList.Instance.getPrefsPrefix() + "SelectedLevelGameObjectName", "Level "+ levelIndex);
		
		StartCoroutine(LoadScene(sceneName));
	}
	
	IEnumerator LoadScene(string sceneName)
	{
		// The load comes about 1.4 seconds after the call, with the interstitial shown 0.9 seconds
		// in. The waits use scaled time, so a timeScale of 0 holds the load indefinitely, and the
		// coroutine stops if this object is disabled or destroyed.
		yield return new WaitForSeconds(0.9f);
		ALRORIOSingleton<AdManager>.I.DisplayInterstitial();
		yield return new WaitForSeconds(.5f);
		// Loads by scene name, so the name must be listed in the build settings.
		Application.LoadLevel(sceneName);
	}
	
	public void ShowLeaderboardForEndless(string lid)
	{
		// Uses the leaderboard id it is given instead of looking one up in leaderboardIds.
		ALRORIOSingleton<GPGSActions>.I.ShowLeaderboard(lid);
	}
}
