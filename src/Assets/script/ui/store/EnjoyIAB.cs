/*
 * Wraps GoogleIAB purchases and the recovery of paid but unconsumed purchases. Only the first
 * instance becomes myIAB, initializes the plugin and subscribes to the manager's events. A
 * purchase stores activeProductId, and the success event sends the purchase to Save2DB for
 * verification, then consumes it. queryInventory sends each returned purchase to Save2DB and
 * counts them down as funInventory or funInventoryFail is called back. When the count reaches
 * zero, it runs the stored callback, or ends the loading screen if there is none. User cancels and
 * other failures go to separate delegates.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Google Play 儲值 (IAB): 查詢未完成的交易, 購買, 結果交給伺服器驗證 (Save2DB)
/// </summary>
public class EnjoyIAB : MonoBehaviour {
	public delegate void OnTradeOk(string productId);

	private const int RESULT_USER_CANCELED = 1;

	public static EnjoyIAB myIAB;

	public string publicKey = string.Empty;	//Google Play 授權金鑰 (設定)

	public OnTradeOk funOk;
	public EnjoyParameters.OnCompleted funCancel;
	public EnjoyParameters.OnCompleted funTradeFail;

	private EnjoyParameters.OnCompleted inventoryCallback;
	private int inventoryChecking;
	private string activeProductId = string.Empty;

	void Awake () {
		// Later instances neither replace myIAB nor initialize the plugin again.
		if (myIAB == null) {
			myIAB = this;
			GoogleIAB.init(publicKey);
		}
	}

	void OnEnable () {
		// Only the singleton subscribes, so a duplicate instance never handles purchase events.
		if (myIAB != this) {
			return;
		}
		GoogleIABManager.queryInventorySucceededEvent += queryInventorySucceeded;
		GoogleIABManager.purchaseSucceededEvent += purchaseSucceeded;
		GoogleIABManager.purchaseFailedEvent += purchaseFailed;
	}

	void OnDisable () {
		GoogleIABManager.queryInventorySucceededEvent -= queryInventorySucceeded;
		GoogleIABManager.purchaseSucceededEvent -= purchaseSucceeded;
		GoogleIABManager.purchaseFailedEvent -= purchaseFailed;
	}

	void OnDestroy () {
		if (myIAB == this) {
			myIAB = null;
		}
	}

	/// <summary>
	/// 查詢已付款但未入帳的交易 (補單), 完成後執行callback
	/// </summary>
	public void queryInventory(EnjoyParameters.OnCompleted callback = null) {
		// Only one pending callback is kept, so a second query before the first finishes replaces
		// it.
		inventoryCallback = callback;
		// The SKUs queried are the productIds of this platform's cash items.
		ArrayList arryCash = BaseStoreItem.getCashItemByPlatform(Global.platform);
		string[] skus = new string[arryCash.Count];
		for (int i = 0; i < arryCash.Count; i++) {
			skus[i] = ((BaseStoreItem)arryCash[i]).productId;
		}
		GoogleIAB.queryInventory(skus);
	}

	public void purchaseProduct(string payId, string productId) {
		// The product id is remembered for purchaseSucceeded, which passes it to Save2DB.
		activeProductId = productId ?? string.Empty;
		GoogleIAB.purchaseProduct(payId);
	}

	/// <summary>
	/// 補單: 伺服器驗證成功並已入帳
	/// </summary>
	public void funInventory(string productId) {
		GoogleIAB.consumeProduct(productId);
		if (funOk != null) {
			funOk(productId);
		}
		// Each server answer, whether ok or failed, counts one purchase as checked.
		inventoryChecked();
	}

	/// <summary>
	/// 補單: 伺服器驗證失敗
	/// </summary>
	public void funInventoryFail() {
		inventoryChecked();
	}

	private void queryInventorySucceeded(List<GooglePurchase> purchases) {
		// With no purchases, the callback runs at once. Otherwise it waits for one server answer
		// per purchase.
		inventoryChecking = purchases.Count;
		if (inventoryChecking == 0) {
			inventoryFinished();
			return;
		}
		for (int i = 0; i < purchases.Count; i++) {
			Save2DB.checkIABInventory(purchases[i]);
		}
	}

	private void inventoryChecked() {
		// The guard stops extra answers from driving the count below zero or finishing twice.
		if (inventoryChecking > 0) {
			inventoryChecking--;
			if (inventoryChecking == 0) {
				inventoryFinished();
			}
		}
	}

	private void inventoryFinished() {
		EnjoyParameters.OnCompleted callback = inventoryCallback;
		// The callback is cleared before it is invoked, so a query started inside it can set a new
		// one.
		inventoryCallback = null;
		if (callback != null) {
			callback();
		} else {
			// With no callback, the loading screen is ended here.
			UiLoading.Ending(null);
		}
	}

	private void purchaseSucceeded(GooglePurchase purchase) {
		Save2DB.checkIABVerify(purchase, string.Empty, activeProductId);
		// The purchase is consumed right after it is handed to the server check, without waiting
		// for the answer.
		GoogleIAB.consumeProduct(purchase.productId);
	}

	private void purchaseFailed(string error, int response) {
		Debug.Log("purchaseFailed....." + error);
		// Response code 1 is treated as a user cancel. Any other code is a trade failure.
		if (response == RESULT_USER_CANCELED) {
			if (funCancel != null) {
				funCancel();
			}
		} else {
			if (funTradeFail != null) {
				funTradeFail();
			}
		}
	}
}
