// Stand-in for the Fuse ads SDK.
using System;
using System.Collections;

public static class FuseAPI
{
	public static event Action SessionStartReceived;
	public static event Action<int, int> AdAvailabilityResponse;
	public static event Action AdWillClose;

	public static bool AdAvailable = Environment.GetEnvironmentVariable("FUSE_AD") == "1";

	public static void StartSession(string key)
	{
		Console.WriteLine("Fuse: StartSession");
		if (SessionStartReceived != null)
			SessionStartReceived();
	}

	public static void CheckAdAvailable()
	{
		Console.WriteLine("Fuse: CheckAdAvailable available=" + AdAvailable);
		if (AdAvailabilityResponse != null)
			AdAvailabilityResponse(AdAvailable ? 1 : 0, 0);
	}

	/// <summary>
	/// Raises AdWillClose at once without showing anything, whereas the SDK raises it only when the
	/// player closes the ad.
	/// </summary>
	public static void ShowAd()
	{
		Console.WriteLine("Fuse: ShowAd, the ad shows and closes");
		if (AdWillClose != null)
			AdWillClose();
	}

	public static void RegisterEvent(string name)
	{
		Console.WriteLine("Fuse: RegisterEvent " + name);
	}

	public static void RegisterEvent(string name, string paramName, string paramValue, Hashtable variables)
	{
		string text = "Fuse: RegisterEvent " + name + " " + paramName + "=" + paramValue;
		if (variables != null)
		{
			foreach (DictionaryEntry entry in variables)
				text += " " + entry.Key + "=" + entry.Value;
		}
		Console.WriteLine(text);
	}
}
