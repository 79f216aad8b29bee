/*
 * Checks the main menu. It covers start-up analytics, the billing inventory and English text, and
 * a doll carousel whose front doll decides between Play and Buy. It also covers the buy screen and
 * its billing failures, the settings screen's unlock, restore, sound and link, the Escape quit
 * dialog, and the ad shown on every second menu load, with Chartboost as fallback to Fuse.
 */
using UnityEngine;
using Xunit;

public class MainMenuTests
{
	[Fact]
	public void GameStartsWithAnalyticsInventoryAndLanguage()
	{
		string output = Session.Play();

		Assert.Contains("Flurry: StartSession", output);
		Assert.Contains("Fuse: StartSession", output);
		Assert.Contains("Billing: queryInventory", output);
		Assert.Contains("Flurry: LogEvent ENTERED_MAIN_MENU {Language=English}", output);
		Assert.Equal("Do you really want to quit?", tk2dLocalization.instance.Get("Quit"));
		Assert.True(Session.Shown("PlayButton"));
		// Nothing is paid after Play, yet only Play shows, so the first doll needs no purchase.
		Assert.False(Session.Shown("BuyDollButton"));
	}

	[Fact]
	public void SwipeTurnsCarouselToNextDollAndBack()
	{
		// A swipe of 200 turns the carousel one doll. After 60 frames the next doll stands in
		// front at z -200, opaque but grey-tinted, and the previous one fades below half alpha.
		// Buy replaces Play because that doll is unbought.
		Session.Play("swipe 200", "wait 60");

		Transform bella = Session.Find<Transform>("cItem_0002");
		Assert.Equal(-200f, bella.position.z, 0);
		Assert.Equal(Color.gray.r, bella.GetComponent<tk2dSprite>().color.r);
		Assert.Equal(1f, bella.GetComponent<tk2dSprite>().color.a, 2);
		Assert.True(Session.Find<tk2dSprite>("cItem_0001").color.a < 0.5f);
		Assert.True(Session.Shown("BuyDollButton"));
		Assert.False(Session.Shown("PlayButton"));

		Session.Then("swipe -200", "wait 60");

		Assert.Equal(-200f, Session.Find<Transform>("cItem_0001").position.z, 0);
		Assert.True(Session.Shown("PlayButton"));
	}

	[Fact]
	public void PlayStoresDollAndLoadsGame()
	{
		string output = Session.Play("click PlayButton");

		Assert.Equal("Game", Application.loadedLevelName);
		Assert.Equal("ava", PlayerPrefs.GetString("DollName"));
		Assert.Contains("Flurry: LogEvent ENTERED_DOLL {Doll=ava} timed=True", output);
	}

	[Fact]
	public void BuyScreenOpensClosesAndAsksBillingUnpaid()
	{
		Session.Play("swipe 200", "wait 60", "click BuyDollButton");
		Assert.True(Session.Shown("BuyProductScreen"));
		Session.Then("click BuyProductScreenCloseButton");
		Assert.False(Session.Shown("BuyProductScreen"));

		// With nothing paid, the purchase is started but the doll stays locked, so Buy remains, no
		// dialog shows and no loading screen is left.
		string output = Session.Then("click BuyDollButton", "click BuyProductFullButton");

		Assert.Contains("Billing: purchaseNonconsumableProduct moviestars_bella", output);
		Assert.Contains("INITIATED_PURCHASE_ITEM {ItemID=moviestars_bella}", output);
		Assert.DoesNotContain("Dialog:", output);
		Assert.False(Session.Shown("LoadingScreen"));
		Assert.True(Session.Shown("BuyDollButton"));
	}

	[Fact]
	public void FailedOrUnsupportedBillingShowsAlert()
	{
		Session.Play("swipe 200", "wait 60", "click BuyDollButton");
		// First the store is made unreachable, then billing is marked unsupported. Both give the
		// same alert and send no purchase.
		IAP.Offline = true;
		string failed = Session.Then("click BuyProductFullButton");
		IAPManager.BillingSupported = false;
		string unsupported = Session.Then("click BuyDollButton", "click BuyProductFullButton");

		string alert = "Dialog: Fashion Studio | Could not reach the store.";
		Assert.Contains(alert, failed);
		Assert.Contains(alert, unsupported);
		Assert.DoesNotContain("purchaseNonconsumableProduct", failed + unsupported);
		Assert.False(Session.Shown("LoadingScreen"));
	}

	[Fact]
	public void FullUnlockAndRestorePurchasesFromSettings()
	{
		Session.Play("click SettingsOpenButton");
		// With all_sets and cleo paid, the full unlock also unlocks Bella, then disables the
		// button and dims its text to alpha 0.3.
		IAP.SetPaid("moviestars_all_sets", "moviestars_cleo");
		string output = Session.Then("click FullUnlockButton");

		Assert.Contains("CLICKED_FULL_UNLOCK", output);
		Assert.True(IAPManager.IsProductUnlocked("moviestars_bella"));
		MainMenu menu = Object.FindObjectOfType<MainMenu>();
		Assert.False(menu.FullUnlockButton.collider.enabled);
		Assert.Equal(0.3f, menu.FullUnlockButtonText.color.a);

		// A fresh Play wipes those purchases. Restoring with only Cleo paid finds one purchase and
		// leaves Bella locked. Swiping back from the first doll wraps to cItem_0003, which is
		// playable.
		Session.Play("click SettingsOpenButton");
		IAP.SetPaid("moviestars_cleo");
		output = Session.Then("click RestorePurchasesButton", "swipe -200", "wait 60");

		Assert.Contains("queryInventorySucceededEvent. total purchases: 1", output);
		Assert.False(IAPManager.IsProductUnlocked("moviestars_bella"));
		Assert.True(Session.Shown("PlayButton"));
		Assert.Equal(-200f, Session.Find<Transform>("cItem_0003").position.z, 0);
	}

	[Fact]
	public void SoundToggleIsStoredAndSetsVolume()
	{
		// The first click turns sound off, storing false under sound and muting the listener. The
		// second click turns it back on.
		string output = Session.Play("click SettingsOpenButton", "click SoundButton");

		Assert.Contains("CLICKED_SOUND {State=False}", output);
		Assert.Equal(0f, AudioListener.volume);
		Assert.False(PlayerPrefsX.GetBool("sound", true));

		Session.Then("click SoundButton");
		Assert.Equal(1f, AudioListener.volume);
	}

	[Fact]
	public void SettingsOpenPopsInAndLockCarousel()
	{
		// While settings are open the swipe is ignored, so the first doll stays in front. After
		// closing, the same swipe moves on.
		Session.Play("click SettingsOpenButton", "swipe 200", "wait 60");

		Assert.True(Session.Shown("SettingsScreen"));
		Assert.Equal(Vector3.one, Session.Find<Transform>("SettingsScreen").localScale);
		Assert.Equal(-200f, Session.Find<Transform>("cItem_0001").position.z, 0);

		Session.Then("click SettingsCloseButton", "swipe 200", "wait 60");

		Assert.False(Session.Shown("SettingsScreen"));
		Assert.Equal(-200f, Session.Find<Transform>("cItem_0002").position.z, 0);
	}

	[Fact]
	public void MoreGamesOpensAddress()
	{
		string output = Session.Play("click SettingsOpenButton", "click MoreGamesButton");

		Assert.Contains("Application: OpenURL http://play.google.com/store/apps/developer?id=Fashion%20Studio%20Games", output);
		Assert.Contains("CLICKED_MORE_GAMES", output);
	}

	[Fact]
	public void BackKeyAsksToQuit()
	{
		string output = Session.Play("key Escape");

		Assert.Contains("Dialog: Fashion Studio | Do you really want to quit? | [Yes] [No]", output);
	}

	[Fact]
	public void EverySecondMenuLoadChecksForAnAd()
	{
		// Play resets the menu's load counter. The first load skips the check, the second, after a
		// game, shows a Fuse ad without Chartboost, and the third skips again.
		string first = Session.Play();
		FuseAPI.AdAvailable = true;
		string second = Session.Then("click PlayButton", "click HomeButton");
		string third = Session.Then("click PlayButton", "click HomeButton");

		Assert.DoesNotContain("CheckAdAvailable", first);
		Assert.Contains("Fuse: ShowAd", second);
		Assert.DoesNotContain("showInterstitial", second);
		Assert.DoesNotContain("CheckAdAvailable", third);
	}

	[Fact]
	public void ChartboostShowsWhenFuseHasNoAdAndTakesBackKey()
	{
		// With no Fuse ad, the second menu load falls back to Chartboost. Only the first Escape
		// afterwards closes it.
		string output = Session.Play("click PlayButton", "click HomeButton");
		Assert.Contains("Chartboost: showInterstitial", output);

		Assert.Contains("Chartboost: back pressed, closing interstitial", Session.Then("key Escape"));
		Assert.DoesNotContain("closing interstitial", Session.Then("key Escape"));
	}
}
