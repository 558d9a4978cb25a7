/*
 * Runs the galaxy map screen as a state machine: SetState applies one-time effects on entering a
 * state, and OnUpdate advances it each UI tick, waiting on the camera or spaceship before showing
 * buttons. Galaxies form a north/south linked chain, and Start restores the saved galaxy and star
 * from PlayerPrefs, falling back to the default galaxy. Activating a galaxy moves the
 * LevelSelectCamera and spaceship, hides the old galaxy's star buttons, and then either waits for
 * travel or sets up buttons at once. Travel is gated first by purchase state and then by scrap
 * totals, with dialog boxes when locked. Choosing a star hands its level names to Game and pushes
 * the level select screen.
 */
using UnityEngine;
using System;
using System.Text;
using System.Collections.Generic;

[AddComponentMenu("UI/Screens/Galaxy Selection Screen")]
public class GalaxySelection : UIScreen
{
	/// <summary>
	/// Normal flow is PrepToAppear, Appearing, optionally LiteVersionReminder, then Idle. Traveling
	/// to a galaxy and returning from a planet both end in Appearing, and traveling to a planet
	/// ends in SittingAtPlanet.
	/// </summary>
	private enum State 
	{
		PrepToAppear,
		Appearing,
		LiteVersionReminder,
		Idle,
		TravelingToGalaxy,
		TravelingToPlanet,
		SittingAtPlanet,
		ReturningFromPlanet
	}

	/// <summary>
	/// Start searches for the saved galaxy name from here, and uses this galaxy when no match is
	/// found. The search only follows north and south links from it.
	/// </summary>
	public Galaxy m_defaultGalaxy;
	/// <summary>
	/// Start always sets this before Update or OnUpdate use it, and both of them dereference it
	/// without a check.
	/// </summary>
	private Galaxy m_activeGalaxy;

	/// <summary>
	/// Set by ActivateStar and read later by SetupStarsButtons and DeactivateStar, so those two
	/// need a star to have been activated first.
	/// </summary>
	private Star m_activeStar;

	public GalaxySelectButton m_nextGalaxyButton;
	public GalaxySelectButton m_prevGalaxyButton;

	// The scrap totals
	public GalaxySelectScrapTotals m_scrapTotals;

	public UIButton	m_pauseButton;
	public UIButton m_crystalButton;
	public EZScreenPlacement m_pauseCrystalPanelPlacement;

	public UIButton m_shopButton;
	public Transform m_shopOffscreenPos;
	/// <summary>
	/// The onscreen Y captured in Start. Appearing lerps the shop button back to it from the
	/// offscreen Y.
	/// </summary>
	private float m_shopButtonDestYPos;
	/// <summary>
	/// Counts down from m_shopButtonMoveInTime during Appearing. Appearing cannot finish while it
	/// is above zero.
	/// </summary>
	private float m_shopButtonTimer;

	public LevelSelectScreen m_levelSelectScreen;

	public Spaceship m_travelingSpaceship;

	public Vector2 m_screenEdgeMinOffsets = Vector2.zero;
	public Vector2 m_screenEdgeMaxOffsets = Vector2.zero;

	public float m_meterFillUpTime = 0.2f;
	public float m_meterFadeUpTime = 0.15f;
	public float m_meterFadeDownTime = 0.15f;
	public Color m_meterStartColor = Color.blue;
	public Color m_meterEndColor = Color.cyan;
	public UIMeter.ColorBehavior m_colorBehavior = UIMeter.ColorBehavior.LerpColorToFull;

	public float m_buttonFadeUpTime = 0.15f;
	public float m_buttonScaleUpTime = 0.15f;
	
	/// <summary>
	/// Added once per star, so with 0.1 the first three stars start after 0, 0.1 and 0.2 seconds.
	/// </summary>
	public float m_starButtonAppearDelay = 0.1f;

	public float m_starButtonMeterFillUpTime = 0.2f;
	public float m_starButtonMeterFadeUpTime = 0.15f;
	public float m_starButtonMeterFadeDownTime = 0.15f;
	public Color m_starButtonMeterStartColor = Color.blue;
	public Color m_starButtonMeterEndColor = Color.cyan;
	public UIMeter.ColorBehavior m_starButtonMeterColorBehavior = UIMeter.ColorBehavior.LerpColorToFull;

	public float m_starButtonFadeUpTime = 0.15f;
	public float m_starButtonScaleUpTime = 0.15f;

	public float m_shopButtonMoveInTime = 0.5f;

	/// <summary>
	/// Camera lerp duration when traveling between galaxies. TravelingToGalaxy lasts until that
	/// lerp finishes.
	/// </summary>
	public float m_timeBetweenGalaxies = 5.0f;

	/// <summary>
	/// Filled by AddStarChild. The button loops below iterate the active galaxy's own m_stars list
	/// instead.
	/// </summary>
	private List<Star> m_stars = new List<Star>();


	private GalaxySelection.State m_currState;

	/// <summary>
	/// Cleared in Start, so the lite reminder dialog appears at most once per instance.
	/// </summary>
	private bool m_hasShownLiteVersion;
	
	/// <summary>
	/// Registers a star and starts its button hidden. A star without a button is still added, but
	/// an error is logged.
	/// </summary>
	public void AddStarChild(Star child)
	{
		m_stars.Add(child);
		
		if (null == child.m_starButton)
		{
			Debug.LogError("Added a star that had no associated UI button!");
		}
		else
		{
			child.m_starButton.SetState(StarSelectButton.State.Hidden);
		}
	}

	void Start()
	{
		m_hasShownLiteVersion = false;

		// Runs while m_activeGalaxy is still null, so only the galaxy buttons and the HUD are
		// hidden here.
		HideAll();
		
		// Read before any state moves the button offscreen. This Y is the destination of the
		// slide-in.
		m_shopButtonDestYPos = m_shopButton.transform.position.y;

		m_activeGalaxy = null;
		if (PlayerPrefs.HasKey("CurrentGalaxyName"))
		{
			m_activeGalaxy = FindGalaxyWithName(m_defaultGalaxy, PlayerPrefs.GetString("CurrentGalaxyName"));
		}

		// Fall back to the default galaxy when no saved galaxy was found.
		if (null == m_activeGalaxy)
		{
			m_activeGalaxy = m_defaultGalaxy;
		}

		// Places the camera and ship without a lerp. The galaxy's buttons are then set up
		// immediately, unless the ship is returning from a planet.
		ActivateGalaxy(m_activeGalaxy, false);

		// Pushed only after the galaxy is active, so m_activeGalaxy is valid when OnUpdate starts
		// running.
		Game.Instance().GetUIScreenManager().PushScreen(this);

		// The saved star is restored only if its name matches a star in the active galaxy. It is
		// then placed at once, which also pushes the level select screen.
		if (PlayerPrefs.HasKey("CurrentStarName"))
		{
			string starName = PlayerPrefs.GetString("CurrentStarName");
			foreach (Star star in m_activeGalaxy.m_stars)
			{
				if (star.name.CompareTo(starName) == 0)
				{
					ActivateStar(star, false);
					break;
				}
			}
		}
	}

	/// <summary>
	/// Checks the start galaxy, then walks the south-only chain, then the north-only chain, and
	/// returns null if no galaxy matches. For example, with C south of B and A north of B,
	/// searching "A" from B checks C, whose south link is null, and then finds A.
	/// </summary>
	Galaxy FindGalaxyWithName(Galaxy startingGalaxy, string name)
	{
		if (startingGalaxy.name.CompareTo(name) == 0)
		{
			return startingGalaxy;
		}
		else
		{
			Galaxy galaxyWithName = null;
			if (null != startingGalaxy.m_galaxyToSouth)
			{
				galaxyWithName = FindGalaxyWithNameSouth(startingGalaxy.m_galaxyToSouth, name);
			}
			if (null == galaxyWithName && null != startingGalaxy.m_galaxyToNorth)
			{
				galaxyWithName = FindGalaxyWithNameNorth(startingGalaxy.m_galaxyToNorth, name);
			}
			return galaxyWithName;
		}
	}

	/// <summary>
	/// Follows only south links until a name matches or a link is null. It never turns north, so a
	/// galaxy that links back to its neighbour is not revisited.
	/// </summary>
	Galaxy FindGalaxyWithNameSouth(Galaxy startingGalaxy, string name)
	{
		if (startingGalaxy.name.CompareTo(name) == 0)
		{
			return startingGalaxy;
		}
		else
		{
			Galaxy galaxyWithName = null;
			if (null != startingGalaxy.m_galaxyToSouth)
			{
				galaxyWithName = FindGalaxyWithNameSouth(startingGalaxy.m_galaxyToSouth, name);
			}
			return galaxyWithName;
		}
	}

	/// <summary>
	/// Mirror of the south walk, following only north links.
	/// </summary>
	Galaxy FindGalaxyWithNameNorth(Galaxy startingGalaxy, string name)
	{
		if (startingGalaxy.name.CompareTo(name) == 0)
		{
			return startingGalaxy;
		}
		else
		{
			Galaxy galaxyWithName = null;
			if (null != startingGalaxy.m_galaxyToNorth)
			{
				galaxyWithName = FindGalaxyWithNameNorth(startingGalaxy.m_galaxyToNorth, name);
			}
			return galaxyWithName;
		}
	}

	/// <summary>
	/// The two galaxy buttons and the active galaxy are null-checked. The scrap totals and the
	/// three HUD buttons are assumed to be assigned.
	/// </summary>
	void HideAll()
	{
		if(m_nextGalaxyButton != null) 
		{
			m_nextGalaxyButton.SetState(GalaxySelectButton.State.Hidden);
		}
		
		if(m_prevGalaxyButton != null) 
		{
			m_prevGalaxyButton.SetState(GalaxySelectButton.State.Hidden);
		}
		
		if (null != m_activeGalaxy) 
		{
			foreach (Star child in m_activeGalaxy.m_stars)
			{
				child.m_starButton.SetState(StarSelectButton.State.Hidden);
			}
		}
		
		m_scrapTotals.SetState(GalaxySelectScrapTotals.State.Hidden);
		m_pauseButton.Hide(true);
		m_crystalButton.Hide(true);
		m_shopButton.Hide(true);
	}
	
	/// <summary>
	/// Every status hides the screen's UI. The two statuses that bring the screen forward also
	/// restart the appear sequence through PrepToAppear.
	/// </summary>
	public override void OnScreenStatusChange(UIScreen.eStatus activeStatus)
	{
		switch (activeStatus)
		{
		case UIScreen.eStatus.IAmBackOnTop:
			HideAll();
			SetState(GalaxySelection.State.PrepToAppear);
			// Runs after PrepToAppear is set, so when the ship is still returning from a planet,
			// ActivateGalaxy overrides the state with ReturningFromPlanet.
			ActivateGalaxy(m_activeGalaxy, false);
			break;
		case UIScreen.eStatus.IGotPushedOn:
			HideAll();
			SetState(GalaxySelection.State.PrepToAppear);
			break;
		case UIScreen.eStatus.IGotPoppedOff:
			HideAll();
			break;
		case UIScreen.eStatus.SomeoneOnTopOfMe:
			HideAll();
			break;
		}
	}

	/// <summary>
	/// Effects here run once per entry into a state. Pause and crystal are disabled in PrepToAppear
	/// and TravelingToGalaxy and enabled in Idle; other states leave them as they were.
	/// </summary>
	void SetState(GalaxySelection.State destState)
	{
		m_currState = destState;
		switch (m_currState)
		{
		case GalaxySelection.State.PrepToAppear:
			m_pauseButton.controlIsEnabled = false;
			m_crystalButton.controlIsEnabled = false;
			break;
		case GalaxySelection.State.Appearing:
			// Totals are re-read on every Appearing, so scrap secured in levels since the last
			// visit is shown.
			int totalFlamingScrap = PlayerPrefs.GetInt("TotalValueOfFlamingCollectablesSecured");
			int totalScrap = PlayerPrefs.GetInt("TotalValueOfCollectablesSecured");
			m_scrapTotals.SetStats(totalScrap, totalFlamingScrap);
			m_scrapTotals.SetState(GalaxySelectScrapTotals.State.MovingOnscreen);
			m_pauseButton.Hide(false);
			m_crystalButton.Hide(false);
			m_shopButton.Hide(false);

			// Resets the slide-in and snaps the button to the offscreen Y, keeping its x and z.
			// OnUpdate then lerps it back up.
			m_shopButtonTimer = m_shopButtonMoveInTime;
			Vector3 startPos = new Vector3(m_shopButton.transform.position.x, m_shopOffscreenPos.transform.position.y, m_shopButton.transform.position.z);
			m_shopButton.Hide(false);
			m_shopButton.transform.position = startPos;
			break;
		// Falls straight through to Idle within the same call, so the state is Idle once SetState
		// returns.
		case GalaxySelection.State.LiteVersionReminder:
			if (!m_hasShownLiteVersion)
			{
				m_hasShownLiteVersion = true;
				ShowStoreReminder();
			}
			SetState(GalaxySelection.State.Idle);
			break;
		case GalaxySelection.State.Idle:
			m_pauseButton.controlIsEnabled = true;
			m_crystalButton.controlIsEnabled = true;
			break;
		case GalaxySelection.State.TravelingToGalaxy:
			HideAll();
			m_pauseButton.controlIsEnabled = false;
			m_crystalButton.controlIsEnabled = false;
			break;
		case GalaxySelection.State.TravelingToPlanet:
			HideAll();
			break;
		// Nothing to set up here, because SetupStarsButtons has already pushed the level select
		// screen.
		case GalaxySelection.State.SittingAtPlanet:
			break;
		case GalaxySelection.State.ReturningFromPlanet:
			HideAll();
			break;
		default:
			Debug.LogError("Unknown/unsupported state encountered!");
			break;
		}
	}

	void Update()
	{
		// Rotation runs on Unity's frame Update, independent of the UI delta passed to OnUpdate.
		m_activeGalaxy.UpdateRotation();
	}

	/// <summary>
	/// Each tick rebinds cameras if needed, updates child widgets, advances the state machine, and
	/// then updates any non-modal popup.
	/// </summary>
	public override void OnUpdate(float uiDT)
	{
		Camera guiCamera = Game.Instance().GetUIScreenManager().GetGUICamera();
		// The next-galaxy button's camera is used as the marker. When it differs, every listed
		// widget is moved to the new GUI camera together.
		if (guiCamera != m_nextGalaxyButton.m_parentObj.renderCamera)
		{
			m_nextGalaxyButton.SetCamera(guiCamera);
			m_prevGalaxyButton.SetCamera(guiCamera);

			m_scrapTotals.SetCamera(guiCamera);

			m_pauseButton.SetCamera(guiCamera);
			m_crystalButton.SetCamera(guiCamera);
			m_pauseCrystalPanelPlacement.SetCamera(guiCamera);
			
			m_shopButton.SetCamera(guiCamera);
		}
		
		m_nextGalaxyButton.OnUpdate(uiDT);
		m_prevGalaxyButton.OnUpdate(uiDT);

		m_scrapTotals.OnUpdate(uiDT);

		foreach (Star child in m_activeGalaxy.m_stars)
		{
			child.m_starButton.OnUpdate(uiDT);
		}

		switch (m_currState)
		{
		// PrepToAppear lasts exactly one tick: it re-activates the galaxy without a lerp and moves
		// on to Appearing.
		case GalaxySelection.State.PrepToAppear:
			ActivateGalaxy(m_activeGalaxy, false);
			SetState(GalaxySelection.State.Appearing);
			break;
		case GalaxySelection.State.Appearing:
			// A neighbour button blocks completion only when that neighbour exists. A missing
			// galaxy to the north or south does not hold Appearing open.
			bool haveBothTypesOfButtonsAppeared = true;
			if (null != m_activeGalaxy.m_galaxyToNorth && m_nextGalaxyButton.GetState() != GalaxySelectButton.State.Idle)
			{
				haveBothTypesOfButtonsAppeared = false;
			}
			if (null != m_activeGalaxy.m_galaxyToSouth && m_prevGalaxyButton.GetState() != GalaxySelectButton.State.Idle)
			{
				haveBothTypesOfButtonsAppeared = false;
			}
			
			m_shopButtonTimer = Mathf.Max(m_shopButtonTimer - uiDT, 0.0f);
			// With a move-in time of 0.5 and 0.2s elapsed, the timer is 0.3 and the lerp is 0.4,
			// so the button sits 40% of the way up. The timer is clamped at 0, so the lerp never
			// exceeds 1.
			float shopButtonLerpValue = 1.0f - (m_shopButtonTimer / m_shopButtonMoveInTime);
			Vector3 offscreenButtonPos = new Vector3(m_shopButton.transform.position.x, m_shopOffscreenPos.transform.position.y, m_shopButton.transform.position.z);
			Vector3 onscreenButtonPos = new Vector3(offscreenButtonPos.x, m_shopButtonDestYPos, offscreenButtonPos.z);
			m_shopButton.transform.position = Vector3.Lerp(offscreenButtonPos, onscreenButtonPos, shopButtonLerpValue);
			if (m_shopButtonTimer > 0.0f)
			{
				haveBothTypesOfButtonsAppeared = false;
			}
			
			if (haveBothTypesOfButtonsAppeared)
			{
				// The reminder is shown only when the normal pack is not owned and the levelSelect
				// pref equals 1. Otherwise the screen goes straight to Idle.
				if (!Game.Instance().GetPurchasesManager().HasNormalPack()
					&& PlayerPrefs.GetInt("levelSelect") == 1)
				{
					SetState(GalaxySelection.State.LiteVersionReminder);
				}
				else
				{
					SetState(GalaxySelection.State.Idle);
				}
			}
			break;
		case GalaxySelection.State.LiteVersionReminder:
			
			break;
		case GalaxySelection.State.Idle:
			
			break;
		case GalaxySelection.State.TravelingToGalaxy:
			// Waits for the camera lerp before showing buttons. If the main camera has no
			// LevelSelectCamera, the state does not advance.
			LevelSelectCamera levelSelectCam = Camera.mainCamera.GetComponent<LevelSelectCamera>();
			if (levelSelectCam && !levelSelectCam.IsLerpingToAnchor())
			{
				SetupActiveGalaxiesButtons();
				
				SetState(GalaxySelection.State.Appearing);
			}
			break;
		case GalaxySelection.State.TravelingToPlanet:
			if (!m_travelingSpaceship.IsTravelingToPlanet())
			{
				// Called once the ship arrives, so the level select screen opens after the flight
				// rather than before it.
				SetupStarsButtons();
				SetState(GalaxySelection.State.SittingAtPlanet);
			}
			break;
		case GalaxySelection.State.SittingAtPlanet:
			break;
		case GalaxySelection.State.ReturningFromPlanet:
			if (!m_travelingSpaceship.IsRetuningFromPlanet())
			{
				// Rebuilds the neighbour and star buttons once the ship is back, then replays the
				// appear sequence.
				SetupActiveGalaxiesButtons();
				
				SetState(GalaxySelection.State.Appearing);
			}
			break;
		default:
			Debug.LogError("Unknown/unsupported state encountered!");
			break;
		}
		
		UIScreenManager uiScreenManager = Game.Instance().GetUIScreenManager();
		// The non-modal popup is ticked from this screen, after the state machine.
		if (null != uiScreenManager && null != uiScreenManager.m_nonModalPopUp)
		{
			uiScreenManager.m_nonModalPopUp.OnUpdate(uiDT);
		}
	}

	/// <summary>
	/// The one-argument form always lerps. It is used by player travel and by the cheat delegates.
	/// </summary>
	public void ActivateGalaxy(Galaxy newGalaxy)
	{
		ActivateGalaxy(newGalaxy, true);
	}

	/// <summary>
	/// The camera anchor is set first so that both the lerp and the snap target it. With a lerp the
	/// state becomes TravelingToGalaxy; without one, the state is ReturningFromPlanet if the ship
	/// is returning, and otherwise buttons are set up now.
	/// </summary>
	public void ActivateGalaxy(Galaxy newGalaxy, bool lerpToDestination)
	{
		LevelSelectCamera levelSelectCam = Camera.mainCamera.GetComponent<LevelSelectCamera>();
		if (levelSelectCam)
		{
			levelSelectCam.SetCameraAnchor(newGalaxy.m_cameraAnchor.transform.position);
			if (lerpToDestination)
			{
				levelSelectCam.LerpToAnchor(m_timeBetweenGalaxies);
			}
			else
			{
				levelSelectCam.MoveToCameraAnchor();
			}
		}

		if (lerpToDestination)
		{
			m_travelingSpaceship.MoveToNewGalaxy(newGalaxy.m_shipAnchor.transform.position);
		} 
		else
		{
			m_travelingSpaceship.SetupAtNewGalaxy(newGalaxy.m_shipAnchor.transform.position);
		}

		// The old galaxy is kept so its star buttons can be hidden after m_activeGalaxy switches.
		Galaxy oldGalaxy = m_activeGalaxy;
		m_activeGalaxy = newGalaxy;

		m_nextGalaxyButton.SetState(GalaxySelectButton.State.Hidden);
		m_prevGalaxyButton.SetState(GalaxySelectButton.State.Hidden);
		if (null != oldGalaxy) 
		{
			foreach (Star child in oldGalaxy.m_stars)
			{
				child.m_starButton.SetState(StarSelectButton.State.Hidden);
			}
		}

		if (lerpToDestination)
		{
			SetState(GalaxySelection.State.TravelingToGalaxy);
		}
		else if (m_travelingSpaceship.IsRetuningFromPlanet())
		{
			SetState(GalaxySelection.State.ReturningFromPlanet);
		}
		else
		{
			SetupActiveGalaxiesButtons();
		}

		// Saved under the GameObject name, which is what FindGalaxyWithName matches in Start.
		PlayerPrefs.SetString("CurrentGalaxyName", newGalaxy.name);
	}

	/// <summary>
	/// Neighbour buttons are set up first, then star buttons with staggered delays. For example,
	/// three stars with a 0.1 step start at 0, 0.1 and 0.2.
	/// </summary>
	public void SetupActiveGalaxiesButtons()
	{
		SetupGalaxySelectButton(m_activeGalaxy.m_galaxyToNorth, m_nextGalaxyButton);
		SetupGalaxySelectButton(m_activeGalaxy.m_galaxyToSouth, m_prevGalaxyButton);
		if (null != m_activeGalaxy) 
		{
			float timeDelay = 0.0f;
			foreach (Star child in m_activeGalaxy.m_stars)
			{
				SetupStarSelectButton(m_activeGalaxy, child, timeDelay);
				timeDelay += m_starButtonAppearDelay;
			}
		}
	}

	/// <summary>
	/// Game receives the star's m_starName, while the GameObject name is saved because Start
	/// matches on that. With moveToPlanet the buttons wait until the ship arrives; without it, they
	/// are set up at once.
	/// </summary>
	public void ActivateStar(Star newStar, bool moveToPlanet)
	{
		Game.Instance().SetCurPlanetName(newStar.m_starName);

		PlayerPrefs.SetString("CurrentStarName", newStar.name);

		m_activeStar = newStar;

		if (moveToPlanet)
		{
			m_travelingSpaceship.MoveToPlanet(newStar.transform.position);

			SetState(GalaxySelection.State.TravelingToPlanet);
		}
		else
		{
			m_travelingSpaceship.StartInPlanet(newStar.transform.position);

			SetupStarsButtons();

			SetState(GalaxySelection.State.SittingAtPlanet);
		}
	}

	/// <summary>
	/// Copies the level names in array order and hands the list to Game. It then pushes the level
	/// select screen if one is set, and sets the bonus level name in either case.
	/// </summary>
	public void SetupStarsButtons()
	{
		List<string> levelNames = new List<string>();
		for (int i = 0; i < m_activeStar.m_levelData.Length; i++)
		{
			levelNames.Add(m_activeStar.m_levelData[i].m_levelToLoad);
		}

		Game.Instance().SetStarsLevelNames(ref levelNames);

		if (null == m_levelSelectScreen)
		{
			Debug.LogError("No level selection screen was set for this galaxy!");
		}
		else
		{
			m_levelSelectScreen.SetStar(m_activeStar);
			Game.Instance().GetUIScreenManager().PushScreen(m_levelSelectScreen);
		}
		Game.Instance().SetBonusLevelName(m_activeStar.m_bonusLevelName);
	}

	/// <summary>
	/// Only starts the ship flying from the star back to the galaxy's ship anchor. ActivateGalaxy
	/// enters ReturningFromPlanet when it finds the ship returning.
	/// </summary>
	public void DeactivateStar()
	{
		m_travelingSpaceship.ReturnFromPlanet(m_activeGalaxy.m_shipAnchor.transform.position, m_activeStar.transform.position);
	}

	/// <summary>
	/// Uses the scrap total that matches the star's type. The parent galaxy's threshold counts only
	/// when the galaxy uses the same type, and is 0 otherwise. For example, a star needing 50
	/// flaming scrap in a galaxy needing 200 normal scrap gets the flaming total and a parent
	/// threshold of 0.
	/// </summary>
	public void SetupStarSelectButton(Galaxy parentGalaxy, Star star, float delay)
	{
		StarSelectButton starButton = star.m_starButton;

		int totalJunkScore = 0;
		int junkThreshold = star.m_numJunkToUnlock;
		int parentGalaxyJunkThreshold = 0;
		if (star.m_requiresFlamingJunkToUnlock)
		{
			totalJunkScore = PlayerPrefs.GetInt("TotalValueOfFlamingCollectablesSecured");
			if (parentGalaxy.m_requiresFlamingJunkToUnlock)
			{
				parentGalaxyJunkThreshold = parentGalaxy.m_numJunkToUnlock;
			}
			else
			{
				parentGalaxyJunkThreshold = 0;
			}
		}
		else
		{
			totalJunkScore = PlayerPrefs.GetInt("TotalValueOfCollectablesSecured");
			if (parentGalaxy.m_requiresFlamingJunkToUnlock)
			{
				parentGalaxyJunkThreshold = 0;
			}
			else
			{
				parentGalaxyJunkThreshold = parentGalaxy.m_numJunkToUnlock;
			}
		}

		// Produces labels such as "3. " followed by the star name: the world number, a dot and a
		// space, then the name.
		string starName = star.m_worldNumber.ToString() + ". " + star.m_starName;
		starButton.SetStats(this, star, starName, junkThreshold, totalJunkScore, parentGalaxyJunkThreshold,
							m_starButtonScaleUpTime, m_starButtonFadeUpTime,
							m_starButtonMeterFillUpTime, m_starButtonMeterFadeUpTime, m_starButtonMeterFadeDownTime,
							m_starButtonMeterStartColor, m_starButtonMeterEndColor, m_starButtonMeterColorBehavior, delay);
		starButton.SetState(StarSelectButton.State.PrepWait);
	}

	/// <summary>
	/// A null neighbour just hides the button. Otherwise the active galaxy's threshold is the
	/// baseline only when it uses the same scrap type. For example, an active galaxy needing 100
	/// normal, a north galaxy needing 300 normal and 150 held give the stats 300, 150 and 100.
	/// </summary>
	void SetupGalaxySelectButton(Galaxy galaxy, GalaxySelectButton button)
	{
		if (null == galaxy)
		{
			button.SetState(GalaxySelectButton.State.Hidden);
		}
		else
		{
			int totalJunkScore = 0;
			int junkThreshold = galaxy.m_numJunkToUnlock;
			bool isFlamingJunkUnlock = galaxy.m_requiresFlamingJunkToUnlock;

			int activeGalaxyJunkThreshold = 0;
			if (isFlamingJunkUnlock)
			{
				totalJunkScore = PlayerPrefs.GetInt("TotalValueOfFlamingCollectablesSecured");
				if (m_activeGalaxy.m_requiresFlamingJunkToUnlock)
				{
					activeGalaxyJunkThreshold = m_activeGalaxy.m_numJunkToUnlock;
				}
				else
				{
					activeGalaxyJunkThreshold = 0;
				}
			}
			else
			{
				totalJunkScore = PlayerPrefs.GetInt("TotalValueOfCollectablesSecured");
				if (m_activeGalaxy.m_requiresFlamingJunkToUnlock)
				{
					activeGalaxyJunkThreshold = 0;
				}
				else
				{
					activeGalaxyJunkThreshold = m_activeGalaxy.m_numJunkToUnlock;
				}
			}
			
			button.SetStats(galaxy.name, junkThreshold, totalJunkScore, activeGalaxyJunkThreshold,
							m_buttonScaleUpTime, m_buttonFadeUpTime,
							m_meterFillUpTime, m_meterFadeUpTime, m_meterFadeDownTime,
							m_meterStartColor, m_meterEndColor, m_colorBehavior);
			button.SetState(GalaxySelectButton.State.DialogAppear);
		}
	}

	/// <summary>
	/// The locked and unlocked handlers behave the same, because AttemptToTravelToGalaxy makes the
	/// lock check itself.
	/// </summary>
	public void NorthButtonLockedHit()
	{
		AttemptToTravelToGalaxy(m_activeGalaxy.m_galaxyToNorth, CheatGalaxyNorthDelegate);
	}

	public void NorthButtonUnlockedHit()
	{
		AttemptToTravelToGalaxy(m_activeGalaxy.m_galaxyToNorth, CheatGalaxyNorthDelegate);
	}

	public void SouthButtonLockedHit()
	{
		AttemptToTravelToGalaxy(m_activeGalaxy.m_galaxyToSouth, CheatGalaxySouthDelegate);
	}

	public void SouthButtonUnlockedHit()
	{
		AttemptToTravelToGalaxy(m_activeGalaxy.m_galaxyToSouth, CheatGalaxySouthDelegate);
	}

	/// <summary>
	/// A null galaxy does nothing. An unpurchased galaxy shows the store dialog even when enough
	/// scrap is held. Otherwise the player travels if the total meets the need, and a shortfall
	/// dialog is shown if not; needing 300 with 150 held reports both numbers.
	/// </summary>
	void AttemptToTravelToGalaxy(Galaxy galaxy, GenericDialogResultDelegate cheatDelegate)
	{
		if (null != galaxy)
		{
			int totalJunkNeeded = galaxy.m_numJunkToUnlock;
			int scrapToUse = 0;
			if (galaxy.m_requiresFlamingJunkToUnlock)
			{
				scrapToUse = PlayerPrefs.GetInt("TotalValueOfFlamingCollectablesSecured");
			}
			else
			{
				scrapToUse = PlayerPrefs.GetInt("TotalValueOfCollectablesSecured");
			}
			
			if (!galaxy.IsPlayable())
			{
				// Developer builds get a third button, wired to the cheat delegate.
				GenericDialogBox.ButtonLayout buttonLayoutStyle = GenericDialogBox.ButtonLayout.TwinLargeVertical;
				if (Game.DeveloperFeaturesEnabled())
				{
					buttonLayoutStyle = GenericDialogBox.ButtonLayout.TripleLargeVertical;
				}
				
				UIScreenManager screenMan = Game.Instance().GetUIScreenManager();
				GenericDialogBox box = screenMan.m_genericDialogScreen;
				box.SetLayoutType(buttonLayoutStyle);
				box.SetTitleText("This Galaxy Is Not Purchased");
				box.SetBodyText("To unlock this galaxy, you must purchase it in the store. Do you want to go to the store now?");
				box.SetTinting(GenericDialogBox.Tinting.Purchase);
				box.SetButton0Delegate(GalaxyGoToStoreDelegate);
				box.SetButton1Delegate(GalaxyNotUnlockedDialogDelegate);
				if (Game.DeveloperFeaturesEnabled())
				{	
					box.SetButton2Delegate(cheatDelegate);
				}
				
				// Captions are set after the layout, so the loop covers exactly the buttons that
				// layout provides.
				int numButtons = box.GetNumButtonsForLayout();
				for (int index = 0; index < numButtons; index++)
				{
					CaptionButton button = box.GetButtonForIndex(index);
					if (index == 0) button.m_caption.Text = "GO TO STORE";
					else if (index == 1) button.m_caption.Text = "NOT YET...";
					else button.m_caption.Text = "DEV CHEAT";
				}
				screenMan.PushScreen(box);
			}
			else if (scrapToUse >= totalJunkNeeded)
			{
				ActivateGalaxy(galaxy);
			}
			else
			{
				// Normally a single OK button; developer builds add a second button that triggers
				// the cheat.
				GenericDialogBox.ButtonLayout buttonLayoutStyle = GenericDialogBox.ButtonLayout.SingleSmall;
				if (Game.DeveloperFeaturesEnabled())
				{
					buttonLayoutStyle = GenericDialogBox.ButtonLayout.TwinLargeVertical;
				}
				
				UIScreenManager screenMan = Game.Instance().GetUIScreenManager();
				GenericDialogBox box = screenMan.m_genericDialogScreen;
				box.SetLayoutType(buttonLayoutStyle);

				string genericDialogTitleText = "You Need More Scrap!";
				string scrapType = "Scrap";
				if (galaxy.m_requiresFlamingJunkToUnlock)
				{
					genericDialogTitleText = "You Need More Inferno Scrap!";
					scrapType = "Inferno Scrap";
				}

				box.SetTitleText(genericDialogTitleText);
				string genericDialogBodyText = "To unlock this galaxy, you need " + galaxy.m_numJunkToUnlock.ToString() +
											   " pieces of " + scrapType + ".\n" +
											   "You have " + scrapToUse.ToString() + " pieces.";
				box.SetBodyText(genericDialogBodyText);
				box.SetTinting(GenericDialogBox.Tinting.Warning);
				box.SetButton0Delegate(GalaxyNotUnlockedDialogDelegate);
				if (Game.DeveloperFeaturesEnabled())
				{	
					box.SetButton1Delegate(cheatDelegate);
				}
				
				int numButtons = box.GetNumButtonsForLayout();
				for (int index = 0; index < numButtons; index++)
				{
					CaptionButton button = box.GetButtonForIndex(index);
					if (index == 0) button.m_caption.Text = "OK";
					else button.m_caption.Text = "DEV CHEAT";
				}
				screenMan.PushScreen(box);
			}
		}
	}

	/// <summary>
	/// The mode is set before the push so the pause screen opens in its galaxy-selection form.
	/// </summary>
	public void OnPauseButtonHit()
	{
		UIScreenManager screenMan = Game.Instance().GetUIScreenManager();
		screenMan.m_pauseScreen.SetPauseScreenMode(PauseScreen.PauseScreenMode.GalaxySelection);

		screenMan.PushScreen(screenMan.m_pauseScreen);
	}

	void GalaxyGoToStoreDelegate(int buttonIndex)
	{
		ShowShopInterface();
	}
	
	/// <summary>
	/// Used for buttons that only dismiss the dialog.
	/// </summary>
	void GalaxyNotUnlockedDialogDelegate(int buttonIndex)
	{
		// Do nothing
	}
	
	/// <summary>
	/// Reads the neighbour when the button is clicked and travels with a lerp, skipping the scrap
	/// and purchase checks.
	/// </summary>
	void CheatGalaxyNorthDelegate(int buttonIndex)
	{
		ActivateGalaxy(m_activeGalaxy.m_galaxyToNorth);
	}
	
	void CheatGalaxySouthDelegate(int buttonIndex)
	{
		ActivateGalaxy(m_activeGalaxy.m_galaxyToSouth);
	}

	/// <summary>
	/// Back opens the pause menu only in Appearing and Idle, and is ignored in every other state.
	/// The method always returns false.
	/// </summary>
	public override bool HandleSystemEvent(SystemEvent evt)
	{		
		Type eventType = evt.GetType();
		if (eventType == typeof(SystemEvent_BackButtonPressed))
		{
			bool backOpensPauseMenu = false;
			switch (m_currState)
			{
			case GalaxySelection.State.PrepToAppear:
				backOpensPauseMenu = false;
				break;
			case GalaxySelection.State.Appearing:
				backOpensPauseMenu = true;
				break;
			case GalaxySelection.State.Idle:
				backOpensPauseMenu = true;
				break;
			case GalaxySelection.State.TravelingToGalaxy:
				backOpensPauseMenu = false;
				break;
			case GalaxySelection.State.TravelingToPlanet:
				backOpensPauseMenu = false;
				break;
			case GalaxySelection.State.SittingAtPlanet:
				backOpensPauseMenu = false;
				break;
			case GalaxySelection.State.ReturningFromPlanet:
				backOpensPauseMenu = false;
				break;
			default:
				backOpensPauseMenu = false;
				Debug.LogError("Unknown/unsupported state encountered!");
				break;
			}
			
			if (backOpensPauseMenu)
			{
				OnPauseButtonHit();
			}
		}
		
		return false;
	}

	void OnCrystalButtonHit()
	{
		OpenFeintControllerBasic.Instance().OpenDashboard();
	}

	public void OnShopButtonHit()
	{
		ShowShopInterface();
	}

	void ShowShopInterface()
	{
		// Loads and instantiates a new store prefab on each call, then pushes its StoreScreen
		// component.
		GameObject storePrefab = (GameObject)GameObject.Instantiate(Resources.Load("Framework/StoreScreen"));
		Game.Instance().GetUIScreenManager().PushScreen(storePrefab.GetComponent<StoreScreen>());
	}

	void StoreReminderGoToShop(int buttonIndex)
	{
		ShowShopInterface();
	}
	
	void StoreReminderNotNow(int buttonIndex)
	{
		//Do nothing
	}
	
	/// <summary>
	/// Entering Idle first re-enables the pause and crystal buttons before the reminder dialog is
	/// pushed on top.
	/// </summary>
	void ShowStoreReminder()
	{
		SetState(GalaxySelection.State.Idle);
		UIScreenManager screenMan = Game.Instance().GetUIScreenManager();
		GenericDialogBox box = screenMan.m_genericDialogScreen;
		box.SetTitleText("Go to Inertia Shop?");
		box.SetBodyText("Thank you for playing the free Lite version!  Would you like to go to the store to purchase the full version?");
		box.SetLayoutType(GenericDialogBox.ButtonLayout.TwinLargeVertical);
		box.SetTinting(GenericDialogBox.Tinting.Warning);
		
		// Captions are set after SetLayoutType so that indices 0 and 1 refer to that layout's two
		// buttons.
		box.GetButtonForIndex(0).m_caption.Text = "Inertia Shop!";
		box.GetButtonForIndex(1).m_caption.Text = "Not Yet...";
		
		box.SetButton0Delegate(StoreReminderGoToShop);
		box.SetButton1Delegate(StoreReminderNotNow);
		
		screenMan.PushScreen(box);
	}
}
