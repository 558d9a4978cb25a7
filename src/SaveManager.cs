/*
 * Wraps PlayerPrefs for the control scheme, the mute setting, the collectable total and
 * bonus-level unlocks, and provides a wipe that keeps purchases, inventory, mute and control
 * scheme.
 */
using UnityEngine;

using System.Collections.Generic;
using CommonUnityTypes;

//Manages data and load and save from file/storage
public class SaveManager
{
	public SaveManager ()
	{
	}

	// Set / get control scheme - used to set them before first load on reset of game data
	public void SetCurrentControlScheme(int schemeIn)
	{
		PlayerPrefs.SetInt("ControlScheme", schemeIn);
		PlayerPrefs.Save();
	}
	
	public int GetCurrentControlScheme()
	{
		// Returns CT_Invalid until a scheme has been stored.
		return PlayerPrefs.GetInt("ControlScheme", (int)ControlSchemeManager.ControlType.CT_Invalid);
	}
	
	public int GetTotalCollectableValue()
	{
	    return PlayerPrefs.GetInt("TotalValueOfCollectablesSecured");
	}
	public bool IsBonusLevelUnlocked( List<string> listIn )
	{
		// Every listed level must read LS_Complete from its "CompletedStar" key; an empty list
		// returns true.
		foreach (string levelName in listIn)
		{
            int starCompleted = PlayerPrefs.GetInt(levelName + "CompletedStar");
            if (starCompleted != (int)LevelMetaData.LevelState.LS_Complete )
			{
				return false;
			}
		}
		
		return true;
	}

	// Functions to set up the mute state for the system.
	public void SetMuteState(bool bMuted)
	{
		int muteStateAsInt = (bMuted == true) ? 1 : 0;
		PlayerPrefs.SetInt("AudioMuted", muteStateAsInt);
		PlayerPrefs.Save();

        // Applies the setting at once by setting the global listener volume to 0 or 1.
        if (bMuted)
        {
            AudioListener.volume = 0.0f;
        }
        else
        {
            AudioListener.volume = 1.0f;
        }
	}
	
	public bool GetMuteState()
	{
		int retrievedIntValue = PlayerPrefs.GetInt("AudioMuted", 0);
		return (retrievedIntValue == 0) ? false : true;
	}
	
	public void ClearSaveData()
	{
		PurchaseManager purchasesManager = Game.Instance().GetPurchasesManager();

		// Settings and purchases are captured before DeleteAll and written back after it; doing
		// these steps in the other order would lose them.
		int muted = PlayerPrefs.GetInt("AudioMuted");
		int controlScheme = PlayerPrefs.GetInt ("ControlScheme");
		
		purchasesManager.ReadChunksBought();
		
		PlayerPrefs.DeleteAll();

		purchasesManager.WriteChunksBought();
		Game.Instance().GetInventoryManager().SaveToPlayerPrefs();

		PlayerPrefs.SetInt("AudioMuted", muted);		
		PlayerPrefs.SetInt("ControlScheme", controlScheme);		
		PlayerPrefs.Save();
		
	}
	
}
