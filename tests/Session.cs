/*
 * Tests share the game's static state and Console.Out, so parallel runs are turned off. Play wipes
 * saved prefs, stub purchases, sharing, ad flags and private IAPManager and MainMenu statics, then
 * starts the host and runs its commands. Then runs more commands on the state left behind, and
 * each returns what was printed meanwhile.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game as a fresh process would, plays the start's commands and gives back what was
/// printed.
/// </summary>
public static class Session
{
	public static string Play(params string[] commands)
	{
		PlayerPrefs.DeleteAll();
		IAP.SetPaid();
		IAP.Offline = false;
		FuseAPI.AdAvailable = false;
		NativeSharing.Folder = Path.Combine(Path.GetTempPath(), "share-" + Guid.NewGuid());
		NativeSharing.Instagram = NativeSharing.Facebook = NativeSharing.Twitter = true;
		AudioListener.volume = 1;
		IAPManager.BillingSupported = true;
		IAPManager.MajorityBought = false;
		SetStatic(typeof(IAPManager), "_boughtProductsIDs", new List<string>());
		SetStatic(typeof(IAPManager), "_hasReceivedProducts", false);
		SetStatic(typeof(MainMenu), "_counter", 0);
		return Capture(Host.Start) + Then(commands);
	}

	public static string Then(params string[] commands)
	{
		return Capture(() =>
		{
			foreach (string command in commands)
			{
				Host.Command(command);
			}
		});
	}

	public static string Capture(Action action)
	{
		TextWriter console = Console.Out;
		StringWriter output = new StringWriter();
		Console.SetOut(output);
		try
		{
			action();
		}
		finally
		{
			// Restored in finally, so a throwing action does not leave later output redirected.
			Console.SetOut(console);
		}
		return output.ToString();
	}

	public static T Find<T>(string name)
	{
		GameObject go = Host.Find(name);
		return go == null ? default(T) : go.GetComponent<T>();
	}

	public static bool Shown(string name)
	{
		return Host.Find(name) != null;
	}

	static void SetStatic(Type type, string field, object value)
	{
		type.GetField(field, BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, value);
	}
}
