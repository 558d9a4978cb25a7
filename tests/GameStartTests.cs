/*
 * Checks the map's idle start and how the back key and app pause travel down the stack of screens.
 * The screens used are recording screens that keep every event they are offered and answer with a
 * flag the test sets.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class GameStartTests : SceneTest
{
	/// <summary>
	/// Keeps every system event it is offered and returns m_handles; a false answer passes the
	/// event on to the screens beneath.
	/// </summary>
	public class RecordingScreen : UIScreen
	{
		public List<SystemEvent> m_events = new List<SystemEvent>();
		public bool m_handles;

		public override bool HandleSystemEvent(SystemEvent evt)
		{
			m_events.Add(evt);
			return m_handles;
		}
	}

	[Fact]
	public void MapStartsIdleAndShopTapShowsTheStore()
	{
		StartMap();
		Assert.IsType<GalaxySelection>(m_scene.TopScreen());
		Assert.Contains("  [pause]\n", Shown());
		Assert.Contains("scrap: \"0\"", Shown());

		Tap("shop");
		Assert.IsType<StoreScreen>(m_scene.TopScreen());
	}

	[Fact]
	public void BackKeyAndAppPauseGoDownTheScreensUntilOneHandlesThem()
	{
		StartMap();
		RecordingScreen beneath = MapScene.Make<RecordingScreen>("beneath");
		RecordingScreen top = MapScene.Make<RecordingScreen>("top");
		m_scene.m_screens.PushScreen(beneath);
		m_scene.m_screens.PushScreen(top);

		// Neither recording screen handles it, so back reaches top, then beneath, then the map,
		// which opens pause. The second Back goes to that pause screen and closes it without
		// reaching top.
		m_scene.Back();
		Assert.IsType<SystemEvent_BackButtonPressed>(Assert.Single(top.m_events));
		Assert.Single(beneath.m_events);
		// The map beneath both takes the back key to its pause menu.
		Assert.IsType<PauseScreen>(m_scene.TopScreen());
		m_scene.Back();

		// With top now handling events, beneath gets nothing more. Of the two pause calls, only
		// the one passing true adds an event at top, leaving it with two.
		top.m_handles = true;
		Engine.SendToAll("OnApplicationPause", true);
		Engine.SendToAll("OnApplicationPause", false);
		Assert.IsType<SystemEvent_OnAppPaused>(top.m_events[1]);
		Assert.Equal(2, top.m_events.Count);
		Assert.Single(beneath.m_events);
	}
}
