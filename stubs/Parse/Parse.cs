// Stand-in for the Parse client SDK: not the real Parse, and no server is reached. The game's
// server is kept in memory: saved objects, the users linked to Facebook ids, and queries computed
// from what is stored. Results come back as .NET Tasks, as the SDK's do.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Parse
{
	public class ParseObject
	{
		internal static readonly List<ParseObject> stored = new List<ParseObject>();
		static int lastId;

		readonly Dictionary<string, object> values = new Dictionary<string, object>();

		// The continuations the game attaches run on the thread pool, as the SDK's ran on its own
		// threads: threads are kept ready so that they run at once while the host steps frames.
		static ParseObject() { ThreadPool.SetMinThreads(Environment.ProcessorCount + 16, Environment.ProcessorCount + 16); }

		public ParseObject(string className) { ClassName = className; }

		internal string ClassName { get; private set; }
		public string ObjectId { get; private set; }
		public ParseACL ACL { get; set; }

		public object this[string key] { get { return values[key]; } set { values[key] = value; } }

		public T Get<T>(string key) { return (T)Convert.ChangeType(values[key], typeof(T)); }

		internal bool Has(string key) { return values.ContainsKey(key); }

		/// <summary>Stores the object on the server; the first save gives it its ObjectId.</summary>
		public Task SaveAsync()
		{
			lock (stored)
				if (ObjectId == null)
				{
					ObjectId = "obj" + ++lastId;
					stored.Add(this);
				}
			return Task.FromResult(true);
		}

		public static ParseQuery<ParseObject> GetQuery(string className) { return new ParseQuery<ParseObject>(className, null, int.MaxValue); }
	}

	public class ParseQuery<T> where T : ParseObject
	{
		readonly string className, orderKey;
		readonly int limit;

		internal ParseQuery(string className, string orderKey, int limit)
		{
			this.className = className;
			this.orderKey = orderKey;
			this.limit = limit;
		}

		public ParseQuery<T> OrderByDescending(string key) { return new ParseQuery<T>(className, key, limit); }
		public ParseQuery<T> Limit(int count) { return new ParseQuery<T>(className, orderKey, count); }

		/// <summary>The stored objects of the class, highest first by the ordering key, up to the limit.</summary>
		public Task<IEnumerable<T>> FindAsync()
		{
			List<T> found;
			lock (ParseObject.stored)
				found = ParseObject.stored.OfType<T>().Where(o => o.ClassName == className).ToList();
			if (orderKey != null)
				found = found.OrderByDescending(o => o.Has(orderKey) ? o[orderKey] : null, Comparer<object>.Default).ToList();
			return Task.FromResult<IEnumerable<T>>(found.Take(limit).ToList());
		}
	}

	public class ParseUser : ParseObject
	{
		public ParseUser() : base("_User") { }

		public static ParseUser CurrentUser { get; internal set; }

		public static void LogOut() { CurrentUser = null; }
	}

	public class ParseACL
	{
		public ParseACL(ParseUser owner) { }

		public bool PublicReadAccess { get; set; }
		public bool PublicWriteAccess { get; set; }
	}

	public static class ParseFacebookUtils
	{
		/// <summary>Signs in the user linked to the Facebook id, making one on first sign-in.</summary>
		public static Task<ParseUser> LogInAsync(string userId, string accessToken, DateTime expiration)
		{
			ParseUser user;
			lock (ParseObject.stored)
				user = ParseObject.stored.OfType<ParseUser>().FirstOrDefault(u => (string)u["facebookId"] == userId);
			if (user == null)
			{
				user = new ParseUser();
				user["facebookId"] = userId;
				user.SaveAsync();
			}
			ParseUser.CurrentUser = user;
			return Task.FromResult(user);
		}
	}
}

namespace UnityEngine
{
	public static partial class Engine
	{
		static void ResetParse()
		{
			lock (Parse.ParseObject.stored)
				Parse.ParseObject.stored.Clear();
			Parse.ParseUser.CurrentUser = null;
		}
	}
}
