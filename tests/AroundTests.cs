/*
 * Checks start-up effects around the game proper: frame rate, vsync and HOTween; the drifting,
 * fading spotlight; the debug text that DebugLog appends to and clears; and an analytics object
 * that outlives a scene change and ends the Flurry session on quit.
 */
using UnityEngine;
using Xunit;

public class AroundTests
{
	[Fact]
	public void GameSettingsSetFrameRateVsyncAndTweens()
	{
		// Seeded with other values, so the asserts show that starting the game wrote 60 and 0.
		Application.targetFrameRate = -1;
		QualitySettings.vSyncCount = 1;
		Session.Play();

		Assert.Equal(60, Application.targetFrameRate);
		Assert.Equal(0, QualitySettings.vSyncCount);
		Assert.True(Session.Shown("HOTween"));
	}

	[Fact]
	public void SpotlightDrifts()
	{
		Session.Play();
		Transform spotlight = Session.Find<Transform>("Spotlight");
		Vector3 before = spotlight.position;
		Color color = Session.Find<tk2dSprite>("Spotlight/Light").color;

		Session.Then("wait 30");

		Assert.NotEqual(before, spotlight.position);
		Assert.NotEqual(color.a, Session.Find<tk2dSprite>("Spotlight/Light").color.a);
		Assert.True(Vector3.Distance(spotlight.position, new Vector3(-150, 350, 5)) < 18);
	}

	[Fact]
	public void DebugLogAppendsAndClears()
	{
		Session.Play();
		DebugLog.Add("one\n");
		DebugLog.Add("two");

		Assert.Equal("one\ntwo", Session.Find<tk2dTextMesh>("DebugLog").text);
		DebugLog.Clear();
		Assert.Equal("", Session.Find<tk2dTextMesh>("DebugLog").text);
	}

	[Fact]
	public void AnalyticsObjectIsKeptAcrossScenesAndEndsSessionOnQuit()
	{
		Session.Play("click PlayButton", "click HomeButton");

		Assert.True(Session.Shown("AnalyticsTracker"));
		Assert.Contains("Flurry: EndSession", Session.Then("quit"));
	}
}
