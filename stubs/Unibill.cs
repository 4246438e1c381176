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
/// The billing front. Purchase counts are kept in PlayerPrefs, as a store's purchase history
/// survives a restart.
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

	/// <summary>The products of the game's shop.</summary>
	static readonly List<PurchasableItem> items = new List<PurchasableItem>
	{
		new PurchasableItem("com.telnenor.gts.100coins"),
		new PurchasableItem("com.telnenor.gts.250coins"),
		new PurchasableItem("com.telnenor.gts.500coins"),
		new PurchasableItem("com.telnenor.gts.1000coins"),
		new PurchasableItem("com.telnenor.gts.2000coins"),
		new PurchasableItem("com.telnenor.gts.removeads"),
	};

	const string CountKey = "Unibill.PurchaseCount.";

	/// <summary>
	/// Adds any products given at run time to the shop's and raises onBillerReady.
	/// </summary>
	public static void Initialise(List<PurchasableItem> runtimeProducts)
	{
		if (runtimeProducts != null)
			items.AddRange(runtimeProducts);
		if (onBillerReady != null)
			onBillerReady(UnibillState.SUCCESS);
	}

	/// <summary>
	/// Asks for a purchase. Nothing is paid here, so a known product is answered with
	/// onPurchaseFailed.
	/// </summary>
	public static void initiatePurchase(string purchasableId, string developerPayload)
	{
		PurchasableItem item = Find(purchasableId);
		if (item == null)
		{
			Debug.Log("Unibiller: unknown product " + purchasableId);
			return;
		}
		Debug.Log("Unibiller: purchase of " + purchasableId + " not paid");
		if (onPurchaseFailed != null)
			onPurchaseFailed(item);
	}

	/// <summary>
	/// How many times the product was bought; 0 unless a purchase was completed.
	/// </summary>
	public static int GetPurchaseCount(string purchasableId)
	{
		return PlayerPrefs.GetInt(CountKey + purchasableId, 0);
	}

	/// <summary>
	/// Completes a purchase as a store would after payment: counts it and raises
	/// onPurchaseComplete. Only a test's own call may use this; the game never calls it.
	/// </summary>
	public static void CompletePurchaseForTest(string purchasableId)
	{
		PurchasableItem item = Find(purchasableId) ?? new PurchasableItem(purchasableId);
		PlayerPrefs.SetInt(CountKey + purchasableId, GetPurchaseCount(purchasableId) + 1);
		if (onPurchaseComplete != null)
			onPurchaseComplete(item);
	}

	static PurchasableItem Find(string id)
	{
		return items.Find(i => i.Id == id);
	}
}
