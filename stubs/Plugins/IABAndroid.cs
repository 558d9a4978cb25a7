// Stand-in for the store billing plug-in's calls. There is no store here: it answers unpaid. A purchase
// fails and a restore restores nothing, each answer coming a moment later through IABAndroidManager.
using UnityEngine;

public static class IABAndroid
{
	public static void init(string publicKey)
	{
		Debug.Log("IABAndroid : billing started");
	}

	public static void purchaseProduct(string productId)
	{
		IABAndroidManager.Answer(() => IABAndroidManager.RaisePurchaseFailed("unpaid: " + productId));
	}

	public static void restoreTransactions()
	{
		IABAndroidManager.Answer(() => IABAndroidManager.RaiseTransactionsRestored());
	}

	public static void stopBillingService()
	{
		Debug.Log("IABAndroid : billing stopped");
	}
}
