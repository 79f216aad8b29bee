/*
 * Drives the share panel. Each button shows the loading screen, logs an analytics event and starts
 * a coroutine that waits half a second and then to the end of the frame. The coroutine captures
 * the main camera as a PNG and hands it, with localized text, to NativeSharing. NativeSharing's
 * completed, cancelled and failed callbacks hide the loading screen again. Its installed-apps
 * callback shows or hides the social buttons, and the remaining active ones are restacked.
 * Handlers are attached in OnEnable and detached in OnDisable.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Chartboost;

public class ShareMenu : MonoBehaviour 
{
	public UIManager UIManager;
	public float ButtonsSpacing = 8.0f;

	public GameObject ButtonsContainer;
	
	public tk2dUIItem ShowMenuButton;
	public tk2dUIItem InstagramButton;
	public tk2dUIItem TwitterButton;	
	public tk2dUIItem FacebookButton;	
	public tk2dUIItem EmailButton;	
	public tk2dUIItem PrintButton;	
	public tk2dUIItem CopyButton;	

	/// <summary>
	/// Stacking order for PositionButtons: this list order, not the scene layout, decides each
	/// button's vertical slot.
	/// </summary>
	List<tk2dUIItem> _buttons = new List<tk2dUIItem>();
	RenderTexture _renderTexture;
	Texture2D _texture;

	void Start()
	{
		// Invoke calls by method name, so renaming HandShake requires changing this string too.
		Invoke("HandShake", 2);

		_buttons.Add(InstagramButton);
		_buttons.Add(FacebookButton);
		_buttons.Add(TwitterButton);
		_buttons.Add(EmailButton);
		_buttons.Add(CopyButton);
		_buttons.Add(PrintButton);
		// Deactivated before the first layout, so the print button takes no slot and stays hidden.
		PrintButton.gameObject.SetActive(false);

		PositionButtons();
	}

	void OnEnable()
	{
		ShowMenuButton.OnClick += OnShowMenuButtonClick;
		InstagramButton.OnClick += OnInstagramButtonClick;
		TwitterButton.OnClick += OnTwitterButtonClick;
		FacebookButton.OnClick += OnFacebookButtonClick;
		EmailButton.OnClick += OnEmailButtonClick;
		PrintButton.OnClick += OnPrintButtonClick;
		CopyButton.OnClick += OnSavePhotoButtonClick;
		
		NativeSharing.OnShareCompleted += OnShareCompleted;
		NativeSharing.OnShareCancelled += OnShareCancelled;
		NativeSharing.OnShareFailed += OnShareFailed;
		NativeSharing.OnSocialInstalled += OnSocialInstalled;
	}

	void OnDisable()
	{
		ShowMenuButton.OnClick -= OnShowMenuButtonClick;
		InstagramButton.OnClick -= OnInstagramButtonClick;
		TwitterButton.OnClick -= OnTwitterButtonClick;
		FacebookButton.OnClick -= OnFacebookButtonClick;
		EmailButton.OnClick -= OnEmailButtonClick;
		PrintButton.OnClick -= OnPrintButtonClick;
		CopyButton.OnClick -= OnSavePhotoButtonClick;
		
		NativeSharing.OnShareCompleted -= OnShareCompleted;
		NativeSharing.OnShareCancelled -= OnShareCancelled;
		NativeSharing.OnShareFailed -= OnShareFailed;
		NativeSharing.OnSocialInstalled -= OnSocialInstalled;

        // Leaving the share menu also closes the ENTERED_DOLL timed event.
        AnalyticsTracker.EndTimedEvent(AnalyticsTrackerEvents.ENTERED_DOLL);
	}

	void HandShake()
	{
		NativeSharing.HandShake();
	}

	/// <summary>
	/// Active buttons are stacked downward at ButtonsSpacing intervals, keeping their x and z, and
	/// inactive ones use no slot. With spacing 8 and Instagram hidden, Facebook goes to y 0,
	/// Twitter to -8, Email to -16 and Copy to -24.
	/// </summary>
	void PositionButtons()
	{
		int slot = 0;
		foreach (tk2dUIItem button in _buttons)
		{
			if (button.gameObject.activeSelf)
			{
				button.transform.localPosition = new Vector3(button.transform.localPosition.x, -slot * ButtonsSpacing, button.transform.localPosition.z);
				slot++;
			}
		}
	}
	
	/// <summary>
	/// Renders the main camera once into a screen-sized render texture with a 24-bit depth buffer,
	/// copies it into an RGB texture and returns PNG bytes. The loading screen is off only during
	/// this capture and is switched back on before encoding.
	/// </summary>
	byte[] GrabScreenshot()
	{
		UIManager.ToggleLoadingScreen(false);

		if(_texture != null)
		{
			// Only the latest capture texture is kept; the previous one is destroyed here.
			Destroy(_texture);
		}

		_renderTexture = new RenderTexture(Screen.width, Screen.height, 24);
		Camera.main.targetTexture = _renderTexture;
		Camera.main.Render();
		
		// ReadPixels copies from RenderTexture.active, so the render texture must be active before
		// the read. It is cleared afterwards so later rendering goes back to the screen.
		RenderTexture.active = _renderTexture;
		_texture = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
		_texture.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);

		Camera.main.targetTexture = null;
		RenderTexture.active = null;
		
		DestroyImmediate(_renderTexture);			
		
		UIManager.ToggleLoadingScreen(true);

		return _texture.EncodeToPNG();
	}

	IEnumerator PostToInstagram()
	{
		yield return new WaitForSeconds(0.5f);

		tk2dCamera cam = Camera.main.GetComponentInChildren<tk2dCamera>();
		// The Instagram capture is taken at zoom 0.7, and afterwards the zoom is set to 1 rather
		// than restored to its earlier value.
		cam.ZoomFactor = 0.7f;

		yield return new WaitForEndOfFrame();
		
		NativeSharing.PostToInstagram(tk2dLocalization.instance.Get("ShareMessage2").Replace("GAMENAME", Config.GAME_NAME), GrabScreenshot());

		cam.ZoomFactor = 1;
	}
	
	IEnumerator PostToFacebook()
	{
		yield return new WaitForSeconds(0.5f);

		yield return new WaitForEndOfFrame();

		NativeSharing.PostToFacebook(tk2dLocalization.instance.Get("ShareMessage2").Replace("GAMENAME", Config.GAME_NAME), GrabScreenshot());
	}

	IEnumerator PostToTwitter()
	{
		yield return new WaitForSeconds(0.5f);
		
		yield return new WaitForEndOfFrame();
		
		NativeSharing.PostToTwitter(tk2dLocalization.instance.Get("ShareMessage2").Replace("GAMENAME", Config.GAME_NAME), GrabScreenshot());
	}

	IEnumerator SendEmail()
	{
		yield return new WaitForSeconds(0.5f);

		yield return new WaitForEndOfFrame();

		NativeSharing.SendEmail(tk2dLocalization.instance.Get("ShareMessage2").Replace("GAMENAME", Config.GAME_NAME), tk2dLocalization.instance.Get("EmailBody"), GrabScreenshot());
	}

	IEnumerator Print() 
	{ 
		yield return new WaitForSeconds(0.5f);

		yield return new WaitForEndOfFrame();

		NativeSharing.Print(GrabScreenshot());
	}

	IEnumerator SaveToPhotosAlbum()
	{
		yield return new WaitForSeconds(0.5f);

		yield return new WaitForEndOfFrame();

		NativeSharing.SaveToPhotosAlbum(GrabScreenshot());
	}

	IEnumerator SharePhotoIntent()
	{
		yield return new WaitForSeconds(0.5f);
		yield return new WaitForEndOfFrame();
		// Unlike the other targets, this passes the image first and uses the EmailBodyAndroid
		// text.
		NativeSharing.SharePhotoIntent(GrabScreenshot(), "Belrivex", tk2dLocalization.instance.Get("ShareMessage2").Replace("GAMENAME", Config.GAME_NAME), tk2dLocalization.instance.Get("EmailBodyAndroid"));
	}
		
	void TrackShareInit(string platform)
	{
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		parameters.Add("SharePlatform", platform);
		// Logged as a timed event, with the target name under SharePlatform.
		AnalyticsTracker.LogEvent(AnalyticsTrackerEvents.INITIATED_SHARE, parameters, true);
	}
	
	void OnInstagramButtonClick()
	{
		UIManager.ToggleLoadingScreen(true);
		StartCoroutine(PostToInstagram());
		TrackShareInit("Instagram");
	}

	void OnTwitterButtonClick()
	{
		UIManager.ToggleLoadingScreen(true);
		StartCoroutine(PostToTwitter());
		TrackShareInit("Twitter");
	}
	
	void OnFacebookButtonClick()
	{
		UIManager.ToggleLoadingScreen(true);
		StartCoroutine(PostToFacebook());
		TrackShareInit("Facebook");
	}

	void OnEmailButtonClick()
	{
		UIManager.ToggleLoadingScreen(true);
		StartCoroutine(SendEmail());
		TrackShareInit("Email");
	}

	void OnPrintButtonClick()
	{
		UIManager.ToggleLoadingScreen(true);
		StartCoroutine(Print());
		TrackShareInit("Print");
	}

	void OnSavePhotoButtonClick()
	{
		UIManager.ToggleLoadingScreen(true);
		StartCoroutine(SaveToPhotosAlbum());
		TrackShareInit("SavePhoto");
	}

	/// <summary>
	/// This button opens the general share intent and logs a plain, untimed CLICKED_SHARE_OPTIONS
	/// event.
	/// </summary>
	void OnShowMenuButtonClick()
	{
		UIManager.ToggleLoadingScreen(true);
		StartCoroutine(SharePhotoIntent());
		AnalyticsTracker.LogEvent(AnalyticsTrackerEvents.CLICKED_SHARE_OPTIONS);
	}

	void OnShareCompleted(string platform)
	{
		switch(platform)
		{
		// A successful photo save gets a confirmation alert; other platforms are only logged.
		case "SavePhoto":
			NativeSharing.ShowAlert(tk2dLocalization.instance.Get("PhotoAlbum"), tk2dLocalization.instance.Get("PhotoSave"), tk2dLocalization.instance.Get("OK"));
			break;
		}

		Dictionary<string, string> parameters = new Dictionary<string, string>();
		parameters.Add("SharePlatform", platform);
		// Also timed, with the platform string reported by NativeSharing.
		AnalyticsTracker.LogEvent(AnalyticsTrackerEvents.COMPLETED_SHARE, parameters, true);

		UIManager.ToggleLoadingScreen(false);
	}
	
	void OnShareCancelled(string platform)
	{		
		UIManager.ToggleLoadingScreen(false);
	}

	void OnShareFailed(string platform)
	{
		// Only an Email failure shows an alert, but every failure or cancel hides the loading
		// screen.
		if(platform.Equals("Email"))
		{
			NativeSharing.ShowAlert(tk2dLocalization.instance.Get("Email"), tk2dLocalization.instance.Get("NoEmail"), tk2dLocalization.instance.Get("OK"));
		}
		
		UIManager.ToggleLoadingScreen(false);
	}

	void OnSocialInstalled(bool instagram, bool facebook, bool twitter)
	{
		// Toggling these changes which buttons are active, so PositionButtons runs again to close
		// the gaps.
		InstagramButton.gameObject.SetActive(instagram);
		FacebookButton.gameObject.SetActive(facebook);
		TwitterButton.gameObject.SetActive(twitter);

		PositionButtons();
	}
}
