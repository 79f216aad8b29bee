/*
 * Wires the main menu's buttons, purchase callbacks and ad callback to screen changes, analytics
 * events and stored settings. Every handler is attached in OnEnable and detached in OnDisable. The
 * carousel's selected item reports through SetButtonActive, which stores the doll name and product
 * name that Play and Buy use later. Purchase and restore flows show LoadingScreen when they start,
 * hide it on any outcome and refresh the unlock-dependent buttons on success. A static count of
 * menu loads gates one-time setup and ad checks.
 */
using System.Collections.Generic;
using Holoville.HOTween;
using UnityEngine;

public class MainMenu : MonoSingleton<MainMenu>
{
    /// <summary>
    /// Ads are checked when the load count is a multiple of this value; 2 means every second time
    /// the menu awakes.
    /// </summary>
    public int AdFrequency = 2;
    public string MoreGamesLinkAndroid = "http://play.google.com/store/apps/developer?id=Fashion%20Studio%20Games";
    public string MoreGamesLinkIOS = "http://www.fashionstudio.example/mcom/applications.php";
    public tk2dUIItem PlayButton;
    public tk2dUIItem RestorePurchasesButton;
    public tk2dUIItem FullUnlockButton;
    public tk2dUIToggleButton SoundButton;
    public tk2dUIItem SettingsOpenButton;
    public tk2dUIItem SettingsCloseButton;
    public tk2dUIItem MoreGamesButton;
    public tk2dUIItem BuyDollButton;
    public tk2dUIItem BuyProductScreenCloseButton;
    public tk2dUIItem BuyProductFullButton;
    public GameObject LoadingScreen;
    public GameObject SettingsScreen;
    public GameObject BuyProductScreen;
    public CarouselContainer CarouselContainer;
    public tk2dSlicedSprite FullUnlockButtonBg;
    public tk2dSprite FullUnlockButtonIcon;
    public tk2dTextMesh FullUnlockButtonText;
    public GameObject AnalyticsObject;

    /// <summary>
    /// Static, so it keeps counting across scene loads each time a MainMenu awakes in the same run.
    /// </summary>
    private static int _counter = 0;
    private string _currentDollName;
    private string _currentDollIAPName;
    private tk2dUIToggleButton _soundToggleButton;

    private void Awake()
    {
        _counter++;
        // Analytics and the purchase inventory query start only on the first load.
        if (_counter == 1)
        {
            Instantiate(AnalyticsObject); // Analytics Manager - tracks all analytics events on the first run
            IAPManager.QueryInventory();
        }
    }

    private void Start()
    {
        UpdateFullUnlockButtonState();
        UpdateSoundState();

        LoadingScreen.SetActive(false);
        SettingsScreen.SetActive(false);
        BuyDollButton.gameObject.SetActive(false);
        BuyProductScreen.SetActive(false);

        // The system language name becomes the localization language and is logged with the
        // menu-entry event.
        tk2dLocalization.instance.currentLanguage = Application.systemLanguage.ToString();

        Dictionary<string, string> dict = new Dictionary<string, string>();
        dict.Add("Language", tk2dLocalization.instance.currentLanguage);
        AnalyticsTracker.LogEvent(AnalyticsTrackerEvents.ENTERED_MAIN_MENU, dict);

        // With AdFrequency 2, loads 2, 4, 6 and so on ask the ad manager, whose answer arrives in
        // OnIsAdAvailable.
        if (_counter % AdFrequency == 0)
        {
            FuseboxxManager.CheckAdAvailability();
        }
    }

    private void OnEnable()
    {
        PlayButton.OnClick += OnPlayButtonClick;
        RestorePurchasesButton.OnClick += OnRestorePurchasesClick;
        FullUnlockButton.OnClick += OnFullUnlockButtonClick;
        SoundButton.OnToggle += OnSoundButtonToggle;
        SettingsOpenButton.OnClick += OnSettingsOpenButtonClick;
        SettingsCloseButton.OnClick += OnSettingsCloseButtonClick;
        MoreGamesButton.OnClick += OnMoreGamesButtonClick;
        BuyDollButton.OnClick += OnBuyDollButtonClick;
        BuyProductScreenCloseButton.OnClick += OnBuyProductScreenCloseButtonClick;
        BuyProductFullButton.OnClick += OnBuyProductFullButtonClick;

        IAPManager.OnRestoreProductsInitialized += OnRestoreProductsInitialized;
        IAPManager.OnRestoreProductsCompleted += OnRestoreProductsCompleted;
        IAPManager.OnRestoreProductsFailed += OnRestoreProductsFailed;
        IAPManager.OnBuyProductInitialized += OnBuyProductInitialized;
        IAPManager.OnBuyProductCompleted += OnBuyProductCompleted;
        IAPManager.OnBuyProductCancelled += OnBuyProductCancelled;
        IAPManager.OnBuyProductFailed += OnBuyProductFailed;
        IAPManager.OnBillingNotSupported += OnBillingNotSupported;

        FuseboxxManager.OnIsAdAvailable += OnIsAdAvailable;
    }

    private void OnDisable()
    {
        PlayButton.OnClick -= OnPlayButtonClick;
        RestorePurchasesButton.OnClick -= OnRestorePurchasesClick;
        FullUnlockButton.OnClick -= OnFullUnlockButtonClick;
        SoundButton.OnToggle -= OnSoundButtonToggle;
        SettingsOpenButton.OnClick -= OnSettingsOpenButtonClick;
        SettingsCloseButton.OnClick -= OnSettingsCloseButtonClick;
        MoreGamesButton.OnClick -= OnMoreGamesButtonClick;
        BuyDollButton.OnClick -= OnBuyDollButtonClick;
        BuyProductScreenCloseButton.OnClick -= OnBuyProductScreenCloseButtonClick;
        BuyProductFullButton.OnClick -= OnBuyProductFullButtonClick;

        IAPManager.OnRestoreProductsInitialized -= OnRestoreProductsInitialized;
        IAPManager.OnRestoreProductsCompleted -= OnRestoreProductsCompleted;
        IAPManager.OnRestoreProductsFailed -= OnRestoreProductsFailed;
        IAPManager.OnBuyProductInitialized -= OnBuyProductInitialized;
        IAPManager.OnBuyProductCompleted -= OnBuyProductCompleted;
        IAPManager.OnBuyProductCancelled -= OnBuyProductCancelled;
        IAPManager.OnBuyProductFailed -= OnBuyProductFailed;
        IAPManager.OnBillingNotSupported -= OnBillingNotSupported;

        FuseboxxManager.OnIsAdAvailable -= OnIsAdAvailable;
    }

    private void Update()
    {
        // On Android the back key reports as Escape, so pressing it shows a quit confirmation with
        // localized texts.
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            AndroidShare.ShowQuitConfirmation(
                                        "Fashion Studio",
                                        tk2dLocalization.instance.Get("Quit"),
                                        tk2dLocalization.instance.Get("Yes"),
                                        tk2dLocalization.instance.Get("No"));
        }
    }

    /// <summary>
    /// Called by the selected MainMenuItem. active means the doll is playable; otherwise the buy
    /// button replaces the play button. The names are stored even when the doll is locked, so a
    /// purchase can target them.
    /// </summary>
    public void SetButtonActive(bool active, string dollName, string iapName)
    {
        _currentDollName = dollName;
        _currentDollIAPName = iapName;

        if (active)
        {
            PlayButton.gameObject.SetActive(true);
            BuyDollButton.gameObject.SetActive(false);
        }
        else
        {
            PlayButton.gameObject.SetActive(false);
            BuyDollButton.gameObject.SetActive(true);
        }
    }

    private void UpdateSoundState()
    {
        // Sound defaults to on when nothing is stored. The volume is all or nothing, and the
        // toggle is synced to match.
        bool b = PlayerPrefsX.GetBool("sound", true);
        AudioListener.volume = b ? 1 : 0;
        SoundButton.IsOn = b;
    }

    private void UpdateFullUnlockButtonState()
    {
        // Once MajorityBought holds, the button is disabled, dimmed and unsubscribed; nothing here
        // enables it again.
        if (IAPManager.MajorityBought)
        {
            FullUnlockButton.collider.enabled = false;
            FullUnlockButtonBg.color = new Color(255, 255, 255, 0.3f);
            FullUnlockButtonIcon.color = new Color(255, 255, 255, 0.3f);
            FullUnlockButtonText.color = new Color(255, 255, 255, 0.3f);

            FullUnlockButton.OnClick -= OnFullUnlockButtonClick;
        }
    }

    private void UpdateBuyDollButtonState()
    {
        // This only switches to playable; a doll that is still locked keeps the buy button.
        if (IAPManager.IsProductUnlocked(_currentDollIAPName))
        {
            PlayButton.gameObject.SetActive(true);
            BuyDollButton.gameObject.SetActive(false);
        }
    }

    private void ToggleSettingsScreen(bool b)
    {
        if (b)
        {
            // When opening, the screen scales up from 0.9 to its current scale over half a second
            // with an overshooting ease.
            HOTween.From(SettingsScreen.transform, 0.5f, new TweenParms().Prop("localScale", new Vector3(0.9f, 0.9f, 0.9f)).Ease(EaseType.EaseOutBack));
        }

        SettingsScreen.SetActive(b);
        // The carousel ignores drags while the settings screen is open.
        CarouselContainer.ToggleInteraction(!b);
    }

    private void OnIsAdAvailable(bool isAvailable)
    {
        if (isAvailable)
        {
            FuseboxxManager.ShowAd();
        }
        else
        {
            // When the ad manager has no ad, an interstitial from the other ad binding is shown
            // instead.
            Chartboost.CBBinding.showInterstitial();
        }
    }

	void OnPlayButtonClick()
    {
        LoadingScreen.SetActive(true);

        // The lowercased doll name is saved before loading so the Game scene can read it.
        // _currentDollName is already set by the carousel's default selection at its Start.
        PlayerPrefs.SetString("DollName", _currentDollName.ToLower());
        PlayerPrefs.Save();

        // The call returns normally, so the analytics event below is still logged.
        Application.LoadLevel("Game");

        Dictionary<string, string> dict = new Dictionary<string, string>();
        dict.Add("Doll", _currentDollName.ToLower());
        AnalyticsTracker.LogEvent(AnalyticsTrackerEvents.ENTERED_DOLL, dict, true);
    }

    private void OnRestorePurchasesClick()
    {
        IAPManager.RestorePurchases();
        ToggleSettingsScreen(false);
        AnalyticsTracker.LogEvent(AnalyticsTrackerEvents.CLICKED_RESTORE_PURCHASES);
    }

    private void OnFullUnlockButtonClick()
    {
        IAPManager.BuyProduct("moviestars_all_sets");
        // The settings screen closes straight away; LoadingScreen then follows the purchase
        // callbacks.
        ToggleSettingsScreen(false);
        AnalyticsTracker.LogEvent(AnalyticsTrackerEvents.CLICKED_FULL_UNLOCK);
    }

    private void OnSoundButtonToggle(tk2dUIToggleButton toggleButton)
    {
        // The new state is stored first so that UpdateSoundState reads it back and applies the
        // volume.
        PlayerPrefsX.SetBool("sound", toggleButton.IsOn);
        UpdateSoundState();

        Dictionary<string, string> dict = new Dictionary<string, string>();
        dict.Add("State", toggleButton.IsOn.ToString());
        AnalyticsTracker.LogEvent(AnalyticsTrackerEvents.CLICKED_SOUND, dict);
    }

    private void OnSettingsOpenButtonClick()
    {
        ToggleSettingsScreen(true);
        AnalyticsTracker.LogEvent(AnalyticsTrackerEvents.CLICKED_SETTINGS);
    }

    private void OnSettingsCloseButtonClick()
    {
        ToggleSettingsScreen(false);
    }

    private void OnMoreGamesButtonClick()
    {
        Application.OpenURL(MoreGamesLinkAndroid);
        AnalyticsTracker.LogEvent(AnalyticsTrackerEvents.CLICKED_MORE_GAMES);
    }
    private void OnBuyDollButtonClick()
    {
        // This only opens the buy screen; the purchase starts from its full-buy button.
        BuyProductScreen.SetActive(true);
    }
    private void OnBuyProductScreenCloseButtonClick()
    {
        BuyProductScreen.SetActive(false);
    }
    private void OnBuyProductFullButtonClick()
    {
        BuyProductScreen.SetActive(false);
        // Buys the product of the doll last reported through SetButtonActive.
        IAPManager.BuyProduct(_currentDollIAPName);

        Dictionary<string, string> dict = new Dictionary<string, string>();
        dict.Add("ItemID", _currentDollIAPName);
        AnalyticsTracker.LogEvent(AnalyticsTrackerEvents.INITIATED_PURCHASE_ITEM, dict);
    }

    private void OnRestoreProductsInitialized()
    {
        LoadingScreen.SetActive(true);
    }

    private void OnRestoreProductsCompleted()
    {
        LoadingScreen.SetActive(false);
        // A restore can unlock both the full set and the current doll, so both buttons are
        // refreshed.
        UpdateFullUnlockButtonState();
        UpdateBuyDollButtonState();
    }

    private void OnRestoreProductsFailed()
    {
        LoadingScreen.SetActive(false);
    }

    private void OnBuyProductInitialized()
    {
        LoadingScreen.SetActive(true);
    }

    private void OnBuyProductCompleted(string productID)
    {
        LoadingScreen.SetActive(false);
        UpdateFullUnlockButtonState();
        // The product ID isn't checked; both button states are read again from IAPManager.
        UpdateBuyDollButtonState();
    }

    private void OnBuyProductCancelled(string productID)
    {
        LoadingScreen.SetActive(false);
    }

    private void OnBuyProductFailed(string message)
    {
        LoadingScreen.SetActive(false);

        // Failure messages that contain "7" close the loading screen without an alert; all other
        // failures show the localized alert.
        if (!message.Contains("7"))
        {
            NativeSharing.ShowAlert(
                                "Fashion Studio",
                                tk2dLocalization.instance.Get("Internet1"),
                                tk2dLocalization.instance.Get("OK"));
        }
    }

    private void OnBillingNotSupported()
    {
        // Shows the same alert as a failed purchase.
        LoadingScreen.SetActive(false);

        NativeSharing.ShowAlert(
                                "Fashion Studio",
                                tk2dLocalization.instance.Get("Internet1"),
                                tk2dLocalization.instance.Get("OK"));
    }
}
