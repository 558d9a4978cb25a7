/*
 * Tracks which unlock packs are owned, which chunks are offered, and a one-hour cooldown on a
 * separate shadow finger purchase, all stored in PlayerPrefs. Purchase requests go to the StoreKit
 * held by Game; when StoreKit reports success it calls SetGameChunkPurchased, which either records
 * a permanent unlock or adds consumable items to the inventory. Init must run first, because it
 * builds the ownership and availability arrays from the saved values.
 */
using System;
using UnityEngine;

// Enum of all the pay packs to unlock chunks of the game.

public class PurchaseManager
{
    /// <summary>
    /// Values serve as array indices and as the suffix of the "GameChunkBought" PlayerPrefs keys,
    /// so they must stay contiguous from zero. eGameChunkCount sizes both arrays.
    /// </summary>
    public enum GameChunk
    {
        eInvalidChunk = -1,

        eNormalPack = 0,
        eInfernoPack = 1,
        eMagnetPack = 2,
        eScrapMultiplier = 3,
        eForceFieldBreaker = 4,
        eInvincibility = 5,
        eConsummablesPack = 6,

        eGameChunkCount = 7,
    };

    /// <summary>
    /// Set to true whenever a permanent pack changes; this class never clears it.
    /// </summary>
    private bool m_internalStateUpdated = false;
    public bool InternalStateUpdated
    {
        get { return m_internalStateUpdated; }
        set { m_internalStateUpdated = value; }
    }

    /// <summary>
    /// Together these build a one-hour TimeSpan (0 days, 1 hour, 0 minutes), which
    /// IsShadowFingerAvailable adds to the stored use time.
    /// </summary>
    private static int kShadowFingerUseDays = 0;
    private static int kShadowFingerUseHours = 1;
    private static int kShadowFingerUseMinutes = 0;
    private static TimeSpan kShadowFingerUseTimer = new TimeSpan(kShadowFingerUseDays, kShadowFingerUseHours, kShadowFingerUseMinutes);
    /// <summary>
    /// The use time is read from PlayerPrefs at most once, or set by SetShadowFingerTime, so later
    /// checks skip the PlayerPrefs reads.
    /// </summary>
    private bool m_HaveCachedShadowFingerTime;
    private DateTime m_CachedShadowFingerTime;

	private bool[] m_chunksBought;
    private bool[] m_chunkAvailableForPurchase;

    // Get/Set for the different purchase packs.
	public void SetGameChunkPurchased( int chunkIn, bool setIn)
	{
        // Only chunks below eMagnetPack, the normal and inferno packs, are permanent unlocks
        // stored as flags. Chunk 1, for example, writes the key "GameChunkBought1".
        if (chunkIn < (int)GameChunk.eMagnetPack)
        {
            m_chunksBought[chunkIn] = setIn;
            int setAsInt = setIn ? 1 : 0;

            PlayerPrefs.SetInt("GameChunkBought" + chunkIn, setAsInt);
            PlayerPrefs.Save();

            InternalStateUpdated = true;
        }
        else
        {
            // The remaining chunks are consumable bundles. Each call adds a fixed item count to
            // the inventory and ignores setIn, so buying the same bundle twice grants its items
            // twice.
            switch (chunkIn)
            {
                case (int)GameChunk.eMagnetPack:
                    {
                        Game.Instance().GetInventoryManager().AddItem(InventoryItem.EItemType.Magnet, 6);
                    }
                    break;
                case (int)GameChunk.eScrapMultiplier:
                    {
                        Game.Instance().GetInventoryManager().AddItem(InventoryItem.EItemType.ScrapMultiplier, 3);
                    }
                    break;
                case (int)GameChunk.eForceFieldBreaker:
                    {
                        Game.Instance().GetInventoryManager().AddItem(InventoryItem.EItemType.ForceFieldBreaker, 10);
                    }
                    break;
                case (int)GameChunk.eInvincibility:
                    {
                        Game.Instance().GetInventoryManager().AddItem(InventoryItem.EItemType.Invincibility, 2);
                    }
                    break;
                // The mixed bundle adds 3 magnets, 2 scrap multipliers, 4 force field breakers and
                // 1 invincibility.
                case (int)GameChunk.eConsummablesPack:
                    {
                        Game.Instance().GetInventoryManager().AddItem(InventoryItem.EItemType.Magnet, 3);
                        Game.Instance().GetInventoryManager().AddItem(InventoryItem.EItemType.ScrapMultiplier, 2);
                        Game.Instance().GetInventoryManager().AddItem(InventoryItem.EItemType.ForceFieldBreaker, 4);
                        Game.Instance().GetInventoryManager().AddItem(InventoryItem.EItemType.Invincibility, 1);
                    }
                    break;
                default:
                    {
                        Debug.Log("Attempted to purchase erroneous package");
                    }
                    break;
            }
        }
	}
	
	public bool GetGameChunkPurchased( int chunkIn )
	{
		return m_chunksBought[chunkIn];
	}

    public bool GetIsChunkAvailableForPurchase(GameChunk chunk)
    {
        return m_chunkAvailableForPurchase[(int)chunk];
    }

    /// <summary>
    /// Keys that were never written read as 0, so a fresh install owns nothing. The full version
    /// then marks the normal pack owned and takes it off sale; every other chunk stays on offer.
    /// </summary>
    public void Init( bool isLiteVersion)
    {
        int numberOfGameChunks = (int)GameChunk.eGameChunkCount;

        m_chunksBought = new bool[numberOfGameChunks];

        for (int chunkCounter = 0; chunkCounter < numberOfGameChunks; ++chunkCounter)
        {
            int retrievedIntValue = PlayerPrefs.GetInt("GameChunkBought" + chunkCounter, 0);
            m_chunksBought[chunkCounter] = (retrievedIntValue == 0) ? false : true;
        }

        if (!isLiteVersion)
        {
            m_chunksBought[(int)GameChunk.eNormalPack] = true;
        }

        m_chunkAvailableForPurchase = new bool[numberOfGameChunks];
        for (int i = 0; i < numberOfGameChunks; i++)
        {
            m_chunkAvailableForPurchase[i] = true;

        }

        if (!isLiteVersion)
        {
            m_chunkAvailableForPurchase[(int)GameChunk.eNormalPack] = false;
        }
    }
	
    public void PurchaseNormalPack()
	{
        if (m_chunkAvailableForPurchase[(int)GameChunk.eNormalPack])
		{
            Game.Instance().GetStoreKit().Purchase(GameChunk.eNormalPack);
		}
        else
        {
            if (Game.Instance().GetIsLiteVersion())
            {
            }
        }
	}

    /// <summary>
    /// Does nothing when no network is reachable.
    /// </summary>
    protected void OpenURL(string URL)
    {
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            Application.OpenURL(URL);
        }
    }
	
	public void PurchaseInfernoPack()
	{
        if (m_chunkAvailableForPurchase[(int)GameChunk.eInfernoPack])
		{
            Game.Instance().GetStoreKit().Purchase(GameChunk.eInfernoPack);
		}
	}
    
    /// <summary>
    /// Ignores any chunk that is not available for purchase. Ownership changes later, when StoreKit
    /// reports the result.
    /// </summary>
    public void Purchase(GameChunk chunkToPurchase)
    {
        if (m_chunkAvailableForPurchase[(int)chunkToPurchase])
        {
            Game.Instance().GetStoreKit().Purchase(chunkToPurchase);
        }
    }
	
	public bool IsPurchasing()
	{
		return Game.Instance().GetStoreKit().IsPurchasing();
	}
	public bool HasNormalPack()
	{
        return GetGameChunkPurchased((int)GameChunk.eNormalPack);
	}
	public bool HasInfernoPack()
	{
        return GetGameChunkPurchased((int)GameChunk.eInfernoPack);
	}

	public void SetShadowFingerPurchased(bool setIn)
	{
		int setAsInt = setIn ? 1 : 0;        
		PlayerPrefs.SetInt("ShadowFingerBought", setAsInt);
        PlayerPrefs.Save();
	}

	public bool GetShadowFingerPurchased()
	{
        // The default of 0 means not purchased when the key has never been written.
        int retrievedIntValue = PlayerPrefs.GetInt("ShadowFingerBought", 0);
		return (retrievedIntValue == 0) ? false : true;
	}

	public bool IsShadowFingerAvailable()
	{
		// Fail simple checks.
		if(!GetShadowFingerPurchased())
		{
			return false;
		}
		
		// Without a valid stored time the item counts as available. Otherwise the six stored
		// fields are rebuilt into a DateTime and cached.
		if (!m_HaveCachedShadowFingerTime)
		{
	        int timeIsValid = PlayerPrefs.GetInt("ShadowFingerTimeValid", 0);
			if (timeIsValid == 0)
			{
				return true;
			}

	        int year = PlayerPrefs.GetInt("ShadowFingerTimeYear");
	        int month = PlayerPrefs.GetInt("ShadowFingerTimeMonth");
	        int day = PlayerPrefs.GetInt("ShadowFingerTimeDay");	        
	        int hour = PlayerPrefs.GetInt("ShadowFingerTimeHour");
	        int minute = PlayerPrefs.GetInt("ShadowFingerTimeMinute");
			int second = PlayerPrefs.GetInt("ShadowFingerTimeSecond");
			
			m_HaveCachedShadowFingerTime = true;
			m_CachedShadowFingerTime = new DateTime( year, month, day, hour, minute, second);
		}
		
		// Becomes available once the one-hour window has passed. If it was used at 10:00 the
		// expiry is 11:00, so at 10:30 this returns false and at 11:01 it returns true. All times
		// are local, from DateTime.Now.
		DateTime shadowFingerExpiryTime = m_CachedShadowFingerTime.Add(kShadowFingerUseTimer);
		DateTime currentTime = System.DateTime.Now;
		
		if (shadowFingerExpiryTime < currentTime)
		{
			return true;
		}
		
		return false;
	}

    public void SetShadowFingerTime()
    {
        // Caches the current local time and stores each field plus the valid flag, which
        // IsShadowFingerAvailable checks before reading the fields.
        m_HaveCachedShadowFingerTime = true;
        m_CachedShadowFingerTime = System.DateTime.Now;

        PlayerPrefs.SetInt("ShadowFingerTimeYear", m_CachedShadowFingerTime.Year);
        PlayerPrefs.SetInt("ShadowFingerTimeMonth", m_CachedShadowFingerTime.Month);
        PlayerPrefs.SetInt("ShadowFingerTimeDay", m_CachedShadowFingerTime.Day);
        PlayerPrefs.SetInt("ShadowFingerTimeHour", m_CachedShadowFingerTime.Hour);
        PlayerPrefs.SetInt("ShadowFingerTimeMinute", m_CachedShadowFingerTime.Minute);
        PlayerPrefs.SetInt("ShadowFingerTimeSecond", m_CachedShadowFingerTime.Second);
        PlayerPrefs.SetInt("ShadowFingerTimeValid", 1);
    }

    public void ReadChunksBought()
    {
    }

    public void WriteChunksBought()
    {
        // Writes every flag from memory, including the slots of consumable chunks, without calling
        // PlayerPrefs.Save. ClearSaveData uses it to restore ownership after deleting all keys and
        // then saves.
        int numberOfGameChunks = (int)GameChunk.eGameChunkCount;
		for( int chunkCounter = 0; chunkCounter < numberOfGameChunks; ++chunkCounter )
		{
            int valueToSet = (m_chunksBought[chunkCounter]) ? 1 : 0;
            PlayerPrefs.SetInt("GameChunkBought" + chunkCounter, valueToSet);
		}
    }
}
