/*
 * Static wrapper over FuseAPI. Init subscribes three callbacks and starts a session, after which
 * ad checks, ad display and event registration are forwarded directly. Availability answers arrive
 * in OnAdAvailabilityResponse, which logs them and converts the integer flag to a bool for
 * OnIsAdAvailable subscribers. Calling Init again adds the callbacks again.
 */
using System.Collections.Generic;
using UnityEngine;

public class FuseboxxManager
{
    public static event System.Action<bool> OnIsAdAvailable;

    public static void Init()
    {
        FuseAPI.SessionStartReceived += OnSessionStarted;
        FuseAPI.AdAvailabilityResponse += OnAdAvailabilityResponse;
        FuseAPI.AdWillClose += OnAdWillClose;

        FuseAPI.StartSession(Config.FUSEBOXX_API_KEY);
    }

    public static void CheckAdAvailability()
    {
        FuseAPI.CheckAdAvailable();
    }

    public static void ShowAd()
    {
        FuseAPI.ShowAd();
    }

    public static void LogEvent(string eventId)
    {
        FuseAPI.RegisterEvent(eventId);
    }

    public static void LogEvent(string eventId, Dictionary<string, string> parameters)
    {
        // Only the first key/value pair is registered, because the loop breaks after one pass, and
        // an empty dictionary registers nothing. A fresh one-entry Hashtable is sent alongside it.
        foreach (var parameter in parameters)
        {
            var parameterData = new System.Collections.Hashtable();
            parameterData["Test"] = 1.0;
            FuseAPI.RegisterEvent(eventId, parameter.Key, parameter.Value, parameterData);
            break;
        }
    }

    private static void OnSessionStarted()
    {
        Debug.Log("Fuseboxx session started");
    }

    private static void OnAdAvailabilityResponse(int isAdAvailable, int hasError)
    {
        Debug.Log("Ad availability response: isAdAvailable = " + isAdAvailable + ", hasError = " + hasError);

        // Only an integer of exactly 1 counts as available, and hasError is logged but not passed
        // on; for example, (0,1) yields false.
        if (OnIsAdAvailable != null)
            OnIsAdAvailable(isAdAvailable == 1);
    }

    private static void OnAdWillClose()
    {
        Debug.Log("Fuseboxx ad closed");
    }
}
