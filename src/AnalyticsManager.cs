/*
 * Forwards game events to a Google Analytics V4 component as screen hits and timing hits. Each
 * public event method builds a fixed label and calls one of three private senders. A sender does
 * nothing when disable is set or the component is missing, and it logs any exception instead of
 * passing it on to the caller.
 */
using System;
using UnityEngine;


public class AnalyticsManager : ALRORIOSingleton<AnalyticsManager>
{
	public bool disable;

	public GoogleAnalyticsV4 googleAnalytics;
	
	void NewEvent(string s)
	{
		try
		{
			// The Unity object check is false both for an unassigned field and for a destroyed
			// component.
			if (!disable && googleAnalytics)
			{
				googleAnalytics.LogScreen(s);
			}
		}
		catch (Exception u)
		{
			Debug.LogError(u);
		}
	}
	/// <summary>
	/// Appends the number after a space, so NewEvent("Level Win", 0) logs "Level Win 0".
	/// </summary>
	void NewEvent(string s,int n)
	{
		try
		{
			if (!disable && googleAnalytics)
			{
				googleAnalytics.LogScreen(s + " " + n);
			}
		}
		catch (Exception u)
		{
			Debug.LogError(u);
		}
	}
	void LogTime(string s,float n)
	{
		try
		{
			if (!disable && googleAnalytics)
			{
				// The cast to long drops the fraction, so an interval of 2.7 becomes 2.
				googleAnalytics.LogTiming(new TimingHitBuilder().SetTimingName(s).SetTimingInterval((long)n));
			}
		}
		catch (Exception u)
		{
			Debug.LogError(u);
		}
	}

	#region MONO_FUNCTIONS
	public void Init()
	{
		NewEvent("Init");
	}

	public void OnLevelWin()
	{
		NewEvent("Level Win",0);
		LogTime("Level Time ",0);
	}
	
	public void OnPickup()
	{
		NewEvent("Level Pickup",0);
		LogTime("Pickup Time ",0);
	}
	
	public void OnLap(int lap)
	{
		NewEvent("Level Lap "+lap);
		LogTime("Lap Time  ",0);
	}

	public void OnLevelFailed()
	{
		NewEvent("Level Fail",0);
		LogTime("Level Time ",0);
	}

	public void OnStart()
	{
		NewEvent("Level Start",0);
	}
	
	public void OnRestart()
	{
		NewEvent("Level Restart",0);
	}
	
	
	
	public void OnMoreGamesPressed()
	{
		NewEvent("More game pressed" );
	}
	
	
	
	public void OnApplicationQuit()
	{
		NewEvent("Quit from " + 0);
	}
	
	public void OnMenu()
	{
		NewEvent("Menu " + 0);
	}
	
	public void MoreGamersEvent(string e)
	{
		NewEvent("MoreGamers " + e);
	}
	
	public void OnMenuEnable(string menuName)
	{
		NewEvent("Menu View " + menuName);
		Debug.Log("Logging menu view: " + menuName);
	}
	#endregion
}
