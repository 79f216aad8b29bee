/*
 * Drives the Game scene, entered through Play on the menu, and checks its dressing rules. The
 * stored doll and its items load, and tapping or dragging an item puts it on in its slot. Locked
 * items go to billing, a background can be picked, each share button writes a screenshot per
 * platform, and Home returns to the menu. Worn reads an item's local position under Items.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class GameTests
{
	static Vector3 Worn(string name)
	{
		return Session.Find<Transform>("Items/" + name).localPosition;
	}

	[Fact]
	public void StoredDollLoadsWithItsItems()
	{
		Session.Play("click PlayButton");

		DollsManager dolls = Object.FindObjectOfType<DollsManager>();
		// Clicking Play stores ava, so the scene builds Ava's sprites, with the head 290 units
		// above the body at z 0.05.
		Assert.Equal("Ava", dolls.BodySprite.Collection.name);
		Assert.Equal("body", dolls.BodySprite.spriteName);
		Assert.Equal("head", dolls.HeadSprite.spriteName);
		Assert.Equal(new Vector3(0, 290, 0.05f), dolls.HeadSprite.transform.localPosition);
		Assert.Equal(new Vector3(0, -110, 0), Session.Find<Transform>("ItemButtons/hat_gold").localPosition);
		Assert.Equal("4", Session.Find<ItemButton>("hat_gold").Sprite.spriteName);
		// hat_gold stays locked while moviestars_ava_hat is unpaid, and dress_red is free.
		// top_white starts worn and dress_red does not.
		Assert.True(Session.Shown("hat_gold/Lock"));
		Assert.False(Session.Shown("dress_red/Lock"));
		Assert.Equal(new Vector3(0, 120, -0.07f), Worn("top_white"));
		Assert.Equal("1", Session.Find<tk2dSprite>("Items/top_white").spriteName);
		Assert.False(Session.Shown("Items/dress_red"));
	}

	[Fact]
	public void TappedItemFliesOnAndReplacesItsSlot()
	{
		Session.Play("click PlayButton");
		string output = Session.Then("click dress_red", "wait 30");

		// The dress lands at (0, 60) and top_white is taken off, so the two share a slot. Sparkles
		// play at the dress's x and y with z -5.
		Assert.Equal(new Vector3(0, 60, -0.07f), Worn("dress_red"));
		Assert.False(Session.Shown("Items/top_white"));
		Assert.Contains("Particles: Play Sparkles at (0.0, 60.0, -5.0)", output);
		Assert.Contains("Audio: Play ParticleFX", output);
	}

	[Fact]
	public void DraggedItemIsPutOnNearItsPlaceElseThrownAway()
	{
		Session.Play("click PlayButton");
		string output = Session.Then("drag dress_red 320 540");

		Assert.Equal(new Vector3(0, 60, -0.07f), Worn("dress_red"));
		Assert.Contains("Particles: Play", output);

		// A touch fed straight to the item's uiItem, with no Session command and no release, moves
		// the worn dress to (100, -100) within 30 frames.
		ItemDraggable draggable = Session.Find<ItemDraggable>("Items/dress_red");
		draggable.Activate(true);
		draggable.uiItem.UpdateTouch(new tk2dUITouch(TouchPhase.Moved, 0, new Vector2(420, 380), Vector2.zero, 0));
		Session.Then("wait 30");
		Assert.Equal(new Vector3(100, -100, -0.07f), Worn("dress_red"));

		// Dropped far from their places, shoes_pink and the worn dress are thrown away rather than
		// put on, so no sparkles play.
		output = Session.Then("drag shoes_pink 100 500", "drag Items/dress_red 600 100");

		Assert.False(Session.Shown("Items/shoes_pink"));
		Assert.False(Session.Shown("Items/dress_red"));
		Assert.DoesNotContain("Particles: Play", output);
	}

	[Fact]
	public void LockedItemAsksBilling()
	{
		Session.Play("click PlayButton");
		string output = Session.Then("click hat_gold");

		// A click on a locked item logs it and starts buying its product without putting the item
		// on. Once paid, the next click clears the lock.
		Assert.Contains("CLICKED_LOCKED_ITEM {ItemID=moviestars_ava_hat}", output);
		Assert.Contains("Billing: purchaseNonconsumableProduct moviestars_ava_hat", output);
		Assert.False(Session.Shown("Items/hat_gold"));

		IAP.SetPaid("moviestars_ava_hat");
		Session.Then("click hat_gold");
		Assert.False(Session.Shown("hat_gold/Lock"));
	}

	[Fact]
	public void BackgroundChoiceChangesBackground()
	{
		Session.Play("click PlayButton");
		Assert.False(Session.Shown("bg_beach"));

		Session.Then("click BackgroundsButton", "click bg_beach");

		Assert.True(Session.Shown("Sidebar/BackgroundButtons"));
		Assert.Equal("bg_beach", Session.Find<tk2dSprite>("Background").spriteName);
	}

	[Fact]
	public void ShareButtonsHandOnScreenshot()
	{
		Session.Play("click PlayButton");
		string output = Session.Then("click InstagramButton", "click FacebookButton", "click TwitterButton", "click EmailButton", "click ShareButton", "click SavePhotoButton");

		foreach (string platform in new string[] { "Instagram", "Facebook", "Twitter", "Email", "Share", "SavePhoto" })
		{
			byte[] png = File.ReadAllBytes(Path.Combine(NativeSharing.Folder, platform + ".png"));
			// Compares the first four bytes of each platform's file, so an empty or short file
			// fails.
			Assert.Equal(new byte[] { 137, 80, 78, 71 }, png[0..4]);
			Assert.Contains("COMPLETED_SHARE {SharePlatform=" + platform + "}", output);
		}
		Assert.Contains("Look at the star I dressed in Fashion Studio!", output);
		Assert.Contains("Dialog: Photo Album | Your picture was saved to the photo album. | [OK]", output);
		Assert.False(Session.Shown("LoadingScreen"));

		// The folder now names the Email.png file written above, which cannot serve as a folder.
		// The email share must then show the no-account dialog and leave no loading screen.
		NativeSharing.Folder = Path.Combine(NativeSharing.Folder, "Email.png");
		output = Session.Then("click EmailButton");

		Assert.Contains("Dialog: Email | No email account is set up on this device. | [OK]", output);
		Assert.False(Session.Shown("LoadingScreen"));
	}

	[Fact]
	public void HomeButtonGoesBackToMenu()
	{
		Session.Play("click PlayButton");
		string output = Session.Then("click HomeButton");

		Assert.Equal("MainMenu", Application.loadedLevelName);
		Assert.Contains("Flurry: EndTimedEvent ENTERED_DOLL", output);
		Assert.Contains("ENTERED_MAIN_MENU", output);
		Assert.True(Session.Shown("PlayButton"));
	}
}
