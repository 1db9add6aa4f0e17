// Stand-in for Prime31's GoogleIAB (the calls into Google Play billing). There is no Google Play
// here: billing answers unpaid. The inventory holds no purchase and every purchase fails with
// "billing unavailable"; the answers come through GoogleIABManager's events, as on a device.
public static class GoogleIAB {
	private const int BILLING_RESPONSE_RESULT_BILLING_UNAVAILABLE = 3;

	public static void init(string publicKey) {
	}

	public static void queryInventory(string[] skus) {
		GoogleIABManager.queryInventorySucceeded(new System.Collections.Generic.List<GooglePurchase>());
	}

	public static void purchaseProduct(string sku) {
		GoogleIABManager.purchaseFailed("Billing is not available", BILLING_RESPONSE_RESULT_BILLING_UNAVAILABLE);
	}

	public static void consumeProduct(string sku) {
	}
}
