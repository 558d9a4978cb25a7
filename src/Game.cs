using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The game's start: on the scene's first object. It creates the input, purchase and inventory
/// managers when it wakes, ticks the input every frame and hands the phone's back key and app pauses
/// to the screens.
/// </summary>
public class Game : MonoBehaviour
{
	public StoreKit m_storeKit;
	public UIScreenManager m_uiScreenManager;

	private static Game m_instance;

	private GameInputManager m_gameInputManager;
	private PurchaseManager m_purchasesManager;
	private InventoryManager m_inventoryManager;

	// This is the lite build.
	private bool m_isLiteVersion = true;

	private string m_curPlanetName;
	private List<string> m_starsLevelNames = new List<string>();
	private string m_bonusLevelName;

	public static Game Instance()
	{
		return m_instance;
	}

	/// <summary>
	/// The DEV CHEAT buttons skip the purchase and scrap checks, so they exist only in a build made
	/// with DEVELOPER_FEATURES defined.
	/// </summary>
	public static bool DeveloperFeaturesEnabled()
	{
#if DEVELOPER_FEATURES
		return true;
#else
		return false;
#endif
	}

	void Awake()
	{
		m_instance = this;

		m_gameInputManager = new GameInputManager();
		m_gameInputManager.Init();

		m_purchasesManager = new PurchaseManager();
		m_purchasesManager.Init(m_isLiteVersion);

		m_inventoryManager = new InventoryManager();
	}

	void Update()
	{
		m_gameInputManager.Update();

		// Escape is the phone's back key.
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			m_uiScreenManager.HandleSystemEvent(new SystemEvent_BackButtonPressed());
		}
	}

	void OnApplicationPause(bool pause)
	{
		if (pause)
		{
			m_uiScreenManager.HandleSystemEvent(new SystemEvent_OnAppPaused());
		}
	}

	/// <summary>
	/// The listeners skipped registering while the level loaded, so each is told the level started.
	/// </summary>
	void OnLevelWasLoaded()
	{
		m_gameInputManager.OnLevelStartPre();

		foreach (GameInputListener listener in FindObjectsOfType(typeof(GameInputListener)))
		{
			listener.gameObject.SendMessage("OnLevelStart", null, SendMessageOptions.DontRequireReceiver);
		}
	}

	public GameInputManager GetGameInputManager()
	{
		return m_gameInputManager;
	}

	public PurchaseManager GetPurchasesManager()
	{
		return m_purchasesManager;
	}

	public InventoryManager GetInventoryManager()
	{
		return m_inventoryManager;
	}

	public StoreKit GetStoreKit()
	{
		return m_storeKit;
	}

	public UIScreenManager GetUIScreenManager()
	{
		return m_uiScreenManager;
	}

	public bool GetIsLiteVersion()
	{
		return m_isLiteVersion;
	}

	/// <summary>
	/// In play while one of the current planet's levels, or its bonus level, is loaded.
	/// </summary>
	public bool IsInGameMode()
	{
		string level = Application.loadedLevelName;
		return level != null && (m_starsLevelNames.Contains(level) || level == m_bonusLevelName);
	}

	public void SetCurPlanetName(string planetName)
	{
		m_curPlanetName = planetName;
	}

	public void SetStarsLevelNames(ref List<string> levelNames)
	{
		m_starsLevelNames = levelNames;
	}

	public void SetBonusLevelName(string levelName)
	{
		m_bonusLevelName = levelName;
	}
}
