// Stand-in for the Unibill in-app billing add-on (Unibiller, PurchasableItem, UnibillState).
// No store is reached: every purchase asked for answers unpaid (onPurchaseFailed). Only a test's
// own call to CompletePurchaseForTest completes one.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// How the biller came up.
/// </summary>
public enum UnibillState
{
	SUCCESS
}

/// <summary>
/// A product the store sells, by its id.
/// </summary>
public class PurchasableItem
{
	public string Id { get; private set; }

	public PurchasableItem(string id)
	{
		Id = id;
	}
}

/// <summary>
/// The billing front. Purchase counts are kept in its own memory, apart from the game's
/// preferences, so no saved setting stands for a payment.
/// </summary>
public static class Unibiller
{
	// Restores and cancellations never happen here; the game still subscribes to them.
#pragma warning disable CS0067
	public static event Action<UnibillState> onBillerReady;
	public static event Action<bool> onTransactionsRestored;
	public static event Action<PurchasableItem> onPurchaseComplete;
	public static event Action<PurchasableItem> onPurchaseFailed;
	public static event Action<PurchasableItem> onPurchaseCancelled;
#pragma warning restore CS0067

	static readonly Dictionary<string, int> purchaseCounts = new Dictionary<string, int>();

	/// <summary>
	/// Raises onBillerReady; the products given at run time are not needed here.
	/// </summary>
	public static void Initialise(List<PurchasableItem> runtimeProducts)
	{
		if (onBillerReady != null)
			onBillerReady(UnibillState.SUCCESS);
	}

	/// <summary>
	/// Asks for a purchase. Nothing is paid here, so it is answered with onPurchaseFailed.
	/// </summary>
	public static void initiatePurchase(string purchasableId, string developerPayload)
	{
		Debug.Log("Unibiller: purchase of " + purchasableId + " not paid");
		if (onPurchaseFailed != null)
			onPurchaseFailed(new PurchasableItem(purchasableId));
	}

	/// <summary>
	/// How many times the product was bought; 0 unless a purchase was completed.
	/// </summary>
	public static int GetPurchaseCount(string purchasableId)
	{
		int count;
		return purchaseCounts.TryGetValue(purchasableId, out count) ? count : 0;
	}

	/// <summary>
	/// Completes a purchase as a store would after payment: counts it and raises
	/// onPurchaseComplete. Only a test's own call may use this; the game never calls it.
	/// </summary>
	public static void CompletePurchaseForTest(string purchasableId)
	{
		purchaseCounts[purchasableId] = GetPurchaseCount(purchasableId) + 1;
		if (onPurchaseComplete != null)
			onPurchaseComplete(new PurchasableItem(purchasableId));
	}
}
