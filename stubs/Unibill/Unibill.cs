// Stand-in for the Unibill billing plugin (not the plugin): unpaid, so a purchase fails; nothing restores.
using System;
using UnityEngine;

public enum UnibillState { } // no caller names a value

public class PurchasableItem
{
	public readonly string Id;
	internal PurchasableItem(string id) { Id = id; }
}

public static class Unibiller
{
	// Set only by tests: a purchase then completes instead of failing.
	public static bool completeForTests;
	public static event Action<PurchasableItem> onPurchaseComplete, onPurchaseFailed, onPurchaseCancelled;
	public static event Action<bool> onTransactionsRestored;

	public static void initiatePurchase(string id)
	{
		Debug.Log("[billing] purchase " + id + (completeForTests ? ": done (test)" : ": failed, unpaid"));
		PurchasableItem item = new PurchasableItem(id);
		if (completeForTests) onPurchaseComplete?.Invoke(item);
		else onPurchaseFailed?.Invoke(item);
	}
	public static void restoreTransactions() { Debug.Log("[billing] restore: nothing"); onTransactionsRestored?.Invoke(true); }
}
