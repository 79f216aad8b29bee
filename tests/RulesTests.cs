/*
 * Checks rules below the screens. ByteReader turns text into a dictionary, and the carousel wraps
 * angles and indexes. IAPManager records purchases, drops or reports failures and refuses when
 * billing is unsupported. Sharing hides missing apps and restacks buttons, and each item group is
 * worn at its own depth.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using Xunit;

public class RulesTests
{
	[Fact]
	public void ByteReaderReadsDictionary()
	{
		// Traced: a line starting // is skipped, but one with a leading space is kept with its key
		// trimmed to // b. k= with no value and =x with no key are dropped. Only the first =
		// splits c=d=e, a written \n becomes a newline, the last line needs no line end, and CRLF
		// and LF both end a line.
		string text = "// note\r\na = 1\r\n // b = 2\nk=\n=x\nc=d=e\nlines = one\\ntwo\nlast=3";
		Dictionary<string, string> dict = new ByteReader(Encoding.UTF8.GetBytes(text)).ReadDictionary();

		Assert.Equal("1", dict["a"]);
		Assert.Equal("2", dict["// b"]);
		Assert.Equal("d=e", dict["c"]);
		Assert.Equal("one\ntwo", dict["lines"]);
		Assert.Equal("3", dict["last"]);
		Assert.Equal(5, dict.Count);
	}

	[Fact]
	public void CarouselAnglesAndIndexesWrap()
	{
		// Angles land from 0 up to but not including 360, so 360 gives 0.
		Assert.Equal(270f, CarouselContainer.NormalizeAngleDegrees(-90));
		Assert.Equal(10f, CarouselContainer.NormalizeAngleDegrees(370));
		Assert.Equal(0f, CarouselContainer.NormalizeAngleDegrees(360));

		List<int> list = new List<int> { 0, 1, 2, 3, 4 };
		// In a list of five, 0 moved by -2 wraps to 3, 4 moved by 2 wraps to 1, and a move of 5 is
		// a full turn.
		Assert.Equal(3, CarouselContainer.CicleIndexList(list, 0, -2));
		Assert.Equal(1, CarouselContainer.CicleIndexList(list, 4, 2));
		Assert.Equal(2, CarouselContainer.CicleIndexList(list, 2, 0));
		Assert.Equal(2, CarouselContainer.CicleIndexList(list, 2, 5));
	}

	[Fact]
	public void BoughtProductsAreStoredEncodedAndCountTowardsMajority()
	{
		Session.Play();
		IAP.SetPaid("moviestars_bella", "moviestars_cleo", "moviestars_ava_hat");
		List<string> completed = new List<string>();
		Action<string> onCompleted = id => completed.Add(id);
		IAPManager.OnBuyProductCompleted += onCompleted;
		Session.Capture(() =>
		{
			IAPManager.BuyProduct("moviestars_bella");
			IAPManager.BuyProduct("moviestars_cleo");
		});
		bool afterTwo = IAPManager.MajorityBought;
		Session.Capture(() => IAPManager.BuyProduct("moviestars_ava_hat"));
		IAPManager.OnBuyProductCompleted -= onCompleted;

		Assert.Equal(new[] { "moviestars_bella", "moviestars_cleo", "moviestars_ava_hat" }, completed);
		// Products are saved under products as Base64 of each id's UTF-8 bytes. Two bought is not
		// yet a majority, three is.
		Assert.Contains(Convert.ToBase64String(Encoding.UTF8.GetBytes("moviestars_cleo")), PlayerPrefsX.GetStringArray("products"));
		Assert.False(afterTwo);
		Assert.True(IAPManager.MajorityBought);
	}

	[Fact]
	public void PurchaseFailuresAreDroppedWhenCancelledAndAlertUnlessOwned()
	{
		Session.Play();
		List<string> failures = new List<string>();
		Action<string> onFailed = message => failures.Add(message);
		IAPManager.OnBuyProductFailed += onFailed;
		// The unpaid buy is cancelled and raises no failure. Of the two buys of the paid product,
		// only the second, already owned, fails, with 7 in its message and no dialog.
		string cancelled = Session.Capture(() => IAPManager.BuyProduct("moviestars_bella"));
		IAP.SetPaid("moviestars_bella");
		string owned = Session.Capture(() =>
		{
			IAPManager.BuyProduct("moviestars_bella");
			IAPManager.BuyProduct("moviestars_bella");
		});
		IAPManager.OnBuyProductFailed -= onFailed;

		Assert.Single(failures);
		Assert.Contains("7", failures[0]);
		Assert.DoesNotContain("Dialog:", cancelled + owned);
		Assert.False(Session.Shown("LoadingScreen"));
	}

	[Fact]
	public void BillingNotSupportedStartsNoPurchase()
	{
		Session.Play();
		IAPManager.BillingSupported = false;
		bool initialized = false;
		Action onInitialized = () => initialized = true;
		IAPManager.OnBuyProductInitialized += onInitialized;
		string output = Session.Capture(() =>
		{
			IAPManager.BuyProduct("moviestars_bella");
			IAPManager.RestorePurchases();
		});
		IAPManager.OnBuyProductInitialized -= onInitialized;

		Assert.False(initialized);
		Assert.DoesNotContain("Billing:", output);
	}

	[Fact]
	public void HandshakeHidesMissingAppsAndRestacksShareButtons()
	{
		Session.Play("click PlayButton");
		NativeSharing.Instagram = false;
		// After 90 frames without Instagram, its button and PrintButton are hidden, and the rest
		// restack from 0 downward in steps of 80.
		Session.Then("wait 90");

		Assert.False(Session.Shown("InstagramButton"));
		Assert.False(Session.Shown("PrintButton"));
		Assert.Equal(0f, Session.Find<Transform>("FacebookButton").localPosition.y);
		Assert.Equal(-80f, Session.Find<Transform>("TwitterButton").localPosition.y);
		Assert.Equal(-160f, Session.Find<Transform>("EmailButton").localPosition.y);
		Assert.Equal(-240f, Session.Find<Transform>("SavePhotoButton").localPosition.y);
	}

	[Fact]
	public void ItemDepthFollowsItsGroup()
	{
		Session.Play("click PlayButton");
		IAP.SetPaid("moviestars_ava_hat");
		Session.Then("click shoes_pink", "click hat_gold", "click hat_gold");

		Assert.Equal(-0.07f, Session.Find<Transform>("Items/top_white").position.z);
		Assert.Equal(-0.05f, Session.Find<Transform>("Items/shoes_pink").position.z);
		Assert.Equal(-0.1f, Session.Find<Transform>("Items/hat_gold").position.z);
	}
}
