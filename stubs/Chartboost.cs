// Stand-in for the Chartboost SDK.
using System;

namespace Chartboost
{
	public static class CBManager
	{
		public static event Action<string> didFailToLoadInterstitialEvent;
		public static event Action<string> didCloseInterstitialEvent;
		public static event Action<string> didCacheInterstitialEvent;
		public static event Action<string> didShowInterstitialEvent;

		internal static void RaiseClose(string location)
		{
			if (didCloseInterstitialEvent != null)
				didCloseInterstitialEvent(location);
		}

		internal static void RaiseCache(string location)
		{
			if (didCacheInterstitialEvent != null)
				didCacheInterstitialEvent(location);
		}

		internal static void RaiseShow(string location)
		{
			if (didShowInterstitialEvent != null)
				didShowInterstitialEvent(location);
		}
	}

	public static class CBBinding
	{
		private static bool _cached;
		private static string _showing;

		public static void init()
		{
			Console.WriteLine("Chartboost: init");
		}

		/// <summary>
		/// Caching succeeds at once and raises its event within the call, whereas the SDK loads
		/// over the network and reports later.
		/// </summary>
		public static void cacheInterstitial(string location)
		{
			location = location ?? "Default";
			Console.WriteLine("Chartboost: cacheInterstitial " + location);
			_cached = true;
			CBManager.RaiseCache(location);
		}

		public static void showInterstitial(string location = null)
		{
			location = location ?? "Default";
			Console.WriteLine("Chartboost: showInterstitial " + location + (_cached ? "" : " (not cached)"));
			_cached = false;
			_showing = location;
			CBManager.RaiseShow(location);
		}

		public static bool onBackPressed()
		{
			if (_showing == null)
				return false;
			string location = _showing;
			_showing = null;
			Console.WriteLine("Chartboost: back pressed, closing interstitial " + location);
			CBManager.RaiseClose(location);
			return true;
		}
	}
}
