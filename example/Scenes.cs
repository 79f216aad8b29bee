/*
 * Builds the MainMenu and Game scenes in code, which Host registers in Engine.Scenes under their
 * names. Each public method creates GameObjects, adds the game's components and fills their
 * inspector fields. Helpers place each object under a parent at a local position and put a
 * tk2dSprite on it, with a BoxCollider and tk2dUIItem added for buttons. Templates that game code
 * copies with Instantiate hang under a Prefabs holder that is switched off, so Host.Find, which
 * stops at inactive objects, never picks one.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The host's part: the MainMenu and Game scenes as their scene files would hold them, with the
/// fields an inspector would set. Prefabs live under an inactive holder.
/// </summary>
public static class Scenes
{
	public static void MainMenu()
	{
		MainCamera();
		new GameObject("GameSettings").AddComponent<GameSettings>();
		new GameObject("ChartboostManager").AddComponent<ChartboostManagerGO>();
		GameObject debug = new GameObject("DebugLog");
		debug.AddComponent<tk2dTextMesh>();
		debug.AddComponent<Renderer>();
		debug.AddComponent<DebugLog>();
		// Depth runs toward the camera at z -10: background 10, spotlight 5, menu -1, and the
		// menu's loading screen at local -2, which is world -3 and nearest.
		Sprite("Background", null, 0, 0, 10, "menu_bg");
		GameObject spotlight = Obj("Spotlight", null, -150, 350, 5);
		Sprite("Light", spotlight.transform, 0, 0, 0, "spotlight");
		spotlight.AddComponent<Spotlight>();

		// The tracker below is kept only as a template with DontDestroy and is handed to the menu
		// as AnalyticsObject.
		Transform prefabs = Obj("Prefabs", null, 0, 0, 0).transform;
		prefabs.gameObject.SetActive(false);
		GameObject analytics = Obj("AnalyticsTracker", prefabs, 0, 0, 0);
		analytics.AddComponent<AnalyticsTrackerGO>();
		analytics.AddComponent<DontDestroy>();

		CarouselContainer carousel = Obj("Carousel", null, 0, -40, 0).AddComponent<CarouselContainer>();
		carousel.radius = 200;
		carousel.dragForce = 6;
		carousel.autoswipeForce = 6;
		// Ava is open from the start and is the doll snapped to; Bella and Cleo carry IAP ids that
		// Config lists among its product ids.
		carousel.itemPrefabs = new Transform[] { Doll(prefabs, "Ava", "", true), Doll(prefabs, "Bella", "moviestars_bella", false), Doll(prefabs, "Cleo", "moviestars_cleo", false) };

		MainMenu menu = Obj("MainMenu", null, 0, 0, -1).AddComponent<MainMenu>();
		Transform m = menu.transform;
		menu.AnalyticsObject = analytics;
		menu.CarouselContainer = carousel;
		// Both buttons share a position, but Host's click presses the tk2dUIItem of the object it
		// finds by name, so the overlap does not decide which one a click reaches.
		menu.PlayButton = Button("PlayButton", m, 0, -380);
		menu.BuyDollButton = Button("BuyDollButton", m, 0, -380);
		menu.SettingsOpenButton = Button("SettingsOpenButton", m, 260, 420);
		menu.LoadingScreen = Sprite("LoadingScreen", m, 0, 0, -2, "loading").gameObject;

		menu.SettingsScreen = Obj("SettingsScreen", m, 0, 0, -1);
		Transform s = menu.SettingsScreen.transform;
		// The toggle is added beside the button's own tk2dUIItem, pointed at it, and starts on.
		menu.SoundButton = Button("SoundButton", s, 0, 200).gameObject.AddComponent<tk2dUIToggleButton>();
		menu.SoundButton.uiItem = menu.SoundButton.GetComponent<tk2dUIItem>();
		menu.SoundButton.isOn = true;
		menu.RestorePurchasesButton = Button("RestorePurchasesButton", s, 0, 100);
		menu.FullUnlockButton = Button("FullUnlockButton", s, 0, 0);
		menu.FullUnlockButtonBg = menu.FullUnlockButton.gameObject.AddComponent<tk2dSlicedSprite>();
		menu.FullUnlockButtonIcon = Sprite("Icon", menu.FullUnlockButton.transform, -80, 0, 0, "unlock_icon");
		menu.FullUnlockButtonText = Obj("Text", menu.FullUnlockButton.transform, 20, 0, 0).AddComponent<tk2dTextMesh>();
		menu.FullUnlockButtonText.text = "Unlock all";
		menu.MoreGamesButton = Button("MoreGamesButton", s, 0, -100);
		menu.SettingsCloseButton = Button("SettingsCloseButton", s, 200, 300);

		menu.BuyProductScreen = Obj("BuyProductScreen", m, 0, 0, -1);
		menu.BuyProductFullButton = Button("BuyProductFullButton", menu.BuyProductScreen.transform, 0, -100);
		menu.BuyProductScreenCloseButton = Button("BuyProductScreenCloseButton", menu.BuyProductScreen.transform, 200, 300);
	}

	public static void Game()
	{
		MainCamera();
		tk2dSprite background = Sprite("Background", null, 0, 0, 10, "bg_studio");

		Transform prefabs = Obj("Prefabs", null, 0, 0, 0).transform;
		prefabs.gameObject.SetActive(false);
		ItemButton itemButton = Button("ItemButton", prefabs, 0, 0).gameObject.AddComponent<ItemButton>();
		// No sprite is set here because ItemsManager sets each copy's sprite from its ItemAsset.
		// The lock sits at (30,-30), 0.1 nearer the camera.
		itemButton.Sprite = Sprite("Sprite", itemButton.transform, 0, 0, 0, null);
		itemButton.LockGO = Sprite("Lock", itemButton.transform, 30, -30, -0.1f, "lock").gameObject;
		Item item = Button("Item", prefabs, 0, 0).gameObject.AddComponent<Item>();
		item.gameObject.AddComponent<ItemDraggable>().uiItem = item.GetComponent<tk2dUIItem>();

		UIManager ui = Obj("UI", null, 0, 0, -1).AddComponent<UIManager>();
		ui.Sidebar = Obj("Sidebar", ui.transform, 250, 0, 0);
		ui.HomeButton = Button("HomeButton", ui.transform, -270, 430);
		ui.LoadingScreen = Sprite("LoadingScreen", ui.transform, 0, 0, -2, "loading").gameObject;
		// Unlike the menu's, this loading screen starts hidden; the home button shows it before
		// loading MainMenu.
		ui.LoadingScreen.SetActive(false);

		Transform doll = Obj("Doll", null, 0, 0, 0).transform;
		DollsManager dolls = Obj("DollsManager", null, 0, 0, 0).AddComponent<DollsManager>();
		dolls.BodySprite = Sprite("Body", doll, 0, 0, 0, null);
		dolls.HeadSprite = Sprite("Head", doll, 0, 0, 0, null);
		// Head z 0.05 is nearer the camera than body z 0.1. For example, Ava's body sits at y -40
		// and her head at 290.
		dolls.DollsDataList = new List<DollData> { Data("Ava", -40, 290), Data("Bella", -30, 300), Data("Cleo", -50, 280) };

		ItemsManager items = Obj("ItemsManager", null, 0, 0, 0).AddComponent<ItemsManager>();
		items.ItemButtonPrefab = itemButton;
		items.ItemPrefab = item;
		// Buttons start at (0,300) inside the Sidebar, so with ButtonsSpacing 110 the third
		// button, slot 2, lands at y 80 there. Items are children of the doll, so AttachPos is
		// relative to it.
		items.ButtonsContainer = Obj("ItemButtons", ui.Sidebar.transform, 0, 300, 0).transform;
		items.ItemsContainer = Obj("Items", doll, 0, 0, 0).transform;
		dolls.ItemsManager = items;

		BackgroundSelectionMenu backgrounds = Obj("BackgroundSelectionMenu", null, 0, 0, 0).AddComponent<BackgroundSelectionMenu>();
		backgrounds.UIManager = ui;
		backgrounds.BackgroundSprite = background;
		backgrounds.OpenMenuButton = Button("BackgroundsButton", ui.transform, -270, 330);
		backgrounds.ButtonsContainer = Obj("BackgroundButtons", ui.Sidebar.transform, -20, 300, -0.5f);
		backgrounds.BackgroundButtonsList = new List<BackgroundSelectionButton>();
		string[] names = { "bg_studio", "bg_beach", "bg_city" };
		for (int i = 0; i < names.Length; i++)
		{
			// Each button is named after its background, and the Button helper also uses that
			// lowercase name as its sprite. Rows step 0, -110, -220, and the container is hidden
			// after all three are added.
			BackgroundSelectionButton button = Button(names[i], backgrounds.ButtonsContainer.transform, 0, -i * 110).gameObject.AddComponent<BackgroundSelectionButton>();
			button.BackgroundSpriteName = names[i];
			backgrounds.BackgroundButtonsList.Add(button);
		}
		backgrounds.ButtonsContainer.SetActive(false);

		ShareMenu share = Obj("ShareMenu", null, 0, 0, -1).AddComponent<ShareMenu>();
		share.UIManager = ui;
		share.ButtonsSpacing = 80;
		share.ShowMenuButton = Button("ShareButton", ui.transform, -270, 230);
		share.ButtonsContainer = Obj("ShareButtons", ui.transform, -270, 130, 0);
		Transform b = share.ButtonsContainer.transform;
		// All six buttons share the container's origin, and ButtonsSpacing 80 is given to
		// ShareMenu. The copy button's object is named SavePhotoButton, which is the name Host's
		// click must use.
		share.InstagramButton = Button("InstagramButton", b, 0, 0);
		share.TwitterButton = Button("TwitterButton", b, 0, 0);
		share.FacebookButton = Button("FacebookButton", b, 0, 0);
		share.EmailButton = Button("EmailButton", b, 0, 0);
		share.PrintButton = Button("PrintButton", b, 0, 0);
		share.CopyButton = Button("SavePhotoButton", b, 0, 0);

		ParticleFX fx = Obj("ParticleFX", null, 0, 0, -5).AddComponent<ParticleFX>();
		fx.gameObject.AddComponent<AudioSource>();
		fx.ParticlesFX = Obj("Sparkles", fx.transform, 0, 0, 0).AddComponent<ParticleSystem>();
		fx.ItemsManager = items;
	}

	static void MainCamera()
	{
		GameObject camera = Obj("Main Camera", null, 0, 0, -10);
		camera.AddComponent<Camera>();
		camera.AddComponent<tk2dCamera>();
		new GameObject("tk2dUIManager").AddComponent<tk2dUIManager>();
	}

	static GameObject Obj(string name, Transform parent, float x, float y, float z)
	{
		GameObject go = new GameObject(name);
		// The parent is set before localPosition because assigning transform.parent keeps the
		// world position, so the reverse order would leave the object off by its parent's
		// position.
		go.transform.parent = parent;
		go.transform.localPosition = new Vector3(x, y, z);
		return go;
	}

	static tk2dSprite Sprite(string name, Transform parent, float x, float y, float z, string sprite)
	{
		tk2dSprite s = Obj(name, parent, x, y, z).AddComponent<tk2dSprite>();
		if (sprite != null)
		{
			s.SetSprite(sprite);
		}
		return s;
	}

	static tk2dUIItem Button(string name, Transform parent, float x, float y)
	{
		// The sprite name is the object name in lower case, e.g. PlayButton uses playbutton;
		// buttons always sit at local z 0.
		tk2dSprite s = Sprite(name, parent, x, y, 0, name.ToLower());
		s.gameObject.AddComponent<BoxCollider>();
		return s.gameObject.AddComponent<tk2dUIItem>();
	}

	static Transform Doll(Transform prefabs, string name, string iapName, bool open)
	{
		// The object is named Doll_ plus the name and uses the lowercase name as its sprite, e.g.
		// Doll_Bella with bella; AlwaysOpen and SnapToOnStart both take open.
		MainMenuItem doll = Sprite("Doll_" + name, prefabs, 0, 0, 0, name.ToLower()).gameObject.AddComponent<MainMenuItem>();
		doll.DollName = name;
		doll.IAPName = iapName;
		doll.AlwaysOpen = doll.SnapToOnStart = open;
		return doll.transform;
	}

	static DollData Data(string name, float bodyY, float headY)
	{
		return new DollData { Name = name, BodyPosition = new Vector3(0, bodyY, 0.1f), HeadPosition = new Vector3(0, headY, 0.05f) };
	}
}
