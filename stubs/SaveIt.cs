// Stand-in for the SaveIt save library (not served by a registry): a table of key to object in
// one file, gzip-compressed when UseCompression is set, or in a PlayerPrefs string. The objects are
// serialized by Newtonsoft.Json; a loaded list replaces the one the constructor made.
using System.IO;
using System.IO.Compression;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace SaveIt
{
	public abstract class TableSerializer
	{
		internal static readonly JsonSerializer Json = JsonSerializer.Create(new JsonSerializerSettings { ObjectCreationHandling = ObjectCreationHandling.Replace });

		/// <summary>The table's text, or null when there is none.</summary>
		internal abstract string Read();
		internal abstract void Write(string table);

		public class File : TableSerializer
		{
			readonly string path;
			public bool UseCompression;

			public File(string path) { this.path = path; }

			internal override string Read()
			{
				if(!System.IO.File.Exists(path))
					return null;
				using(Stream file = System.IO.File.OpenRead(path))
				using(Stream stream = UseCompression ? new GZipStream(file, CompressionMode.Decompress) : file)
				using(StreamReader reader = new StreamReader(stream))
					return reader.ReadToEnd();
			}

			internal override void Write(string table)
			{
				using(Stream file = System.IO.File.Create(path))
				using(Stream stream = UseCompression ? new GZipStream(file, CompressionMode.Compress) : file)
				using(StreamWriter writer = new StreamWriter(stream))
					writer.Write(table);
			}
		}

		internal class Prefs : TableSerializer
		{
			internal string key;

			internal override string Read()
			{
				string table = UnityEngine.PlayerPrefs.GetString(key);
				return table == string.Empty ? null : table;
			}

			internal override void Write(string table) { UnityEngine.PlayerPrefs.SetString(key, table); }
		}
	}

	public class SaveContext
	{
		readonly TableSerializer serializer;
		readonly JObject table = new JObject();

		public SaveContext(TableSerializer serializer) { this.serializer = serializer; }

		public void Save(object value, string key) { table[key] = JToken.FromObject(value, TableSerializer.Json); }

		public void Flush() { serializer.Write(table.ToString(Formatting.None)); }
	}

	public class LoadContext
	{
		readonly JObject table;

		/// <summary>Reads the table at once, so a damaged file throws here.</summary>
		public LoadContext(TableSerializer serializer)
		{
			string text = serializer.Read();
			table = text == null ? new JObject() : JObject.Parse(text);
		}

		public static LoadContext FromFile(string path) { return new LoadContext(new TableSerializer.File(path)); }

		public static LoadContext FromPlayerPrefs(string key) { return new LoadContext(new TableSerializer.Prefs { key = key }); }

		public bool Exists(string key) { return table.ContainsKey(key); }

		public T Load<T>(string key) { return table[key].ToObject<T>(TableSerializer.Json); }
	}
}
