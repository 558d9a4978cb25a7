// The host's part of the game: what the engine's editor would hold. It builds the galaxy map scene in
// code (the objects, their inspector fields and the store prefab), plays frames, taps buttons and
// prints what the screen shows.
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

/// <summary>
/// Builds the whole galaxy map scene in code and then drives it one frame at a time. Build wires
/// every object and field, Step, Settle, Tap and Back advance frames, and Describe prints a text
/// snapshot that Program writes after each command.
/// </summary>
public class MapScene
{
	/// <summary>
	/// Thirty frames a second, so Settle's 15 unchanged frames are half a second and its 1800-frame
	/// cap is one minute.
	/// </summary>
	public const float FrameTime = 1.0f / 30.0f;

	public Game m_game;
	public UIScreenManager m_screens;
	public GalaxySelection m_map;
	public Spaceship m_ship;
	/// <summary>
	/// Keyed by each galaxy's GameObject name, which comes from s_galaxyChain. Build looks up
	/// "Home" here, and a repeated name would replace the earlier entry.
	/// </summary>
	public Dictionary<string, Galaxy> m_galaxies = new Dictionary<string, Galaxy>();

	// North to south: name, scrap to unlock, on inferno scrap, pack that must be bought.
	static readonly object[][] s_galaxyChain =
	{
		new object[] { "Outer Rim", 100, false, PurchaseManager.GameChunk.eInvalidChunk },
		new object[] { "Home", 0, false, PurchaseManager.GameChunk.eInvalidChunk },
		new object[] { "Nebula", 0, false, PurchaseManager.GameChunk.eInvalidChunk },
		new object[] { "Inferno Rift", 10, true, PurchaseManager.GameChunk.eInfernoPack },
	};

	// Two planets a galaxy, free then locked.
	static readonly string[] s_starNames = { "Kepler", "Tau", "Terra", "Mars", "Vega", "Rigel", "Ember", "Cinder" };

	public static MapScene Build()
	{
		MapScene scene = new MapScene();

		scene.m_game = Make<Game>("Game");
		// Unload later reaches this StoreKit through Game.GetStoreKit to stop it.
		scene.m_game.m_storeKit = scene.m_game.gameObject.AddComponent<StoreKit>();
		scene.m_game.gameObject.AddComponent<IABAndroidManager>();

		UIScreenManager screens = scene.m_screens = Make<UIScreenManager>("UIScreenManager");
		scene.m_game.m_uiScreenManager = screens;
		screens.m_uiAudioSource = screens.gameObject.AddComponent<AudioSource>();
		screens.m_guiCamera = Make<Camera>("GUICamera");

		// Describe reads this static camera's position on every call, so it must be set before the
		// first frame.
		Camera.mainCamera = Make<Camera>("MainCamera");
		Camera.mainCamera.gameObject.AddComponent<LevelSelectCamera>();
		Camera.mainCamera.gameObject.AddComponent<CameraScrolling>();

		GenericDialogBox dialog = screens.m_genericDialogScreen = Make<GenericDialogBox>("Dialog");
		dialog.m_titleText = Text("dialogTitle");
		dialog.m_bodyText = Text("dialogBody");
		dialog.m_buttons = new CaptionButton[3];
		for (int i = 0; i < 3; ++i)
		{
			// The method strings must match GenericDialogBox's OnButton0Hit to OnButton2Hit
			// handlers, because the button holds only the name.
			dialog.m_buttons[i] = Caption<CaptionButton, UIButton>("dialogButton" + i, dialog, "OnButton" + i + "Hit", null);
		}
		// Runs the dialog's own show-or-hide logic with the popped-off status, so its texts and
		// buttons start as a popped dialog leaves them.
		dialog.OnScreenStatusChange(UIScreen.eStatus.IGotPoppedOff);

		screens.m_pauseScreen = Make<PauseScreen>("PauseScreen");
		screens.m_pauseScreen.m_resumeButton = Button<UIButton>("resume", screens.m_pauseScreen, "OnResumeHit", null);
		screens.m_pauseScreen.m_resumeButton.Hide(true);

		screens.m_gameScreen = Make<GameScreen>("GameScreen");
		// Rect takes x, y, width and height in pixels. Left covers x 0 to 100, right 100 to 200,
		// inertia 600 to 700 and jump 700 to 800, all along the bottom 100 pixels.
		screens.m_gameScreen.m_dPad = new GameScreen.DPad();
		screens.m_gameScreen.m_dPad.m_leftArea = new Rect(0, 0, 100, 100);
		screens.m_gameScreen.m_dPad.m_rightArea = new Rect(100, 0, 100, 100);
		screens.m_gameScreen.m_dPad.m_inertiaArea = new Rect(600, 0, 100, 100);
		screens.m_gameScreen.m_dPad.m_jumpArea = new Rect(700, 0, 100, 100);

		GalaxySelection map = scene.m_map = Make<GalaxySelection>("GalaxyMap");
		LevelSelectScreen levelSelect = map.m_levelSelectScreen = Make<LevelSelectScreen>("LevelSelect");
		levelSelect.m_galaxySelection = map;
		levelSelect.m_titleText = Text("planetName");
		levelSelect.m_backButton = Button<UIButton>("levelBack", levelSelect, "OnBackHit", null);
		// Two buttons, matching the two LevelData entries that MakeStar gives every star. The
		// screen hides any button past the star's level count.
		levelSelect.m_levelButtons = new CaptionButton[2];
		for (int i = 0; i < 2; ++i)
		{
			levelSelect.m_levelButtons[i] = Caption<CaptionButton, UIButton>("level" + i, levelSelect, "OnLevel" + i + "Hit", null);
			levelSelect.m_levelButtons[i].Hide(true);
		}
		// The title and back button stay hidden until the level select screen is shown on top.
		levelSelect.m_titleText.Hide(true);
		levelSelect.m_backButton.Hide(true);

		map.m_pauseButton = Button<UIButton>("pause", map, "OnPauseButtonHit", null);
		map.m_crystalButton = Button<UIButton>("dashboard", map, "OnCrystalButtonHit", null);
		map.m_pauseCrystalPanelPlacement = Make<EZScreenPlacement>("cornerPanel");
		map.m_shopButton = Button<UIButton>("shop", map, "OnShopButtonHit", null);
		// The shop's starting position is its on-screen spot, and the offscreen marker sits 140
		// units below it.
		map.m_shopButton.transform.position = new Vector3(400, 40, 0);
		map.m_shopOffscreenPos = At("shopOffscreen", new Vector3(400, -100, 0));

		GalaxySelectScrapTotals totals = map.m_scrapTotals = Make<GalaxySelectScrapTotals>("scrapTotals");
		totals.m_scrapText = Text("scrap");
		totals.m_infernoScrapText = Text("infernoScrap");
		// The totals slide down from y 600 to y 440.
		totals.m_offscreenPos = At("totalsOffscreen", new Vector3(0, 600, 0));
		totals.m_onscreenPos = At("totalsOnscreen", new Vector3(0, 440, 0));

		map.m_nextGalaxyButton = SelectButton<GalaxySelectButton>("northGalaxy", map, "NorthButtonUnlockedHit");
		map.m_prevGalaxyButton = SelectButton<GalaxySelectButton>("southGalaxy", map, "SouthButtonUnlockedHit");
		scene.m_ship = map.m_travelingSpaceship = Make<Spaceship>("Spaceship");

		// Holds the galaxy made on the previous pass. The chain is listed north to south, so each
		// new galaxy becomes the south neighbour of this one.
		Galaxy north = null;
		for (int g = 0; g < s_galaxyChain.Length; ++g)
		{
			Galaxy galaxy = Make<Galaxy>((string)s_galaxyChain[g][0]);
			// Each galaxy sits 50 units south of the last: Outer Rim at y 50, Home at 0, Nebula at
			// -50 and Inferno Rift at -100.
			Vector3 centre = new Vector3(0, 50 - 50 * g, 0);
			galaxy.transform.position = centre;
			galaxy.m_numJunkToUnlock = (int)s_galaxyChain[g][1];
			galaxy.m_requiresFlamingJunkToUnlock = (bool)s_galaxyChain[g][2];
			galaxy.m_requiredPack = (PurchaseManager.GameChunk)s_galaxyChain[g][3];
			// The camera anchor is 20 units back along z from the centre, and the ship anchor is 5
			// units below it.
			galaxy.m_cameraAnchor = At(galaxy.name + " camera", centre + new Vector3(0, 0, -20));
			galaxy.m_shipAnchor = At(galaxy.name + " ship", centre + new Vector3(0, -5, 0));
			galaxy.m_stars = new Star[2];
			for (int s = 0; s < 2; ++s)
			{
				// Star names are taken in pairs, so s_starNames needs two names per galaxy. For
				// Home (g = 1) this gives Terra, world 3, free, at (-3, 2), and Mars, world 4, 50
				// scrap, at (3, 2). A star takes its galaxy's inferno flag.
				galaxy.m_stars[s] = MakeStar(map, s_starNames[2 * g + s], 2 * g + s + 1, s * 50, galaxy.m_requiresFlamingJunkToUnlock,
											 centre + new Vector3(6 * s - 3, 2, 0));
			}
			galaxy.m_galaxyToNorth = north;
			if (null != north)
			{
				north.m_galaxyToSouth = galaxy;
			}
			north = galaxy;
			scene.m_galaxies[galaxy.name] = galaxy;
		}
		// Throws KeyNotFoundException if no chain entry is named "Home".
		map.m_defaultGalaxy = scene.m_galaxies["Home"];

		// Registers BuildStore as the maker of the store prefab under this path, so the store is
		// built only when that path is asked for.
		Resources.Register("Framework/StoreScreen", BuildStore);
		return scene;
	}

	static Star MakeStar(GalaxySelection map, string name, int worldNumber, int junkToUnlock, bool inferno, Vector3 position)
	{
		Star star = Make<Star>(name);
		star.transform.position = position;
		star.m_galaxySelection = map;
		star.m_starName = name;
		star.m_worldNumber = worldNumber;
		star.m_numJunkToUnlock = junkToUnlock;
		star.m_requiresFlamingJunkToUnlock = inferno;
		star.m_levelData = new Star.LevelData[2];
		for (int i = 0; i < 2; ++i)
		{
			star.m_levelData[i] = new Star.LevelData();
			// For example Terra-1 and Terra-2. These names are the level buttons' captions and
			// what PlayLevel loads.
			star.m_levelData[i].m_levelToLoad = name + "-" + (i + 1);
		}
		star.m_bonusLevelName = name + "-Bonus";
		// With no script given, SelectButton routes OnStarButtonHit to the StarSelectButton
		// itself.
		star.m_starButton = SelectButton<StarSelectButton>(name + "Button", null, "OnStarButtonHit");
		return star;
	}

	static GameObject BuildStore()
	{
		// Every widget is parented to the store's transform, so the single returned GameObject
		// carries the whole screen.
		StoreScreen store = Make<StoreScreen>("StoreScreen");
		Transform root = store.transform;
		store.m_purchaseLevelPack = Caption<CaptionToggleButton, UIStateToggleBtn>("levelPack", store, "OnLevelPurchaseHit", root);
		store.m_levelPackPurchaseStatusText = Text("levelPackStatus", root);
		store.m_purchaseInfernoPack = Caption<CaptionToggleButton, UIStateToggleBtn>("infernoPack", store, "OnInfernoPurchaseHit", root);
		store.m_infernoPurchaseStatusText = Text("infernoPackStatus", root);
		// The tab button goes into no field; it is reached only by its name and its OnBoostsHit
		// route.
		Button<UIButton>("tab", store, "OnBoostsHit", root);
		store.m_tabState = Text("tabLabel", root);
		store.m_tabState.Text = "Boosts";
		store.m_backButton = Caption<CaptionButton, UIButton>("storeBack", store, "OnReturnFromStoreHit", root);
		store.m_boostButtons = new UIButton[]
		{
			Button<UIButton>("invincibility", store, "OnInvincibilityPurchaseHit", root),
			Button<UIButton>("magnet", store, "OnMagnetPurchaseHit", root),
			Button<UIButton>("forceField", store, "OnForceFieldBreakerPurchaseHit", root),
			Button<UIButton>("scrapMultiplier", store, "OnScrapMultiplierPurchaseHit", root),
			Button<UIButton>("tenPack", store, "OnTenPackPurchaseHit", root),
		};
		store.m_invincibleQuantity = Text("invincibilityCount", root);
		store.m_magnetQuantity = Text("magnetCount", root);
		store.m_forceFieldQuantity = Text("forceFieldCount", root);
		store.m_scrapMultiplierQuantity = Text("scrapMultiplierCount", root);
		return store.gameObject;
	}

	public static T Make<T>(string name) where T : Component, new()
	{
		// Each call creates a new GameObject holding just the one component.
		return new GameObject(name).AddComponent<T>();
	}

	static Transform At(string name, Vector3 position)
	{
		// A bare transform that serves only as a position marker for anchors and slide targets.
		Transform transform = new GameObject(name).transform;
		transform.position = position;
		return transform;
	}

	static SpriteText Text(string name, Transform parent = null)
	{
		SpriteText text = Make<SpriteText>(name);
		// A null parent leaves the text at the scene root.
		text.transform.parent = parent;
		return text;
	}

	static T Button<T>(string name, MonoBehaviour script, string method, Transform parent) where T : UIButton, new()
	{
		T button = Make<T>(name);
		button.transform.parent = parent;
		// Tap reads this script to decide whether the button's screen is covered.
		button.scriptWithMethodToInvoke = script;
		button.methodToInvoke = method;
		return button;
	}

	/// <summary>
	/// The caption wrapper is a plain object made with new, not a component. Its button and its
	/// text (named name + "Caption") share one parent.
	/// </summary>
	public static TCaption Caption<TCaption, TButton>(string name, MonoBehaviour script, string method, Transform parent)
		where TCaption : CaptionButtonBase<TButton>, new() where TButton : UIButton, new()
	{
		TCaption caption = new TCaption();
		caption.m_button = Button<TButton>(name, script, method, parent);
		caption.m_caption = Text(name + "Caption", parent);
		return caption;
	}

	// The button's own script gets its hits when no other script is named.
	static T SelectButton<T>(string name, MonoBehaviour script, string method) where T : GalaxySelectButton, new()
	{
		// The widget takes the "Widget" suffix so that Tap(name) finds the UIButton, which keeps
		// the plain name.
		T selectButton = Make<T>(name + "Widget");
		selectButton.m_parentObj = Button<UIButton>(name, script ?? selectButton, method, null);
		selectButton.m_caption = Text(name + "Caption");
		selectButton.m_meter = new UIMeter();
		selectButton.m_meter.m_bracketSprite = Make<SimpleSprite>(name + "Bracket");
		selectButton.m_meter.m_meterSprite = Make<SimpleSprite>(name + "Meter");
		selectButton.m_meter.m_bracketSprite.SetSize(100, 10);
		// Both meter sprites start 100 by 10, and Describe shows the width and alpha as the meter
		// animates.
		selectButton.m_meter.m_meterSprite.SetSize(100, 10);
		return selectButton;
	}

	// ---- Playing ----

	public void Step(int frames)
	{
		for (int i = 0; i < frames; ++i)
		{
			// Every frame uses the same fixed FrameTime, so runs repeat exactly.
			Engine.Step(FrameTime);
		}
	}

	// Plays frames until what is shown has not changed for half a second (at most a minute).
	public void Settle()
	{
		string last = null;
		for (int same = 0, frame = 0; same < 15 && frame < 1800; ++frame)
		{
			Step(1);
			string now = Describe();
			// Counts consecutive frames with an identical snapshot. The first frame compares
			// against null, so it always starts the count at 0, and any moving position or fading
			// alpha resets it.
			same = (now == last) ? same + 1 : 0;
			last = now;
		}
	}

	// Taps the named button, then plays a frame. The top screen covers the buttons of the screens
	// beneath it. Says so when the tap does nothing.
	public bool Tap(string buttonName)
	{
		bool tapped = false;
		foreach (UIButton button in UnityEngine.Object.FindObjectsOfType(typeof(UIButton)))
		{
			// Only buttons routed to a UIScreen can be covered. Buttons routed to the map or to a
			// select widget count as uncovered under any screen.
			bool covered = button.scriptWithMethodToInvoke is UIScreen && button.scriptWithMethodToInvoke != TopScreen();
			if (!tapped && !covered && button.name == buttonName)
			{
				// Once one button reports a hit, later buttons with the same name are skipped. A
				// button that reports no hit lets the search move on to the next one.
				tapped = button.Tap();
			}
		}
		if (!tapped)
		{
			Console.WriteLine("(" + buttonName + ": no such button is shown, enabled and uncovered)");
		}
		// A frame is played even when nothing was tapped, so the snapshot still moves on.
		Step(1);
		return tapped;
	}

	// The phone's back key, for one frame.
	public void Back()
	{
		// Game.Update checks for Escape being pressed this frame and turns it into the back event
		// for the screens.
		Input.keysDown.Add(KeyCode.Escape);
		Step(1);
	}

	// Leaves the scene, as quitting the game does; the saved keys stay.
	public void Unload()
	{
		// The store kit is stopped before the scene goes, while Game can still hand it over.
		m_game.GetStoreKit().Stop();
		Engine.UnloadScene();
	}

	public UIScreen TopScreen()
	{
		return m_screens.GetTopScreen();
	}

	// The top screen, where the camera and ship are, the loaded level, and every shown text, button and
	// sprite.
	public string Describe()
	{
		StringBuilder text = new StringBuilder();
		UIScreen top = TopScreen();
		// The implicit bool test on the screen prints "none" when no screen is on top.
		text.AppendLine("top screen: " + (top ? top.GetType().Name : "none") +
						"   camera " + Camera.mainCamera.transform.position + "   ship " + m_ship.transform.position +
						(Application.loadedLevelName != null ? "   level " + Application.loadedLevelName : ""));
		// Hidden controls are left out, and control kinds other than texts, buttons and sprites
		// print nothing.
		foreach (UIKitControl control in UnityEngine.Object.FindObjectsOfType(typeof(UIKitControl)))
		{
			if (!control.IsVisible())
			{
				continue;
			}
			if (control is SpriteText)
			{
				text.AppendLine("  " + control.name + ": \"" + ((SpriteText)control).Text + "\"");
			}
			else if (control is UIButton)
			{
				UIButton button = (UIButton)control;
				text.AppendLine("  [" + button.name + "]" + (button.controlIsEnabled ? "" : " (disabled)") +
								(button is UIStateToggleBtn ? " state " + ((UIStateToggleBtn)button).StateNum : ""));
			}
			else if (control is SimpleSprite)
			{
				SimpleSprite sprite = (SimpleSprite)control;
				// Rounding to one and two decimals keeps changes smaller than that out of the
				// snapshot, so they do not reset Settle.
				text.AppendLine("  " + sprite.name + ": width " + sprite.width.ToString("0.0") + " alpha " + sprite.color.a.ToString("0.00"));
			}
		}
		return text.ToString();
	}
}
