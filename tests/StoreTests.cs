/*
 * Drives the store opened from the map's shop button and the PurchaseManager behind it.
 * IABAndroidManager's static Raise methods answer a pending purchase as the billing service would,
 * and stepping frames lets the store react and close its dialog.
 */
using System;
using UnityEngine;
using Xunit;

public class StoreTests : SceneTest
{
	PurchaseManager Purchases()
	{
		return Game.Instance().GetPurchasesManager();
	}

	void OpenStore()
	{
		StartMap();
		Tap("shop");
	}

	[Fact]
	public void StoreShowsLiteLabelsAndSwitchesTabs()
	{
		OpenStore();
		// Unbought, the level pack is at state 0 with a blank caption and "BUY!", and boosts are
		// not shown. The tab button swaps the two lists, its label naming the list it would switch
		// to.
		Assert.Contains("[levelPack] state 0\n  levelPackCaption: \"\"\n  levelPackStatus: \"BUY!\"", Shown());
		Assert.Contains("infernoPackStatus: \"BUY!\"", Shown());
		Assert.Contains("magnetCount: \"x0\"", Shown());
		Assert.DoesNotContain("[magnet]", Shown());

		Tap("tab");
		Assert.Contains("tabLabel: \"Levels\"", Shown());
		Assert.Contains("[magnet]", Shown());
		Assert.DoesNotContain("[levelPack]", Shown());
		Tap("tab");
		Assert.Contains("tabLabel: \"Boosts\"", Shown());
		Assert.Contains("[levelPack]", Shown());
	}

	[Fact]
	public void BuyingIsAnsweredUnpaidAndTheDialogGoes()
	{
		OpenStore();
		Tap("levelPack");
		Assert.Contains("dialogTitle: \"Connecting...\"", Shown());
		// The dialog is modal: neither the back key nor the store's own buttons get past it.
		m_scene.Back();
		Assert.False(m_scene.Tap("storeBack"));
		Assert.IsType<GenericDialogBox>(m_scene.TopScreen());
		m_scene.Step(30);
		// With the billing manager in place, the request is answered unpaid within 30 frames. The
		// store comes back with the pack still for sale.
		Assert.IsType<StoreScreen>(m_scene.TopScreen());
		Assert.Contains("levelPackStatus: \"BUY!\"", Shown());
		Assert.False(Purchases().HasNormalPack());

		Tap("tab");
		Tap("magnet");
		Assert.Contains("dialogTitle: \"Connecting...\"", Shown());
		// While the dialog is up, the magnet button is hidden. Afterwards the magnet count is
		// still x0.
		Assert.DoesNotContain("[magnet]", Shown());
		m_scene.Step(30);
		Assert.IsType<StoreScreen>(m_scene.TopScreen());
		Assert.Contains("magnetCount: \"x0\"", Shown());
	}

	[Fact]
	public void OfflineBuyShowsNetworkUnavailable()
	{
		OpenStore();
		// With no network, buying shows a one-button "Network Unavailable" dialog, and no purchase
		// is left pending.
		Application.internetReachability = NetworkReachability.NotReachable;
		Tap("levelPack");
		Assert.Contains("dialogTitle: \"Network Unavailable\"", Shown());
		Assert.Contains("dialogButton0Caption: \"OK\"", Shown());
		Tap("dialogButton0");
		Assert.IsType<StoreScreen>(m_scene.TopScreen());
		Assert.False(Purchases().IsPurchasing());
	}

	[Fact]
	public void StoreBackReturnsToTheMap()
	{
		OpenStore();
		Tap("storeBack");
		// storeBack destroys the store rather than hiding it, and once the map settles its pause
		// button is shown again.
		Assert.IsType<GalaxySelection>(m_scene.TopScreen());
		Assert.Empty(UnityEngine.Object.FindObjectsOfType(typeof(StoreScreen)));
		m_scene.Settle();
		Assert.Contains("  [pause]\n", Shown());
	}

	[Fact]
	public void PaidLevelPackIsOwnedAndSaved()
	{
		OpenStore();
		Tap("levelPack");
		// A success for product "normal_pack" shows the pack as state 1 "Purchased" and sets
		// GameChunkBought0 to 1. A fresh PurchaseManager after Init(true) also reports it owned.
		IABAndroidManager.RaisePurchaseSucceeded("normal_pack");
		m_scene.Step(30);
		Assert.IsType<StoreScreen>(m_scene.TopScreen());
		Assert.Contains("[levelPack] state 1\n  levelPackCaption: \"\"\n  levelPackStatus: \"Purchased\"", Shown());
		Assert.Equal(1, PlayerPrefs.GetInt("GameChunkBought0"));
		PurchaseManager reloaded = new PurchaseManager();
		reloaded.Init(true);
		Assert.True(reloaded.HasNormalPack());
	}

	[Fact]
	public void PaidBoostPackAddsItsItems()
	{
		OpenStore();
		Tap("tab");
		Tap("tenPack");
		// A success for "consummablespack", bought through tenPack, adds 1 invincibility, 3
		// magnets, 4 force fields and 2 scrap multipliers, and the magnets are saved to the
		// inventory.
		IABAndroidManager.RaisePurchaseSucceeded("consummablespack");
		m_scene.Step(30);
		Assert.Contains("invincibilityCount: \"x1\"\n  magnetCount: \"x3\"\n  forceFieldCount: \"x4\"\n  scrapMultiplierCount: \"x2\"", Shown());
		Assert.Equal(3, new InventoryManager().GetItemCount(InventoryItem.EItemType.Magnet));
	}

	[Fact]
	public void UnansweredPurchaseEndsAfterTenSeconds()
	{
		OpenStore();
		// With the billing manager removed nothing answers. The request is still pending after 290
		// frames and has ended by 310, the limit the test name puts at ten seconds.
		UnityEngine.Object.Destroy(m_scene.m_game.GetComponent<IABAndroidManager>());
		Tap("levelPack");
		m_scene.Step(290);
		Assert.True(Purchases().IsPurchasing());
		Assert.Contains("dialogTitle: \"Connecting...\"", Shown());
		m_scene.Step(20);
		Assert.False(Purchases().IsPurchasing());
		Assert.IsType<StoreScreen>(m_scene.TopScreen());
		Assert.False(Purchases().HasNormalPack());
	}

	[Fact]
	public void CancelledPurchaseOwnsNothing()
	{
		OpenStore();
		Tap("infernoPack");
		// A cancel returns to the store on the next frame, with the inferno pack still for sale
		// and not owned.
		IABAndroidManager.RaisePurchaseCancelled("backed out");
		m_scene.Step(1);
		Assert.IsType<StoreScreen>(m_scene.TopScreen());
		Assert.Contains("infernoPackStatus: \"BUY!\"", Shown());
		Assert.False(Purchases().HasInfernoPack());
	}

	[Fact]
	public void FullVersionOwnsTheNormalPackFromInit()
	{
		PurchaseManager full = new PurchaseManager();
		// Init(false) owns the normal pack from the start, so it is not offered for sale, but the
		// inferno pack is still not owned.
		full.Init(false);
		Assert.True(full.HasNormalPack());
		Assert.False(full.GetIsChunkAvailableForPurchase(PurchaseManager.GameChunk.eNormalPack));
		Assert.False(full.HasInfernoPack());
	}

	[Fact]
	public void ShadowFingerIsUnavailableForAnHourAfterItsUse()
	{
		PurchaseManager purchases = new PurchaseManager();
		// Shadow finger is unavailable until bought, and again right after use. A new
		// PurchaseManager finds it available once the use time, saved field by field under the
		// ShadowFingerTime keys, lies 61 minutes back.
		Assert.False(purchases.IsShadowFingerAvailable());
		purchases.SetShadowFingerPurchased(true);
		Assert.True(purchases.IsShadowFingerAvailable());
		purchases.SetShadowFingerTime();
		Assert.False(purchases.IsShadowFingerAvailable());

		DateTime used = DateTime.Now.AddMinutes(-61);
		PlayerPrefs.SetInt("ShadowFingerTimeYear", used.Year);
		PlayerPrefs.SetInt("ShadowFingerTimeMonth", used.Month);
		PlayerPrefs.SetInt("ShadowFingerTimeDay", used.Day);
		PlayerPrefs.SetInt("ShadowFingerTimeHour", used.Hour);
		PlayerPrefs.SetInt("ShadowFingerTimeMinute", used.Minute);
		PlayerPrefs.SetInt("ShadowFingerTimeSecond", used.Second);
		Assert.True(new PurchaseManager().IsShadowFingerAvailable());
	}
}
