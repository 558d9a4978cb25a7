using UnityEngine;
using Xunit;

public class GameStartTests : SceneTest
{
	[Fact]
	public void MapStartsIdleAndShopTapShowsTheStore()
	{
		StartMap();
		Assert.IsType<GalaxySelection>(m_scene.TopScreen());
		Assert.Contains("[pause]\n", Shown());
		Assert.Contains("scrap: \"0\"", Shown());

		Assert.True(m_scene.Tap("shop"));
		Assert.IsType<StoreScreen>(m_scene.TopScreen());
		Assert.Contains("levelPackStatus: \"BUY!\"", Shown());
	}
}
