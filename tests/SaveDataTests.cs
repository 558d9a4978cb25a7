/*
 * Exercises SaveManager against PlayerPrefs, whose values outlive each SaveManager instance within
 * a test, and a SpawnPoint placing the main camera. Several checks build a new SaveManager to show
 * a value is read back from the prefs, not held in the instance.
 */
using System.Collections.Generic;
using CommonUnityTypes;
using UnityEngine;
using Xunit;

public class SaveDataTests : SceneTest
{
	[Fact]
	public void ControlSchemeReadsInvalidUntilSet()
	{
		SaveManager save = new SaveManager();
		// An unset scheme reads as CT_Invalid. A value set through one instance reads back from a
		// new one.
		Assert.Equal((int)ControlSchemeManager.ControlType.CT_Invalid, save.GetCurrentControlScheme());
		save.SetCurrentControlScheme(2);
		Assert.Equal(2, new SaveManager().GetCurrentControlScheme());
	}

	[Fact]
	public void MutingIsSavedAndSilencesTheListener()
	{
		SaveManager save = new SaveManager();
		// Muting also sets AudioListener.volume to 0, and unmuting sets it back to 1.
		save.SetMuteState(true);
		Assert.True(save.GetMuteState());
		Assert.Equal(0.0f, AudioListener.volume);
		save.SetMuteState(false);
		Assert.False(save.GetMuteState());
		Assert.Equal(1.0f, AudioListener.volume);
	}

	[Fact]
	public void BonusLevelUnlocksOnlyWhenEveryLevelIsComplete()
	{
		// The bonus level unlocks only when every listed level's "<name>CompletedStar" key holds
		// LS_Complete. A missing key or an LS_Incomplete value keeps it locked.
		List<string> levels = new List<string> { "Terra-1", "Terra-2" };
		PlayerPrefs.SetInt("Terra-1CompletedStar", (int)LevelMetaData.LevelState.LS_Complete);
		Assert.False(new SaveManager().IsBonusLevelUnlocked(levels));
		PlayerPrefs.SetInt("Terra-2CompletedStar", (int)LevelMetaData.LevelState.LS_Incomplete);
		Assert.False(new SaveManager().IsBonusLevelUnlocked(levels));
		PlayerPrefs.SetInt("Terra-2CompletedStar", (int)LevelMetaData.LevelState.LS_Complete);
		Assert.True(new SaveManager().IsBonusLevelUnlocked(levels));
	}

	[Fact]
	public void ClearingSaveDataKeepsPacksBoostsMuteAndControls()
	{
		PlayerPrefs.SetInt("TotalValueOfCollectablesSecured", 300);
		StartMap();
		SaveManager save = new SaveManager();
		Assert.Equal(300, save.GetTotalCollectableValue());
		Game.Instance().GetPurchasesManager().SetGameChunkPurchased((int)PurchaseManager.GameChunk.eInfernoPack, true);
		Game.Instance().GetPurchasesManager().SetGameChunkPurchased((int)PurchaseManager.GameChunk.eMagnetPack, true);
		save.SetMuteState(true);
		save.SetCurrentControlScheme(1);

		// Clearing zeroes the scrap total and removes the saved galaxy. The inferno pack stays
		// bought (GameChunkBought1 stays 1 while GameChunkBought0 stays 0), 6 magnets stay in the
		// inventory, and mute and control scheme survive.
		save.ClearSaveData();

		Assert.Equal(0, save.GetTotalCollectableValue());
		Assert.False(PlayerPrefs.HasKey("CurrentGalaxyName"));
		Assert.Equal(1, PlayerPrefs.GetInt("GameChunkBought1"));
		Assert.Equal(0, PlayerPrefs.GetInt("GameChunkBought0"));
		Assert.Equal(6, new InventoryManager().GetItemCount(InventoryItem.EItemType.Magnet));
		Assert.True(save.GetMuteState());
		Assert.Equal(1, save.GetCurrentControlScheme());
	}

	[Fact]
	public void SpawnPointKeepsItsPlaneAndPlacesTheCamera()
	{
		Camera.mainCamera = MapScene.Make<Camera>("MainCamera");
		CameraScrolling scrolling = Camera.mainCamera.gameObject.AddComponent<CameraScrolling>();
		SpawnPoint spawn = MapScene.Make<SpawnPoint>("spawn");
		spawn.m_spawnPointName = "Ledge_A";
		spawn.transform.position = new Vector3(4, 5, 6);
		spawn.transform.eulerAngles = new Vector3(0, 90, 0);
		spawn.m_spawnCameraSettings = new CameraSettings();
		// One frame lets the spawn point set itself up. Its name reads back in lower case. A yaw
		// of 90 gives a forward of (1, 0, 0), and the plane distance is minus the normal dotted
		// with the position: -(1 × 4) = -4.
		Engine.Step(0.1f);
		Assert.Equal("ledge_a", spawn.GetSpawnPointName());
		Assert.Equal(1.0f, spawn.GetPlane().normal.x, 4);
		Assert.Equal(-4.0f, spawn.GetPlane().distance, 4);

		// With no new settings, Spawn moves the camera to the spawn's x and y with z -1, and hands
		// the scrolling no settings. With new settings and no offsets, it passes over that same
		// settings object and leaves the camera where it was.
		spawn.Spawn();
		Assert.Equal(new Vector3(4, 5, -1), Camera.mainCamera.transform.position);
		Assert.Null(scrolling.GetCurrentCameraSettings());
		spawn.m_useNewCameraSettings = true;
		spawn.m_useCameraOffsets = false;
		Camera.mainCamera.transform.position = Vector3.zero;
		spawn.Spawn();
		Assert.Same(spawn.m_spawnCameraSettings, scrolling.GetCurrentCameraSettings());
		Assert.Equal(Vector3.zero, Camera.mainCamera.transform.position);
	}
}
