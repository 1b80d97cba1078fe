/*
 * Wraps the Prime31 Play Game Services calls for sign-in, leaderboards and real-time multiplayer,
 * reached elsewhere as ALRORIOSingleton<GPGSActions>.I. Outgoing messages are UTF-8
 * comma-separated text, tagged by a leading code such as "I", "P" or "C". Room events handled here
 * only set flags, and Update acts on them: a connected room in multiplayer mode loads GameSceneMP.
 * A received "PlayerQuit" sets _isGameOver, which makes Update unsubscribe the room handlers once.
 * Each received message is stored with a timestamp from the MP_GameManager on the same GameObject.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using Prime31;
using System.Text;
using System.Globalization;

public class GPGSActions : ALRORIOSingleton<GPGSActions> {

    public string lead_ID;
    public string _lastReceivedMessage = string.Empty;
    /// <summary>
    /// Set by the room-connected handler and cleared on disconnect, leave or game over. Update
    /// reads it to switch scenes.
    /// </summary>
    public bool _isGameInProgress = false;
    public bool _isGameOver = false;
    /// <summary>
    /// Guards the game-over unsubscribe in Update so it runs only once.
    /// </summary>
    bool callOverOnce;
    public float _lastMessageTime = 0f;

    public bool isSingle;
    // Server Login function
    public void AuthUser()
    {
        PlayGameServices.authenticate();
        Debug.Log("trying to auth");
    }

    // Show leaderboard of a certain ID
	public void ShowLeaderboard(string leaderboardID)
	{
        PlayGameServices.showLeaderboard(leaderboardID);
    }

    // Load  Scores For Leaderboard
    public void LoadScoresForLeaderboard(string lead_ID)
    {
        PlayGameServices.loadScoresForLeaderboard(lead_ID, GPGLeaderboardTimeScope.AllTime, false, true);
    }

    // Submit score
	public void SubmitLeaderboardScore(int score)
	{
        // Uses the lead_ID field, while SubmitScoreForLeaderboard takes the id as an argument.
        PlayGameServices.submitScore(lead_ID, score, string.Empty);
    }

    public void SubmitScoreForLeaderboard(string lid, int score)
    {
        PlayGameServices.submitScore(lid, score, string.Empty);
    }

    // Show Complete UI Leaderboard (ALL AVAILABLE!)
    public void ShowLeaderboards()
    {
        PlayGameServices.showLeaderboards();
    }

    // Get Leaderboard Meta
    public void GetLeaderBoardMeta()
    {
    }


	public void StartQuickMatch()
	{
        GPGMultiplayer.startQuickMatch(1, 1, 0, 1);
	}

	public string GetCurrentParticipantId()
	{
    return GPGMultiplayer.getCurrentPlayerParticipantId();
	}

    // Show Share
    public void ShowShare(string url)
    {
        PlayGameServices.showShareDialog(null, url);
    }

	public void SendMessageUnreliable()
	{
		var bytes = System.Text.Encoding.UTF8.GetBytes("Current time: " + DateTime.Now);
		GPGMultiplayer.sendUnreliableRealtimeMessageToAll(bytes);
	}

	public void SendTransformUnreliable(string code, float ppX, float ppY, float ppZ, float prX, float prY, float prZ, float pvX, float pvY, float pvZ, float swI, float gI, float bI, bool forward, int lcp)
    {
			// Twelve floats are written with two decimals in invariant culture, so the decimal
			// mark is always '.' and never clashes with the comma separator. For example, ppX
			// 1.236 becomes "1.24", forward becomes "True" or "False", and lcp is last.
			var bytes = System.Text.Encoding.UTF8.GetBytes(   code+ "," 
                + ppX.ToString("F2", CultureInfo.InvariantCulture) + "," + ppY.ToString("F2", CultureInfo.InvariantCulture) + "," + ppZ.ToString("F2", CultureInfo.InvariantCulture) + ","
                + prX.ToString("F2", CultureInfo.InvariantCulture) + "," + prY.ToString("F2", CultureInfo.InvariantCulture) + "," + prZ.ToString("F2", CultureInfo.InvariantCulture) + ","
                +pvX.ToString("F2", CultureInfo.InvariantCulture)+"," + pvY.ToString("F2", CultureInfo.InvariantCulture) + "," + pvZ.ToString("F2", CultureInfo.InvariantCulture) + ","
                + swI.ToString("F2", CultureInfo.InvariantCulture) + "," + gI.ToString("F2", CultureInfo.InvariantCulture) + "," + bI.ToString("F2", CultureInfo.InvariantCulture) + "," + forward.ToString()+","+lcp.ToString());
			GPGMultiplayer.sendUnreliableRealtimeMessageToAll(bytes);
	}

	public void SendInputUnreliable(float steer, float throttle, float brake)
	{
        // Unlike the transform message, these floats keep full precision because no "F2" format is
        // given.
        var bytes = System.Text.Encoding.UTF8.GetBytes("I,"+steer.ToString(CultureInfo.InvariantCulture)+","+throttle.ToString(CultureInfo.InvariantCulture)+","+brake.ToString(CultureInfo.InvariantCulture));
		GPGMultiplayer.sendUnreliableRealtimeMessageToAll(bytes);
	}

    public void SendPositionUnreliable(bool status)
    {
        // bool.ToString yields "P,True" or "P,False".
        var bytes = System.Text.Encoding.UTF8.GetBytes("P," + status);
        GPGMultiplayer.sendUnreliableRealtimeMessageToAll(bytes);
    }

    public void SendQuitUnreliable()
    {
        var bytes = System.Text.Encoding.UTF8.GetBytes("PlayerQuit");
        GPGMultiplayer.sendUnreliableRealtimeMessageToAll(bytes);
    }
    public void SendCarIdReliable(int carIndex)
    {

        var bytes = System.Text.Encoding.UTF8.GetBytes("C,"+carIndex);
        // The car choice goes by the reliable channel, unlike the other messages here.
        GPGMultiplayer.sendReliableRealtimeMessageToAll(bytes);

    }
    public void LeaveRoom()
	{
		GPGMultiplayer.leaveRoom();
	}


    void Start () {
		PlayGameServices.attemptSilentAuthentication();
	}

    public bool IsSignedIn()
	{
	 return	PlayGameServices.isSignedIn();
	}

    public void QuickSceneMatch(string levelNum)
    {
        
        // levelNum must be integer text, or int.Parse throws after both prefs are written. For
        // example, "3" stores "Level 3" and passes 3 where StartQuickMatch passes 1.
        PlayerPrefs.SetString(VehicleList.Instance.getPrefsPrefix() + "SceneIndex", "Level " + levelNum);
        PlayerPrefs.SetString(VehicleList.Instance.getPrefsPrefix() + "SelectedLevelGameObjectName", "Level " + levelNum);


        isSingle = false;
        GPGMultiplayer.startQuickMatch(1, 1, 0, int.Parse(levelNum));
    }

    public void QuickSceneMatchSingle(string levelNum)
    {
        PlayerPrefs.SetString(VehicleList.Instance.getPrefsPrefix() + "SceneIndex", "Level " + levelNum);
        PlayerPrefs.SetString(VehicleList.Instance.getPrefsPrefix() + "SelectedLevelGameObjectName", "Level " + levelNum);

        // The isSingle flag stops Update from loading the multiplayer scene.
        isSingle = true;
       Application.LoadLevel("GameSceneSP");
    }

    public void QuitMatchMainMenu()
    {
        GPGMultiplayer.leaveRoom();
    }

    public void QuitMatch()
    {
        // The quit notice is sent before leaving, while the room can still deliver it.
        SendQuitUnreliable();
        GPGMultiplayer.leaveRoom();
        ALRORIOSingleton<GameManager>.I.EndGame("Fail");

    }
    // Update is called once per frame
    void Update () {
	
        // This check runs every frame, so LoadLevel is called on each frame in which the flag
        // stays set.
        if (_isGameInProgress && !isSingle)
        {
         

            Application.LoadLevel("GameSceneMP");
   

        }

        if (_isGameOver && !callOverOnce)
        {
            _isGameInProgress = false;
            // OnDisable later removes these handlers again, and in C# removing a handler that is
            // not attached does nothing.
            GPGMultiplayerManager.onRoomConnectedEvent -= onRoomConnectedEvent;
            GPGMultiplayerManager.onRealTimeMessageReceivedEvent -= onRealTimeMessageReceivedEvent;
            GPGMultiplayerManager.onDisconnectedFromRoomEvent -= onDisconnectedOrLeftRoom;
            GPGMultiplayerManager.onLeftRoomEvent -= onDisconnectedOrLeftRoom;
            callOverOnce = true;
        }
    }


    void OnEnable()
    {
        GPGMultiplayerManager.onRoomConnectedEvent += onRoomConnectedEvent;
        GPGMultiplayerManager.onRealTimeMessageReceivedEvent += onRealTimeMessageReceivedEvent;
        GPGMultiplayerManager.onDisconnectedFromRoomEvent += onDisconnectedOrLeftRoom;
        GPGMultiplayerManager.onLeftRoomEvent += onDisconnectedOrLeftRoom;

    }
    void OnDisable()
    {
        GPGMultiplayerManager.onRoomConnectedEvent -= onRoomConnectedEvent;
        GPGMultiplayerManager.onRealTimeMessageReceivedEvent -= onRealTimeMessageReceivedEvent;
        GPGMultiplayerManager.onDisconnectedFromRoomEvent -= onDisconnectedOrLeftRoom;
        GPGMultiplayerManager.onLeftRoomEvent -= onDisconnectedOrLeftRoom;

    }
    #region event handlers

    void onRoomConnectedEvent(GPGRoom room, GPGRoomUpdateStatus status)
    {
        _isGameInProgress = true;
    }

    void onWaitingRoomCompletedEvent(bool didSucceed)
    {
        _isGameInProgress = didSucceed;
    }

    void onDisconnectedOrLeftRoom()
    {
        _isGameInProgress = false;
    }

    void onRealTimeMessageReceivedEvent(string senderParticipantId, byte[] message)
    {
        string tmp  = System.Text.Encoding.UTF8.GetString(message);
        _lastReceivedMessage = string.Format(tmp);
        // This needs an MP_GameManager on the same GameObject.
        _lastMessageTime = gameObject.GetComponent<MP_GameManager>().timeSinceStart;
        // The whole message must equal "PlayerQuit" exactly. Other text is only stored.
        if (tmp == "PlayerQuit")
        {
            _isGameOver = true;
            gameObject.GetComponent<MP_GameManager>().disconnectQuit = true;
        }

    }


    #endregion

}
