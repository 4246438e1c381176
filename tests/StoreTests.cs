/*
 * Tests drive the social sign-in controller and the shop's purchases through a built scene, then
 * check sprites, sounds, log lines, saved preferences and analytics events. Social and Shop reset
 * shared static state before building, so one test's logins, subscriptions and purchase counts
 * never reach the next. Buy sends OnClick to a grid item's button. CompletePurchaseForTest then
 * finishes a purchase and fires the store's subscribed handlers. The asked list collects ids
 * reported through the purchase-failed event, so a click that is never completed shows up there.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>Social sign-in and invites, and the in-app purchases.</summary>
public class StoreTests : EngineTest
{
	/// <summary>
	/// Prefix shared by every product id; tests append the suffix, e.g. Product + "250coins".
	/// </summary>
	const string Product = "com.telnenor.gts.";

	/// <summary>Product ids the billing stand-in was asked for (and answered unpaid).</summary>
	readonly List<string> asked = new List<string>();

	/// <summary>
	/// The built scene with the sign-in button's sprite, the button (apart) and the controller,
	/// signed in or out, after its first frame.
	/// </summary>
	static ScoreFBController Social(bool loggedIn)
	{
		// Logging out first means a login left by an earlier test never carries over, so only the
		// flag sets the starting state.
		FB.Logout();
		if (loggedIn) FB.Login("email", null);
		// With no recipients an invite dialog returns with nobody chosen, which the first test
		// relies on.
		FB.DialogRecipients = null;
		// Cleared so the log-line checks see only this test's output.
		Debug.lines.Clear();
		GameScene.Build();
		Engine.BeginLoad();
		// The sprite and button are assigned before EndLoad and the single 1/60 s step, so both
		// are set when the controller's first frame runs.
		ScoreFBController fb = MenuKit.Add<ScoreFBController>("FBScores", MenuKit.Anchor);
		fb.signInSprite = MenuKit.Add<UISprite>("SignInSprite", fb.transform);
		fb.signInButton = MenuKit.Add<UIButton>("SignInButton", fb.transform);
		Engine.EndLoad();
		Engine.Step(1f / 60);
		return fb;
	}

	/// <summary>
	/// Pairs the sprite name with the button's normal sprite so a test asserts that both show the
	/// same state.
	/// </summary>
	static string[] SignIn(ScoreFBController fb)
	{
		return new[] { fb.signInSprite.spriteName, fb.signInButton.normalSprite };
	}

	/// <summary>
	/// The built scene with the shop: a panel, its grid of five coin packs and the remove-ads item,
	/// each with its buy button, and the store on the panel. The billing events and purchase counts
	/// start empty and the store subscribes once, as on a fresh install.
	/// </summary>
	UnibillInAppPurchases Shop(params string[] completedBefore)
	{
		// Puts the store's static once flag back to true, so the store built below subscribes to
		// billing events.
		UnibillInAppPurchases.once = true;
		// Through reflection, every private static delegate on Unibiller is nulled, dropping
		// earlier handlers, and every static Dictionary<string, int> of counts is emptied.
		foreach (FieldInfo f in typeof(Unibiller).GetFields(BindingFlags.Static | BindingFlags.NonPublic))
			if (typeof(Delegate).IsAssignableFrom(f.FieldType)) f.SetValue(null, null);
			else if (f.GetValue(null) is Dictionary<string, int> counts) counts.Clear();
		// These purchases complete before any store exists; the store picks them up when it
		// starts, as RestoredRemoveAdsDropsItemOnce shows.
		foreach (string id in completedBefore) Unibiller.CompletePurchaseForTest(id);
		Unibiller.onPurchaseFailed += item => asked.Add(item.Id);
		GameScene.Build();
		Engine.BeginLoad();
		GameObject panel = MenuKit.Obj("Shop", MenuKit.Anchor);
		panel.AddComponent<UIPanel>();
		Transform grid = MenuKit.Add<UIGrid>("Grid", panel.transform).transform;
		// A button's product comes from its parent's name, and ShopItem_7 is the remove-ads item,
		// so the grid starts with six children.
		foreach (string item in new[] { "InApp_Item_1", "InApp_Item_2", "InApp_Item_3", "InApp_Item_4", "InApp_Item_5", "ShopItem_7" })
			MenuKit.Add<UnibillBuyButton>("Buy", MenuKit.Obj(item, grid).transform);
		UnibillInAppPurchases store = panel.AddComponent<UnibillInAppPurchases>();
		store.coins = MenuKit.Add<UILabel>("Coins", panel.transform);
		store.removeAds = grid.Find("ShopItem_7").gameObject;
		Engine.EndLoad();
		Engine.Step(1f / 60);
		return store;
	}

	static void Buy(UnibillInAppPurchases store, string item)
	{
		store.transform.Find("Grid/" + item + "/Buy").gameObject.SendMessage("OnClick");
	}

	[Fact]
	public void SignInReadsStateAndInviteAfterLogin()
	{
		ScoreFBController fb = Social(false);
		// Waits until the controller has written a sprite name before reading the state.
		MenuKit.UntilPinged(() => fb.signInSprite.spriteName != "");
		Assert.Equal(new[] { "signin", "signin" }, SignIn(fb));

		// Inviting while signed out logs in first, which flips both sprites to signout.
		fb.InviteClicked();
		Assert.True(FB.IsLoggedIn);
		Assert.Equal(new[] { "signout", "signout" }, SignIn(fb));
		// Nobody chosen in the dialog: the request comes back cancelled.
		Assert.Equal(new[] { "ScreenSlideIn", "ScreenSlideOut" }, MenuKit.Sounds());
		Assert.Contains("Request cancelled", Debug.lines);
	}

	[Fact]
	public void LoginStateAtStartAndLoginToggles()
	{
		ScoreFBController fb = Social(true);
		MenuKit.UntilPinged(() => fb.signInSprite.spriteName != "");
		Assert.Equal(new[] { "signout", "signout" }, SignIn(fb));

		fb.LoginClicked();
		Assert.False(FB.IsLoggedIn);
		Assert.Equal(new[] { "signin", "signin" }, SignIn(fb));
		fb.LoginClicked();
		Assert.True(FB.IsLoggedIn);
		Assert.Equal(new[] { "signout", "signout" }, SignIn(fb));
		// Two login toggles give two slide-in sounds and no slide-out.
		Assert.Equal(new[] { "ScreenSlideIn", "ScreenSlideIn" }, MenuKit.Sounds());
	}

	[Fact]
	public void SentInviteParsedWithoutSlideOut()
	{
		ScoreFBController fb = Social(true);
		// One chosen recipient makes the request count as sent.
		FB.DialogRecipients = new[] { "amy" };
		fb.InviteClicked();
		Assert.Contains("Request sent", Debug.lines);
		Assert.DoesNotContain("Request cancelled", Debug.lines);
		Assert.Equal(new[] { "ScreenSlideIn" }, MenuKit.Sounds());
	}

	[Fact]
	public void BuyAsksParentsProductUnpaidThenCompleted()
	{
		PlayerPrefs.SetInt("TotalCoins", 40);
		UnibillInAppPurchases store = Shop();
		Buy(store, "InApp_Item_2");
		Assert.Equal(new[] { Product + "250coins" }, asked);
		// A frame passes to show that an unanswered request changes neither the saved total nor
		// the label.
		Engine.Step(1f / 60);
		Assert.Equal(40, PlayerPrefs.GetInt("TotalCoins"));
		Assert.Equal("0,000,040", store.coins.text);

		// Completing it adds the pack: 40 + 250 = 290, shown zero-padded to nine digits with
		// commas.
		Unibiller.CompletePurchaseForTest(Product + "250coins");
		Assert.Equal(290, PlayerPrefs.GetInt("TotalCoins"));
		Assert.Equal("0,000,290", store.coins.text);
		Assert.Equal("Purchases: 250 coins", GA.Events.Last().Name);
	}

	[Theory]
	[InlineData("InApp_Item_1", "100coins")]
	[InlineData("InApp_Item_3", "500coins")]
	[InlineData("InApp_Item_4", "1000coins")]
	[InlineData("InApp_Item_5", "2000coins")]
	[InlineData("ShopItem_7", "removeads")]
	public void BuyButtonAsksItsParentsProduct(string item, string product)
	{
		UnibillInAppPurchases store = Shop();
		Buy(store, item);
		Assert.Equal(new[] { Product + product }, asked);
	}

	[Theory]
	[InlineData("100coins", 100, 59)]
	[InlineData("500coins", 500, 239)]
	[InlineData("1000coins", 1000, 499)]
	[InlineData("2000coins", 2000, 949)]
	public void CompletedPackAddsItsCoins(string product, int coins, int pence)
	{
		PlayerPrefs.SetInt("TotalCoins", 7);
		Shop();
		Unibiller.CompletePurchaseForTest(Product + product);
		Assert.Equal(7 + coins, PlayerPrefs.GetInt("TotalCoins"));
		// The analytics value is the price in pence as a float, e.g. 59 for the 100-coin pack.
		Assert.Equal((float)pence, GA.Events.Last().Value);
	}

	[Fact]
	public void CompletedRemoveAdsDropsItemKeepsCoins()
	{
		PlayerPrefs.SetInt("TotalCoins", 7);
		// A count written into the preferences by hand is no purchase.
		PlayerPrefs.SetInt("Unibill.PurchaseCount." + Product + "removeads", 1);
		UnibillInAppPurchases store = Shop();
		GameObject item = store.removeAds;
		Transform grid = item.transform.parent;
		// The store ignores the hand-written count: RemoveAds stays 0 and all six items remain.
		Assert.Equal(0, PlayerPrefs.GetInt("RemoveAds"));
		Assert.Equal(6, grid.childCount);
		Unibiller.CompletePurchaseForTest(Product + "removeads");
		Assert.Equal(1, PlayerPrefs.GetInt("RemoveAds"));
		Assert.Equal(5, grid.childCount);
		// The child count drops at once, but the item is destroyed only after the next frame, so
		// the null check follows this step.
		Engine.Step(1f / 60);
		Assert.True(item == null);
		Assert.Equal(7, PlayerPrefs.GetInt("TotalCoins"));
	}

	[Theory]
	[InlineData(0, 5)]
	[InlineData(1, 6)]
	public void RestoredRemoveAdsDropsItemOnce(int removedBefore, int itemsLeft)
	{
		PlayerPrefs.SetInt("RemoveAds", removedBefore);
		UnibillInAppPurchases store = Shop(Product + "removeads");
		Assert.Equal(1, PlayerPrefs.GetInt("RemoveAds"));
		// When RemoveAds was already 1, the restored purchase leaves all six items; from 0 it sets
		// the flag and removes the item, leaving five.
		Assert.Equal(itemsLeft, store.transform.Find("Grid").childCount);
	}

	[Fact]
	public void SecondStoreDoesNotSubscribeAgain()
	{
		Shop();
		MenuKit.Obj("Shop2", MenuKit.Anchor).AddComponent<UnibillInAppPurchases>();
		// The second store must not add its own handler: a single 100-coin purchase gives 100, not
		// 200.
		Unibiller.CompletePurchaseForTest(Product + "100coins");
		Assert.Equal(100, PlayerPrefs.GetInt("TotalCoins"));
	}

	[Fact]
	public void UnknownParentAsksNothing()
	{
		UnibillInAppPurchases store = Shop();
		// This button's parent is the panel, whose name matches no item, so no product is asked.
		MenuKit.Add<UnibillBuyButton>("Buy", store.transform).gameObject.SendMessage("OnClick");
		Assert.Empty(asked);
	}
}
