// Stand-in for the GameAnalytics add-on (GA.API.Business / GA.API.Design). Nothing is sent: each
// event is logged and kept in GA.Events.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One event as recorded: its category ("Business" or "Design"), name, currency (business only)
/// and value (the amount for business events).
/// </summary>
public class GAEvent
{
	public string Category;
	public string Name;
	public string Currency;
	public float Value;

	public override string ToString()
	{
		return Category + " " + Name + " " + (Currency != null ? Currency + " " : "") + Value;
	}
}

public static class GA
{
	public static readonly GA_API API = new GA_API();
	/// <summary>Every event sent, oldest first.</summary>
	public static readonly List<GAEvent> Events = new List<GAEvent>();

	internal static void Add(GAEvent e)
	{
		Events.Add(e);
		Debug.Log("GA event: " + e);
	}
}

public class GA_API
{
	public readonly GA_Business Business = new GA_Business();
	public readonly GA_Design Design = new GA_Design();
}

public class GA_Business
{
	/// <summary>A purchase: amount is in the currency's smallest unit.</summary>
	public void NewEvent(string eventName, string currency, int amount)
	{
		GA.Add(new GAEvent { Category = "Business", Name = eventName, Currency = currency, Value = amount });
	}
}

public class GA_Design
{
	public void NewEvent(string eventName, float eventValue)
	{
		GA.Add(new GAEvent { Category = "Design", Name = eventName, Value = eventValue });
	}
}
