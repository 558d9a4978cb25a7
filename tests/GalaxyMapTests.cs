/*
 * Drives the galaxy map built by MapScene and checks the text from Describe, the type of screen on
 * top of the stack, and camera and ship positions. Each test starts from the state that SceneTest
 * resets. StartMap builds and settles the scene, but the first test calls Build itself so it can
 * watch the intro frame by frame. PlayerPrefs values such as scrap totals or the saved galaxy are
 * written before the map starts, so the start sees them. A Tap on a button that takes no tap fails
 * the test.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class GalaxyMapTests : SceneTest
{
	/// <summary>
	/// Galaxies are looked up by their display name, such as Home or Nebula, the same names the
	/// saved CurrentGalaxyName holds.
	/// </summary>
	Galaxy GalaxyNamed(string name)
	{
		return m_scene.m_galaxies[name];
	}

	[Fact]
	public void MapAppearsWithTotalsShopSlideAndStarsInTurn()
	{
		PlayerPrefs.SetInt("TotalValueOfCollectablesSecured", 120);
		PlayerPrefs.SetInt("TotalValueOfFlamingCollectablesSecured", 7);
		m_scene = MapScene.Build();
		// Two frames in, the shop button is still below the screen (y under zero) and pause shows
		// as disabled, so the intro is still running.
		m_scene.Step(2);
		Assert.True(m_scene.m_map.m_shopButton.transform.position.y < 0.0f);
		Assert.Contains("[pause] (disabled)", Shown());
		// Stepping one frame at a time until Terra's button shows, and then finding Mars's not yet
		// shown, proves the stars appear one after another.
		while (!Shown().Contains("[TerraButton]"))
		{
			m_scene.Step(1);
		}
		Assert.DoesNotContain("[MarsButton]", Shown());

		// Once settled, the shop button has slid up to y 40 and the totals show the saved 120 and
		// 7. With 120 scrap against the 100 the north galaxy needs, its meter shows width 100.0.
		// Pause is now listed with no disabled mark.
		m_scene.Settle();
		Assert.Equal(40.0f, m_scene.m_map.m_shopButton.transform.position.y);
		Assert.Contains("scrap: \"120\"\n  infernoScrap: \"7\"", Shown());
		Assert.Contains("northGalaxyCaption: \"Outer Rim\"", Shown());
		Assert.Contains("northGalaxyMeter: width 100.0", Shown());
		Assert.Contains("[MarsButton]", Shown());
		Assert.Contains("  [pause]\n  [dashboard]\n", Shown());
	}

	[Fact]
	public void GalaxyTapTravelsOrSaysWhatIsMissing()
	{
		// With no saved scrap, the north galaxy is refused. The dialog names the 100 needed
		// against the 0 held, and dialogButton0 closes it.
		StartMap();
		Tap("northGalaxy");
		Assert.Contains("\"You Need More Scrap!\"", Shown());
		Assert.Contains("you need 100 pieces of Scrap.\nYou have 0 pieces.", Shown());
		Tap("dialogButton0");

		// South is relative to the current galaxy: from Home it leads to Nebula, which needs
		// nothing here, so the camera and ship end at Nebula's anchors. From Nebula it leads to a
		// galaxy whose pack is not bought.
		Tap("southGalaxy");
		m_scene.Settle();
		Assert.Equal(GalaxyNamed("Nebula").m_cameraAnchor.position, Camera.mainCamera.transform.position);
		Assert.Equal(GalaxyNamed("Nebula").m_shipAnchor.position, m_scene.m_ship.transform.position);
		Assert.Contains("[VegaButton]", Shown());

		Tap("southGalaxy");
		Assert.Contains("\"This Galaxy Is Not Purchased\"", Shown());
		Assert.Contains("dialogButton1Caption: \"NOT YET...\"", Shown());
		// The "NOT YET..." button only closes the dialog, leaving the map on top, while
		// dialogButton0 of the same dialog opens the store.
		Tap("dialogButton1");
		Assert.IsType<GalaxySelection>(m_scene.TopScreen());
		Tap("southGalaxy");
		Tap("dialogButton0");
		Assert.IsType<StoreScreen>(m_scene.TopScreen());
	}

	[Fact]
	public void PurchaseIsCheckedBeforeScrapThenScrapBeforeTravel()
	{
		PlayerPrefs.SetInt("TotalValueOfFlamingCollectablesSecured", 5);
		PlayerPrefs.SetString("CurrentGalaxyName", "Nebula");
		StartMap();
		// Inferno scrap of 50 is well above the 10 that galaxy needs, so the refusal that follows
		// can only come from the missing pack.
		PlayerPrefs.SetInt("TotalValueOfFlamingCollectablesSecured", 50);
		Tap("southGalaxy");
		Assert.Contains("\"This Galaxy Is Not Purchased\"", Shown());
		Tap("dialogButton1");

		PlayerPrefs.SetInt("TotalValueOfFlamingCollectablesSecured", 5);
		// With the pack bought and 5 Inferno Scrap held against 10 needed, the refusal now comes
		// from the scrap check.
		Game.Instance().GetPurchasesManager().SetGameChunkPurchased((int)PurchaseManager.GameChunk.eInfernoPack, true);
		Tap("southGalaxy");
		Assert.Contains("\"You Need More Inferno Scrap!\"", Shown());
		Assert.Contains("you need 10 pieces of Inferno Scrap.\nYou have 5 pieces.", Shown());
	}

	[Fact]
	public void SavedGalaxyIsFoundNorthOrSouthOfTheDefaultElseTheDefaultIsUsed()
	{
		// Each pass resets the engine and unloads its scene, so no pass sees the saved galaxy or
		// scene of the one before.
		foreach (string saved in new[] { "Outer Rim", "Inferno Rift", "Nowhere" })
		{
			Engine.Reset();
			PlayerPrefs.SetString("CurrentGalaxyName", saved);
			StartMap();
			// The camera must start at the saved galaxy's anchor, or at Home's when the saved name
			// matches no galaxy.
			string expected = (saved == "Nowhere") ? "Home" : saved;
			Assert.Equal(GalaxyNamed(expected).m_cameraAnchor.position, Camera.mainCamera.transform.position);
			m_scene.Unload();
		}
	}

	[Fact]
	public void UnlockedPlanetOpensLevelSelectAndBackFliesHome()
	{
		StartMap();
		// Tapping Mars is accepted but leaves the map on top, whereas Terra sets the ship
		// travelling.
		Tap("MarsButton");
		Assert.IsType<GalaxySelection>(m_scene.TopScreen());

		Tap("TerraButton");
		Assert.True(m_scene.m_ship.IsTravelingToPlanet());
		m_scene.Settle();
		Assert.IsType<LevelSelectScreen>(m_scene.TopScreen());
		Assert.Contains("planetName: \"Terra\"", Shown());
		Assert.Contains("level1Caption: \"Terra-2\"", Shown());
		// On arrival the ship sits on the default galaxy's first star, the one Terra's button
		// belongs to.
		Assert.Equal(m_scene.m_map.m_defaultGalaxy.m_stars[0].transform.position, m_scene.m_ship.transform.position);

		// Back from level select flies the ship back to the galaxy's ship anchor and hides the
		// planet buttons during the flight. After landing, a dialog waits, and the planets return
		// only once dialogButton1 dismisses it and the map settles.
		m_scene.Back();
		Assert.True(m_scene.m_ship.IsRetuningFromPlanet());
		Assert.DoesNotContain("[TerraButton]", Shown());
		m_scene.Settle();
		Assert.Equal(m_scene.m_map.m_defaultGalaxy.m_shipAnchor.position, m_scene.m_ship.transform.position);
		Tap("dialogButton1");
		m_scene.Settle();
		Assert.Contains("[TerraButton]", Shown());
	}

	[Fact]
	public void PauseButtonOrBackKeyOnTheIdleMapShowsPause()
	{
		// The pause button opens pause and Back closes it. Back on the settled, idle map opens
		// pause again, and resume returns to the map.
		StartMap();
		Tap("pause");
		Assert.IsType<PauseScreen>(m_scene.TopScreen());
		m_scene.Back();
		Assert.IsType<GalaxySelection>(m_scene.TopScreen());
		m_scene.Settle();
		m_scene.Back();
		Assert.Contains("[resume]", Shown());
		Tap("resume");
		Assert.IsType<GalaxySelection>(m_scene.TopScreen());
	}

	[Fact]
	public void DashboardButtonOpensTheDashboard()
	{
		StartMap();
		// The dashboard tap here only writes a line to the console. Console.Out is captured around
		// the tap and restored in finally, so later tests keep their output even if the tap fails.
		TextWriter console = Console.Out;
		StringWriter log = new StringWriter();
		Console.SetOut(log);
		try
		{
			Tap("dashboard");
		}
		finally
		{
			Console.SetOut(console);
		}
		Assert.Contains("Dashboard : would open", log.ToString());
	}

	[Fact]
	public void LiteReminderShowsOnceAfterALevelSelectScreen()
	{
		StartMap();
		Assert.IsType<GalaxySelection>(m_scene.TopScreen());
		// On the first return from level select the reminder asks "Go to Inertia Shop?", and
		// accepting it opens the store. On the second return no dialog appears, so the map is on
		// top straight away.
		for (int visit = 0; visit < 2; ++visit)
		{
			Tap("TerraButton");
			m_scene.Settle();
			Tap("levelBack");
			m_scene.Settle();
			if (visit == 0)
			{
				Assert.Contains("dialogTitle: \"Go to Inertia Shop?\"", Shown());
				Tap("dialogButton0");
				Assert.IsType<StoreScreen>(m_scene.TopScreen());
				Tap("storeBack");
				m_scene.Settle();
			}
		}
		Assert.IsType<GalaxySelection>(m_scene.TopScreen());
	}

	[Fact]
	public void SecondStartReturnsToTheSavedGalaxyAndPlanet()
	{
		// The trip to Nebula and Vega is made and the scene unloaded without resetting prefs. A
		// fresh start must then reopen Vega's level select with the camera at Nebula.
		StartMap();
		Tap("southGalaxy");
		m_scene.Settle();
		Tap("VegaButton");
		m_scene.Settle();
		m_scene.Unload();

		StartMap();
		Assert.IsType<LevelSelectScreen>(m_scene.TopScreen());
		Assert.Contains("planetName: \"Vega\"", Shown());
		Assert.Equal(GalaxyNamed("Nebula").m_cameraAnchor.position, Camera.mainCamera.transform.position);
	}

	[Fact]
	public void CameraLerpEndsExactlyAtTheAnchor()
	{
		// The camera starts at zero and lerps to z 10 over one second. After 0.9 s it is at 9,
		// that is 0.9 × 10. The fourth 0.3 s step passes the one-second mark, and the camera must
		// stop exactly on the anchor rather than overshoot.
		LevelSelectCamera camera = MapScene.Make<LevelSelectCamera>("camera");
		camera.SetCameraAnchor(new Vector3(0, 0, 10));
		camera.LerpToAnchor(1.0f);
		for (int frame = 0; frame < 3; ++frame)
		{
			Engine.Step(0.3f);
		}
		Assert.Equal(9.0f, camera.transform.position.z, 4);
		Engine.Step(0.3f);
		Assert.False(camera.IsLerpingToAnchor());
		Assert.Equal(new Vector3(0, 0, 10), camera.transform.position);
	}
}
