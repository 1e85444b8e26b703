// Stand-in for the Kii Cloud SDK (a server and sign-in service, not rebuilt). Users and buckets
// of JSON objects live in a folder on this machine, named by KII_STANDIN_DIR (default: kii-standin
// in the temp folder), so that players with separate save folders meet. Callbacks run at once.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace KiiCorp.Cloud.Storage
{
	public delegate void KiiUserCallback(KiiUser user, Exception e);
	public delegate void KiiObjectCallback(KiiObject obj, Exception e);
	public delegate void KiiQueryCallback<T>(KiiQueryResult<T> result, Exception e);
	public delegate void KiiCountCallback(KiiBucket bucket, KiiQuery query, int count, Exception e);

	public static class Kii
	{
		public static KiiBucket Bucket(string name) { return new KiiBucket { name = name }; }

		internal static string Folder(string name)
		{
			string root = Environment.GetEnvironmentVariable("KII_STANDIN_DIR");
			string dir = Path.Combine(string.IsNullOrEmpty(root) ? Path.Combine(Path.GetTempPath(), "kii-standin") : root, name);
			Directory.CreateDirectory(dir);
			return dir;
		}
	}

	public class KiiObject
	{
		internal string path;
		internal JObject data = new JObject();

		/// <summary>Values come back as JSON gives them: a byte[] as its Base64 text.</summary>
		public object this[string key]
		{
			get { JValue v = data[key] as JValue; return v == null ? null : v.Value; }
			set { data[key] = value == null ? JValue.CreateNull() : JToken.FromObject(value); }
		}

		public void Save(KiiObjectCallback callback)
		{
			File.WriteAllText(path, data.ToString());
			callback(this, null);
		}

		public void Delete() { File.Delete(path); }
	}

	public class KiiClause
	{
		internal Func<JObject, bool> test;

		public static KiiClause Equals(string key, object value) { return new KiiClause { test = o => Compare(o[key], value) == 0 }; }
		public static KiiClause NotEquals(string key, object value) { return new KiiClause { test = o => Compare(o[key], value) != 0 }; }
		public static KiiClause GreaterThan(string key, object value) { return new KiiClause { test = o => Compare(o[key], value) > 0 }; }

		static int? Compare(JToken token, object value)
		{
			if(token == null || token.Type == JTokenType.Null)
				return null;
			if(token.Type == JTokenType.Integer || token.Type == JTokenType.Float)
				return token.Value<double>().CompareTo(Convert.ToDouble(value));
			return string.CompareOrdinal(token.ToString(), Convert.ToString(value));
		}
	}

	public class KiiQuery
	{
		internal KiiClause clause;
		/// <summary>The most objects a query gives; 0 gives all.</summary>
		public int Limit;

		public KiiQuery(KiiClause clause = null) { this.clause = clause; }
	}

	public class KiiQueryResult<T> : List<T>
	{
	}

	public class KiiBucket
	{
		internal string name;

		public KiiObject NewKiiObject() { return new KiiObject { path = Path.Combine(Kii.Folder(name), Guid.NewGuid() + ".json") }; }

		public void Query(KiiQuery query, KiiQueryCallback<KiiObject> callback)
		{
			KiiQueryResult<KiiObject> result = new KiiQueryResult<KiiObject>();
			try
			{
				result.AddRange(Find(query));
			}
			catch(Exception e)
			{
				// An object file that can't be read fails the query, as a server error would.
				callback(null, e);
				return;
			}
			callback(result, null);
		}

		public void Count(KiiQuery query, KiiCountCallback callback)
		{
			Query(query, (result, e) => callback(this, query, result == null ? 0 : result.Count, e));
		}

		IEnumerable<KiiObject> Find(KiiQuery query)
		{
			IEnumerable<KiiObject> all = new DirectoryInfo(Kii.Folder(name)).GetFiles("*.json").OrderBy(f => f.LastWriteTimeUtc)
				.Select(f => new KiiObject { path = f.FullName, data = JObject.Parse(File.ReadAllText(f.FullName)) })
				.Where(o => query.clause == null || query.clause.test(o.data));
			return query.Limit > 0 ? all.Take(query.Limit) : all;
		}
	}

	public class KiiUser
	{
		string name;
		JObject fields = new JObject();

		public class Builder
		{
			internal string name;
			public KiiUser Build() { return new KiiUser { name = name }; }
		}

		public static Builder BuilderWithName(string name) { return new Builder { name = name }; }

		public object this[string key]
		{
			set { fields[key] = JToken.FromObject(value); }
		}

		static string PathOf(string name) { return Path.Combine(Kii.Folder("_users"), name + ".json"); }

		/// <summary>Fails when the name is taken.</summary>
		public void Register(string password, KiiUserCallback callback)
		{
			if(File.Exists(PathOf(name)))
			{
				callback(null, new Exception("user exists: " + name));
				return;
			}
			fields["password"] = password;
			File.WriteAllText(PathOf(name), fields.ToString());
			callback(this, null);
		}

		/// <summary>Fails on an unknown name or a wrong password.</summary>
		public static void LogIn(string name, string password, KiiUserCallback callback)
		{
			if(!File.Exists(PathOf(name)) || (string)JObject.Parse(File.ReadAllText(PathOf(name)))["password"] != password)
				callback(null, new Exception("wrong user name or password"));
			else
				callback(new KiiUser { name = name }, null);
		}
	}
}

namespace KiiCorp.Cloud.Analytics
{
	using KiiCorp.Cloud.Storage;

	public delegate void KiiEventCallback(Exception e);

	public class KiiEvent
	{
		internal KiiObject obj = Kii.Bucket("_events").NewKiiObject();

		public object this[string key] { set { obj[key] = value; } }
	}

	/// <summary>Uploaded events are kept in a bucket of their own, "_events".</summary>
	public static class KiiAnalytics
	{
		public static KiiEvent NewEvent(string type)
		{
			KiiEvent e = new KiiEvent();
			e["type"] = type;
			return e;
		}

		public static void Upload(KiiEventCallback callback, params KiiEvent[] events)
		{
			foreach(KiiEvent e in events)
				e.obj.Save((o, ex) => { });
			callback(null);
		}
	}
}
