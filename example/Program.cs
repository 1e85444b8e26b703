// The example plays the engine's part: it registers the game's scenes with the stand-in engine,
// starts on the title scene and reads commands, one a line, from standard input:
//   scene NAME | frames N | click NAME [N] | send NAME METHOD [VALUE] | slide NAME VALUE
//   key KEY | tap | touches N | pause | resume | quit | show
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;

public static class Program
{
	// What the last show drew, in its order: the objects that a click reaches.
	static List<GameObject> drawn = new List<GameObject>();

	public static void Main(string[] args)
	{
		Start(args.Length > 0 ? args[0] : "save");
		string line;
		while((line = Console.ReadLine()) != null)
		{
			try
			{
				Console.Write(Run(line));
			}
			catch(Exception e) when(e is FormatException || e is ArgumentException)
			{
				Console.WriteLine("bad value: " + line);
			}
		}
	}

	/// <summary>Points the save folder at dir, registers the scenes and loads the title.</summary>
	public static void Start(string dir)
	{
		Application.persistentDataPath = dir;
		Directory.CreateDirectory(dir);
		Scenes.Register();
		Engine.LoadScene("title");
	}

	/// <summary>Carries out one command; returns what it prints.</summary>
	public static string Run(string line)
	{
		string[] w = line.Trim().Split(' ', 4, StringSplitOptions.RemoveEmptyEntries);
		if(w.Length == 0)
			return string.Empty;
		switch(w[0] + "/" + w.Length)
		{
		case "scene/2":
			return Engine.LoadScene(w[1]) ? string.Empty : "no scene " + w[1] + "\n";
		case "frames/2":
			for(int i = int.Parse(w[1]); i > 0; i--)
				Engine.Frame();
			return string.Empty;
		case "key/2":
			Engine.Key(Enum.Parse<KeyCode>(w[1]));
			return string.Empty;
		case "tap/1":
			Engine.Tap();
			return string.Empty;
		case "touches/2":
			Engine.Touches(int.Parse(w[1]));
			return string.Empty;
		case "pause/1":
		case "resume/1":
			Engine.Broadcast("OnApplicationPause", w[0] == "pause");
			return string.Empty;
		case "quit/1":
			Engine.Broadcast("OnApplicationQuit");
			return string.Empty;
		case "show/1":
			return Show();
		case "click/2":
		case "click/3":
			// The Nth drawn object of that name, counted from 1.
			Show();
			GameObject pressed = drawn.Where(g => g.name == w[1]).ElementAtOrDefault(w.Length > 2 ? int.Parse(w[2]) - 1 : 0);
			if(pressed == null)
				return "no active object " + w[1] + (w.Length > 2 ? " " + w[2] : string.Empty) + "\n";
			Engine.Click(pressed);
			return string.Empty;
		case "send/3":
		case "send/4":
		case "slide/3":
			GameObject target = GameObject.Find(w[1]);
			if(target == null || (w[0] == "slide" && target.GetComponent<UISlider>() == null))
				return "no active " + (target == null ? "object " : "slider ") + w[1] + "\n";
			if(w[0] == "send")
				target.SendMessage(w[2], w.Length > 3 ? w[3] : null);
			else
				target.GetComponent<UISlider>().value = float.Parse(w[2], CultureInfo.InvariantCulture);
			return string.Empty;
		}
		return "unknown command: " + line + "\n";
	}

	/// <summary>
	/// Each active object in scene order, with its visible label text and sprite names, GUI text
	/// size, GUI texture inset and animation speeds; then the tooltip and the GUI text of the last
	/// frame.
	/// </summary>
	public static string Show()
	{
		drawn.Clear();
		StringBuilder sb = new StringBuilder("[" + Application.loadedLevelName + "]\n");
		foreach(GameObject go in Engine.Roots)
			Show(sb, go, 0);
		if(UITooltip.text != null)
			sb.Append("tooltip: " + UITooltip.text.Replace("\n", " / ") + "\n");
		foreach(string text in Engine.GuiText)
			sb.Append("gui: " + text + "\n");
		return sb.ToString();
	}

	static void Show(StringBuilder sb, GameObject go, int depth)
	{
		if(!go.activeSelf)
			return;
		sb.Append(new string(' ', depth * 2) + go.name);
		// An object whose renderer is off is not drawn.
		MeshRenderer renderer = go.GetComponent<MeshRenderer>();
		if(renderer == null || renderer.enabled)
		{
			drawn.Add(go);
			foreach(UILabel l in go.GetComponents<UILabel>().Where(l => l.enabled && l.alpha > 0 && l.text.Length > 0))
				sb.Append(" \"" + l.text.Replace("\n", " / ") + "\"");
			foreach(UISprite s in go.GetComponents<UISprite>().Where(s => s.enabled && s.alpha > 0))
				sb.Append(" [" + (s.spriteName.Length > 0 ? s.spriteName : go.name) + "]");
			foreach(GUIText t in go.GetComponents<GUIText>().Where(t => t.enabled))
				sb.Append(" size " + t.fontSize);
			foreach(GUITexture t in go.GetComponents<GUITexture>().Where(t => t.enabled))
				sb.Append(" inset " + Number(t.pixelInset.x) + "," + Number(t.pixelInset.y) + " " + Number(t.pixelInset.width) + "x" + Number(t.pixelInset.height));
			foreach(AnimationState a in go.GetComponents<Animation>().Where(a => a.enabled).SelectMany(a => a.states))
				sb.Append(" " + a.name + " speed " + Number(a.speed));
		}
		sb.Append("\n");
		// A panel that is off draws none of its widgets.
		UIPanel panel = go.GetComponent<UIPanel>();
		if(panel == null || panel.enabled)
			foreach(GameObject child in Engine.Children(go))
				Show(sb, child, depth + 1);
	}

	static string Number(float value)
	{
		return value.ToString("0.##", CultureInfo.InvariantCulture);
	}
}
