// Stand-in for Prime31's GoogleIABManager (the events by which Google Play billing answers).
// The raising methods stand for the device's answers; GoogleIAB raises only failures and an empty
// inventory. A test may call purchaseSucceeded itself to raise a purchase.
using System;
using System.Collections.Generic;

public static class GoogleIABManager {
	public static event Action<List<GooglePurchase>> queryInventorySucceededEvent;
	public static event Action<GooglePurchase> purchaseSucceededEvent;
	public static event Action<string, int> purchaseFailedEvent;

	internal static void queryInventorySucceeded(List<GooglePurchase> purchases) {
		if (queryInventorySucceededEvent != null) {
			queryInventorySucceededEvent(purchases);
		}
	}

	public static void purchaseSucceeded(GooglePurchase purchase) {
		if (purchaseSucceededEvent != null) {
			purchaseSucceededEvent(purchase);
		}
	}

	internal static void purchaseFailed(string error, int response) {
		if (purchaseFailedEvent != null) {
			purchaseFailedEvent(error, response);
		}
	}
}
