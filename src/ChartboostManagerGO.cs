/*
 * Ties the Chartboost plugin to this object's enabled state. Enabling initializes the plugin,
 * subscribes logging handlers to four interstitial events and requests a cached interstitial;
 * disabling unsubscribes those handlers. Each frame, a released Escape key is forwarded to the
 * plugin's back-press handling.
 */
using UnityEngine;
using Chartboost;

public class ChartboostManagerGO : MonoBehaviour
{
	void OnEnable()
	{
		Init();
	}

	
	/// <summary>
	/// Removes the same handlers Init added, so a later re-enable, which calls Init again, leaves
	/// no duplicate subscriptions.
	/// </summary>
	void OnDisable()
	{
		Chartboost.CBManager.didFailToLoadInterstitialEvent -= didFailToLoadInterstitial;
		Chartboost.CBManager.didCloseInterstitialEvent -= didCloseInterstitial;
		Chartboost.CBManager.didCacheInterstitialEvent -= didCacheInterstitial;
		Chartboost.CBManager.didShowInterstitialEvent -= didShowInterstitial;
	}


	public void Update()
	{
		// GetKeyUp is true only in the frame the key is released, so each press is forwarded once.
		if( Input.GetKeyUp( KeyCode.Escape ) )
		{
			if( CBBinding.onBackPressed() )
				return;
		}
	}


	#region did Lifecycle events

	void didFailToLoadInterstitial( string msg )
	{
		Debug.Log( "didFailToLoadInterstitialEvent: " + msg );
	}


	void didCloseInterstitial( string msg )
	{
		Debug.Log( "didCloseInterstitialEvent: " + msg );
	}


	void didCacheInterstitial( string msg )
	{
		Debug.Log( "didCacheInterstitialEvent: " + msg );
	}


	void didShowInterstitial( string msg )
	{
		Debug.Log( "didShowInterstitialEvent: " + msg );
	}

	#endregion

	// Our first call to Chartboost must be init
	void Init()
	{
		CBBinding.init();

		// add some event handlers
		Chartboost.CBManager.didFailToLoadInterstitialEvent += didFailToLoadInterstitial;
		Chartboost.CBManager.didCloseInterstitialEvent += didCloseInterstitial;
		Chartboost.CBManager.didCacheInterstitialEvent += didCacheInterstitial;
		Chartboost.CBManager.didShowInterstitialEvent += didShowInterstitial;

		// cache an interstitial as soon as possible
		CBBinding.cacheInterstitial( null );
	}
}
