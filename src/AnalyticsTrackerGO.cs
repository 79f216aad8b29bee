/*
 * Ties the analytics session to the Unity lifecycle: it starts in Awake and ends on quit, and on
 * iPhone also whenever the app pauses.
 */
using UnityEngine;

public class AnalyticsTrackerGO : MonoBehaviour
{
	void Awake()
	{
		AnalyticsTracker.StartSession();
	}

	void OnApplicationPause(bool paused)
	{
		if(paused && Application.platform == RuntimePlatform.IPhonePlayer)
		{
			AnalyticsTracker.EndSession();
		}
	}

	void OnApplicationQuit()
	{
		AnalyticsTracker.EndSession();
	}
}
