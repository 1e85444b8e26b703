// Stand-in for the rest of the Unity engine API that the scripts call: time, random numbers,
// maths, input, screen, application, logging, PlayerPrefs (in memory), immediate-mode GUI (the text
// drawn is kept for the frame), Resources (read from the Resources folder beside the program),
// audio (what plays is printed), animation and the legacy GUIText and GUITexture.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float time { get; internal set; }
		public static float timeSinceLevelLoad { get; internal set; }
		public static float timeScale { get; set; } = 1;
	}

	/// <summary>Unity 4's Random: a settable seed; the int Range excludes max, the float one includes it.</summary>
	public static class Random
	{
		static int _seed = Environment.TickCount;
		static System.Random rng = new System.Random(_seed);

		public static int seed
		{
			get { return _seed; }
			set { _seed = value; rng = new System.Random(value); }
		}

		public static int Range(int min, int max) { return min < max ? min + rng.Next(max - min) : min; }

		public static float Range(float min, float max)
		{
			return min + (float)(rng.Next() / (double)(int.MaxValue - 1)) * (max - min);
		}
	}

	public static class Mathf
	{
		// System.Math.Round rounds halves to even, as Unity's Mathf.Round does.
		public static float Round(float f) { return (float)Math.Round(f); }
		public static int RoundToInt(float f) { return (int)Math.Round(f); }
		public static int FloorToInt(float f) { return (int)Math.Floor(f); }
		public static float Floor(float f) { return (float)Math.Floor(f); }
		public static float Ceil(float f) { return (float)Math.Ceiling(f); }
		public static float Pow(float f, float p) { return (float)Math.Pow(f, p); }
		public static float Sqrt(float f) { return (float)Math.Sqrt(f); }
		public static float Max(float a, float b) { return a > b ? a : b; }
		public static int Max(int a, int b) { return a > b ? a : b; }
		public static float Min(float a, float b) { return a < b ? a : b; }
		public static int Min(int a, int b) { return a < b ? a : b; }
	}

	public enum KeyCode { Escape, F3, M }

	public static class Input
	{
		public static bool GetKeyDown(KeyCode key) { return Engine.keys.Contains(key); }
		public static bool GetMouseButtonDown(int button) { return button == 0 && Engine.mouseDown; }
		public static int touchCount { get { return Engine.touches; } }
	}

	public enum ScreenOrientation { AutoRotation }
	public enum SystemLanguage { Japanese }
	public enum RuntimePlatform { Android }

	public static class Screen
	{
		public static int width = 960;
		public static int height = 540;
		public static ScreenOrientation orientation;
		public static bool autorotateToLandscapeLeft, autorotateToLandscapeRight, autorotateToPortrait, autorotateToPortraitUpsideDown;
	}

	public static class Application
	{
		/// <summary>Set by the host: the player's save folder.</summary>
		public static string persistentDataPath = ".";
		public static int targetFrameRate = 30;
		public static bool isWebPlayer { get { return false; } }
		public static SystemLanguage systemLanguage { get { return SystemLanguage.Japanese; } }
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static string loadedLevelName { get; internal set; }

		/// <summary>Loads at the end of the frame, as Unity 4 does.</summary>
		public static void LoadLevel(string name) { Engine.pendingLevel = name; }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.Error.WriteLine(message); }
		public static void LogError(object message) { Console.Error.WriteLine("Error: " + message); }
	}

	public class UnityException : Exception
	{
		public UnityException(string message) : base(message) { }
	}

	public static class PlayerPrefs
	{
		static Dictionary<string, string> values = new Dictionary<string, string>();

		public static void SetString(string key, string value) { values[key] = value; }
		public static string GetString(string key) { return values.TryGetValue(key, out string v) ? v : string.Empty; }
		public static void DeleteKey(string key) { values.Remove(key); }
	}

	public static class Profiler
	{
		public static uint usedHeapSize { get { return (uint)GC.GetTotalMemory(false); } }
	}

	public struct Rect
	{
		public float x, y, width, height;
		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
	}

	public struct Vector3
	{
		public float x, y, z;
		public static Vector3 zero { get { return new Vector3(); } }
	}

	public struct Color
	{
		public float r, g, b, a;
		public Color(float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public static Color green { get { return new Color(0, 1, 0); } }
		public static Color white { get { return new Color(1, 1, 1); } }
	}

	public static class GUI
	{
		public static void Box(Rect position, string text) { Engine.guiText.Add(text); }
	}

	public static class GUILayout
	{
		public static void BeginArea(Rect screenRect) { }
		public static void EndArea() { }
		public static void Space(float pixels) { }
		public static void Label(string text) { Engine.guiText.Add(text); }
	}

	public class TextAsset : Object
	{
		public string text;
	}

	public class AudioClip : Object
	{
	}

	public class Texture : Object
	{
		public int width, height;
	}

	public class GUIText : Behaviour
	{
		public int fontSize;
	}

	public class GUITexture : Behaviour
	{
		public Texture texture;
		public Rect pixelInset;
	}

	public class MeshRenderer : Behaviour
	{
	}

	public class AnimationState
	{
		public string name;
		public float speed = 1;
	}

	public class Animation : Behaviour
	{
		public List<AnimationState> states = new List<AnimationState>();
		public AnimationState this[string name] { get { return states.FirstOrDefault(s => s.name == name); } }
	}

	public class AudioSource : Behaviour
	{
		public float volume = 1;
		public AudioClip clip;
		public bool loop;

		public void Play() { Console.WriteLine("play " + Name(clip) + (loop ? " (loop)" : string.Empty) + " at volume " + volume); }
		public void PlayDelayed(float delay) { Console.WriteLine("play " + Name(clip) + " after " + delay + " s at volume " + volume); }
		public void Stop() { Console.WriteLine("stop " + Name(clip)); }

		public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume)
		{
			Console.WriteLine("play " + Name(clip) + " at volume " + volume);
		}

		static string Name(AudioClip clip) { return clip == null ? "nothing" : clip.name; }
	}

	/// <summary>
	/// Reads Resources beside the program: a text file gives a TextAsset, a .prefab a GameObject
	/// (lines of "Name: Component Component", children indented two spaces), a sound file an
	/// AudioClip named after it; the same path gives the same asset.
	/// </summary>
	public static class Resources
	{
		static Dictionary<string, Object> loaded = new Dictionary<string, Object>();

		public static Object Load(string path)
		{
			if(loaded.TryGetValue(path, out Object asset))
				return asset;
			string dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
			string file = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(path) + ".*").FirstOrDefault() : null;
			if(file == null)
				return null;
			string name = Path.GetFileNameWithoutExtension(file);
			switch(Path.GetExtension(file))
			{
			case ".txt":
				asset = new TextAsset { name = name, text = File.ReadAllText(file) };
				break;
			case ".prefab":
				asset = Prefab(File.ReadAllLines(file));
				break;
			default:
				asset = new AudioClip { name = name };
				break;
			}
			return loaded[path] = asset;
		}

		public static void UnloadUnusedAssets()
		{
			loaded.Clear();
		}

		static GameObject Prefab(string[] lines)
		{
			List<GameObject> levels = new List<GameObject>();
			foreach(string line in lines.Where(l => l.Trim().Length > 0))
			{
				int depth = (line.Length - line.TrimStart().Length) / 2;
				string[] parts = line.Trim().Split(':');
				GameObject go = new GameObject(parts[0], true);
				// A component may give field values: UISprite(spriteName=x,enabled=false).
				foreach(string token in parts[1].Split(' ', StringSplitOptions.RemoveEmptyEntries))
				{
					string[] t = token.TrimEnd(')').Split('(');
					Component c = go.AddComponent(AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetTypes().FirstOrDefault(x => x.Name == t[0] && typeof(Component).IsAssignableFrom(x))).First(x => x != null));
					foreach(string[] field in t.Skip(1).SelectMany(v => v.Split(',')).Select(v => v.Split('=')))
					{
						System.Reflection.FieldInfo f = c.GetType().GetField(field[0]);
						f.SetValue(c, Convert.ChangeType(field[1], f.FieldType));
					}
				}
				if(depth > 0)
					go.transform.parent = levels[depth - 1].transform;
				levels.RemoveRange(depth, levels.Count - depth);
				levels.Add(go);
			}
			return levels[0];
		}
	}
}
