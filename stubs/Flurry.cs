// Stand-in for the Flurry analytics plug-in.
using System;
using System.Collections.Generic;

public class NerdFlurry
{
	public void StartSession(string apiKey)
	{
		Console.WriteLine("Flurry: StartSession");
	}

	public void EndSession()
	{
		Console.WriteLine("Flurry: EndSession");
	}

	public void LogEvent(string eventId, bool timed)
	{
		Console.WriteLine("Flurry: LogEvent " + eventId + " timed=" + timed);
	}

	/// <summary>
	/// Events are only printed; nothing is sent to Flurry.
	/// </summary>
	public void LogEvent(string eventId, Dictionary<string, string> parameters, bool timed)
	{
		List<string> pairs = new List<string>();
		if (parameters != null)
		{
			foreach (KeyValuePair<string, string> pair in parameters)
				pairs.Add(pair.Key + "=" + pair.Value);
		}
		Console.WriteLine("Flurry: LogEvent " + eventId + " {" + string.Join(", ", pairs) + "} timed=" + timed);
	}

	public void EndTimedEvent(string eventId)
	{
		Console.WriteLine("Flurry: EndTimedEvent " + eventId);
	}
}
