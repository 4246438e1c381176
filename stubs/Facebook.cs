// Stand-in for the Facebook SDK: FB, FBResult, Util.Log and Facebook.MiniJSON.Json. Sign-in is a
// plain local stand-in (no network): Login signs in a local user, AppRequest answers at once.
using System.Collections.Generic;
using System.Text.Json;
using UnityEngine;

public delegate void FacebookDelegate(FBResult result);

/// <summary>
/// The answer handed to a callback; Text is JSON.
/// </summary>
public class FBResult
{
	public string Text { get; private set; }

	public FBResult(string text)
	{
		Text = text;
	}
}

public static class Util
{
	public static void Log(string msg)
	{
		Debug.Log(msg);
	}
}

public static class FB
{
	/// <summary>The id a login gives the local user.</summary>
	public const string LocalUserId = "local-user";

	/// <summary>
	/// Whom the request dialog sends to when the caller names no one; nobody (the dialog is
	/// cancelled) unless a test sets it.
	/// </summary>
	public static string[] DialogRecipients;

	static int requestCount;

	public static bool IsLoggedIn { get; private set; }
	public static string UserId { get; private set; } = "";

	/// <summary>
	/// Signs the local user in and calls back.
	/// </summary>
	public static void Login(string scope, FacebookDelegate callback)
	{
		IsLoggedIn = true;
		UserId = LocalUserId;
		if (callback != null)
			callback(new FBResult("{\"is_logged_in\":true,\"user_id\":\"" + UserId + "\"}"));
	}

	public static void Logout()
	{
		IsLoggedIn = false;
		UserId = "";
	}

	/// <summary>
	/// Sends a request to `to`, or to DialogRecipients when `to` is null, and calls back with
	/// {"request":id,"to":[...]}; with no recipient the answer is {"cancelled":true}.
	/// </summary>
	public static void AppRequest(string message, string[] to, List<object> filters, string[] excludeIds,
		int? maxRecipients, string data, string title, FacebookDelegate callback)
	{
		string[] recipients = to ?? DialogRecipients;
		string text;
		if (recipients == null || recipients.Length == 0)
		{
			text = "{\"cancelled\":true}";
		}
		else
		{
			requestCount++;
			text = "{\"request\":\"" + requestCount + "\",\"to\":" + JsonSerializer.Serialize(recipients) + "}";
		}
		if (callback != null)
			callback(new FBResult(text));
	}
}

namespace Facebook.MiniJSON
{
	public static class Json
	{
		/// <summary>
		/// Reads JSON into Dictionary&lt;string, object&gt;, List&lt;object&gt;, string, long,
		/// double, bool or null; null when the text is not JSON.
		/// </summary>
		public static object Deserialize(string json)
		{
			if (json == null)
				return null;
			try
			{
				using (JsonDocument doc = JsonDocument.Parse(json))
					return Convert(doc.RootElement);
			}
			catch (JsonException)
			{
				return null;
			}
		}

		static object Convert(JsonElement e)
		{
			switch (e.ValueKind)
			{
			case JsonValueKind.Object:
				Dictionary<string, object> dict = new Dictionary<string, object>();
				foreach (JsonProperty p in e.EnumerateObject())
					dict[p.Name] = Convert(p.Value);
				return dict;
			case JsonValueKind.Array:
				List<object> list = new List<object>();
				foreach (JsonElement item in e.EnumerateArray())
					list.Add(Convert(item));
				return list;
			case JsonValueKind.String:
				return e.GetString();
			case JsonValueKind.Number:
				long l;
				if (e.TryGetInt64(out l))
					return l;
				return e.GetDouble();
			case JsonValueKind.True:
				return true;
			case JsonValueKind.False:
				return false;
			default:
				return null;
			}
		}
	}
}
