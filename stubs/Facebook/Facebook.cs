// Stand-in for the Facebook SDK for Unity: not the real SDK, and no Facebook service is reached.
// Login signs in the account the host set in Engine.FacebookAccount (with none, the result
// carries an Error); the Graph calls the game makes are answered from that account, and what it
// posts, requests and shares is recorded on Engine for the host to read.
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using UnityEngine;

public delegate void FacebookDelegate(FBResult result);

public class FBResult
{
	internal FBResult(string text, string error)
	{
		Text = text;
		Error = error;
	}

	public string Text { get; private set; }
	public string Error { get; private set; }
}

public static class FB
{
	internal static Engine.FacebookUser session;

	public static bool IsLoggedIn { get { return session != null; } }
	public static string UserId { get { return IsLoggedIn ? session.Id : string.Empty; } }
	public static string AccessToken { get { return IsLoggedIn ? session.Token : string.Empty; } }

	public static void Init(Facebook.InitDelegate onInitComplete) { onInitComplete(); }

	public static void Login(string scope, FacebookDelegate callback)
	{
		session = Engine.FacebookAccount;
		callback(IsLoggedIn ? new FBResult("{\"access_token\":\"" + AccessToken + "\"}", null) : new FBResult(null, "Login cancelled: no account"));
	}

	public static void Logout() { session = null; }

	/// <summary>"/me?fields=name" answers the account's id and name; "/me/scores" POST records the score.</summary>
	public static void API(string query, Facebook.HttpMethod method, FacebookDelegate callback, Dictionary<string, string> formData = null)
	{
		if (!IsLoggedIn)
			callback(new FBResult(null, "Not logged in"));
		else if (query == "/me?fields=name" && method == Facebook.HttpMethod.GET)
			callback(new FBResult(JsonSerializer.Serialize(new Dictionary<string, string> { { "id", session.Id }, { "name", session.Name } }), null));
		else if (query == "/me/scores" && method == Facebook.HttpMethod.POST)
		{
			Engine.FacebookScores.Add(int.Parse(formData["score"]));
			callback(new FBResult("true", null));
		}
		else
			callback(new FBResult(null, "Unsupported request " + query));
	}

	public static void AppRequest(string message, string[] to, string filters, string[] excludeIds, int? maxRecipients, string data, string title, FacebookDelegate callback)
	{
		Engine.FacebookRequests.Add(title + ": " + message);
		callback(new FBResult("{}", null));
	}

	public static void Feed(string toId, string link, string linkName, string linkCaption, string linkDescription, string picture, string mediaSource, string actionName, string actionLink, string reference)
	{
		Engine.FacebookFeeds.Add(string.Join(" | ", new[] { link, linkName, linkCaption, linkDescription }.Where(s => s != string.Empty)));
	}
}

namespace Facebook
{
	public delegate void InitDelegate();

	public enum HttpMethod { GET, POST }

	namespace MiniJSON
	{
		public static class Json
		{
			/// <summary>Objects become Dictionary&lt;string, object&gt;, arrays List&lt;object&gt;, numbers
			/// long or double.</summary>
			public static object Deserialize(string json)
			{
				using (JsonDocument document = JsonDocument.Parse(json))
					return Convert(document.RootElement);
			}

			static object Convert(JsonElement e)
			{
				switch (e.ValueKind)
				{
					case JsonValueKind.Object: return e.EnumerateObject().ToDictionary(p => p.Name, p => Convert(p.Value));
					case JsonValueKind.Array: return e.EnumerateArray().Select(Convert).ToList();
					case JsonValueKind.String: return e.GetString();
					case JsonValueKind.Number: long l; return e.TryGetInt64(out l) ? (object)l : e.GetDouble();
					case JsonValueKind.True: return true;
					case JsonValueKind.False: return false;
					default: return null;
				}
			}
		}
	}
}

namespace UnityEngine
{
	public static partial class Engine
	{
		public class FacebookUser
		{
			public string Id, Name, Token;
		}

		/// <summary>The account a Facebook login signs in; null: every login fails.</summary>
		public static FacebookUser FacebookAccount;
		public static readonly List<int> FacebookScores = new List<int>();
		public static readonly List<string> FacebookRequests = new List<string>();
		public static readonly List<string> FacebookFeeds = new List<string>();

		static void ResetFacebook()
		{
			FacebookAccount = null;
			FB.session = null;
			FacebookScores.Clear();
			FacebookRequests.Clear();
			FacebookFeeds.Clear();
		}
	}
}
