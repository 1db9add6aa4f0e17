// Stand-in for Prime31's GooglePurchase (a purchase that Google Play billing reports).
public class GooglePurchase {
	public string productId;
	public string originalJson;
	public string signature;
	public string purchaseToken;
}
