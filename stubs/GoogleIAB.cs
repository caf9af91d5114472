// Stand-in for the store billing plug-in that UIManager_Lobby calls. No store is reached here: every
// purchase answers unpaid (purchaseFailedEvent) and nothing is credited. Only a test's own call may
// set paidForTest; nothing in the game, the example or a setting does.
using System;

public class GooglePurchase
{
	public string productId;
	public override string ToString() { return productId; }
}

public static class GoogleIABManager
{
	public static event Action billingSupportedEvent;
	public static event Action<string> billingNotSupportedEvent;
	public static event Action<GooglePurchase> purchaseSucceededEvent;
	public static event Action<string, int> purchaseFailedEvent;
	public static event Action<GooglePurchase> consumePurchaseSucceededEvent;
	public static event Action<string> consumePurchaseFailedEvent;

	internal static void Supported() { if (billingSupportedEvent != null) billingSupportedEvent(); }
	internal static void Succeeded(string sku) { if (purchaseSucceededEvent != null) purchaseSucceededEvent(new GooglePurchase { productId = sku }); }
	internal static void Failed(string error, int response) { if (purchaseFailedEvent != null) purchaseFailedEvent(error, response); }
	internal static void Consumed(string sku) { if (consumePurchaseSucceededEvent != null) consumePurchaseSucceededEvent(new GooglePurchase { productId = sku }); }
}

public static class GoogleIAB
{
	public static bool paidForTest;

	public static void init(string key) { GoogleIABManager.Supported(); }

	public static void purchaseProduct(string sku)
	{
		if (paidForTest) GoogleIABManager.Succeeded(sku);
		else GoogleIABManager.Failed("unpaid: no store here", 1);
	}

	public static void consumeProduct(string sku) { GoogleIABManager.Consumed(sku); }
}
