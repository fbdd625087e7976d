// Plain stand-in for the App Store (StoreKit) plug-in: billing that never takes payment; every purchase ends cancelled.
using System;
using UnityEngine;

/// <summary>
/// The store's answers. An answer comes on a later frame, from a StoreKitManager object the purchase
/// creates (kept across scene loads), as the device's store answers asynchronously.
/// </summary>
public class StoreKitManager : MonoBehaviour
{
	public static event Action<string> purchaseSuccessful;   // product id
	public static event Action<string> purchaseCancelled;    // error text

	static StoreKitManager pending;
	string productId;

	internal static void Begin(string productId)
	{
		GameObject go = new GameObject("StoreKitManager");
		DontDestroyOnLoad(go);
		pending = (StoreKitManager)go.AddComponent(typeof(StoreKitManager));
		pending.productId = productId;
	}

	void Update()
	{
		if (pending == this) pending = null;
		Destroy(gameObject);
		if (productId != null && purchaseCancelled != null) purchaseCancelled("Purchase of " + productId + " cancelled");
		productId = null;
	}

	/// <summary>For tests only (the game never calls it): the purchase is paid. It raises purchaseSuccessful
	/// at once, and a purchase of this product still waiting for its answer is not cancelled.</summary>
	public static void PayForTest(string productId)
	{
		if (pending != null && pending.productId == productId) pending.productId = null;
		if (purchaseSuccessful != null) purchaseSuccessful(productId);
	}
}

/// <summary>Calls to the store.</summary>
public static class StoreKitBinding
{
	public static bool canMakePayments()
	{
		return true;
	}

	/// <summary>Asks to buy; the answer (always purchaseCancelled) comes on a later frame.</summary>
	public static void purchaseProduct(string productId, int quantity)
	{
		StoreKitManager.Begin(productId);
	}
}
