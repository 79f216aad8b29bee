/*
 * Static facade that forwards analytics calls to one NerdFlurry instance. StartSession must run
 * first: it creates that instance and initializes FuseboxxManager. Until then, every other method
 * silently does nothing.
 */
using System.Collections.Generic;

public class AnalyticsTracker
{
	static NerdFlurry _nerdFlurry;

	public static void StartSession()
	{
		// Each call replaces the previous instance.
		_nerdFlurry = new NerdFlurry();
		_nerdFlurry.StartSession(Config.FLURRY_API_KEY);

	    FuseboxxManager.Init();
	}

	public static void EndSession()
	{
		if(_nerdFlurry != null)
		{
			_nerdFlurry.EndSession();
		}
	}

	public static void LogEvent(string eventId, bool timed = false)
	{
		if(_nerdFlurry != null)
		{
			_nerdFlurry.LogEvent(eventId, timed);
		}
	}

	public static void LogEvent(string eventId, Dictionary<string, string> parameters, bool timed = false)
	{
		if(_nerdFlurry != null)
		{
			_nerdFlurry.LogEvent(eventId, parameters, timed);
		}
	}

	public static void EndTimedEvent(string eventId)
	{
		if(_nerdFlurry != null)
		{
			_nerdFlurry.EndTimedEvent(eventId);
		}
	}
}
