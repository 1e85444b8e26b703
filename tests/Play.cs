using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// A fresh player in a fresh save and cloud folder, driven through the example's commands.
/// </summary>
public abstract class Play : IDisposable
{
	protected readonly string dir = Path.Combine(Path.GetTempPath(), "dungeon-" + Guid.NewGuid());
	protected readonly StringWriter printed = new StringWriter(), logged = new StringWriter();
	readonly TextWriter output = Console.Out, error = Console.Error;

	protected Play()
	{
		Engine.Reset();
		Directory.CreateDirectory(dir);
		Application.persistentDataPath = dir;
		Environment.SetEnvironmentVariable("KII_STANDIN_DIR", Path.Combine(dir, "kii"));
		Scenes.Register();
		GameData.instance.user = new UserData();
		// A fresh start of the game: no upload left queued by another test.
		typeof(KiiCloudData).GetField("_instance", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, null);
		UnityEngine.Random.seed = 1;
		Console.SetOut(printed);
		Console.SetError(logged);
	}

	public void Dispose()
	{
		Console.SetOut(output);
		Console.SetError(error);
		Directory.Delete(dir, true);
	}

	protected static UserData user { get { return GameData.instance.user; } }

	/// <summary>Carries out example commands; each must be one that the example takes.</summary>
	protected static string Run(params string[] lines)
	{
		string said = string.Concat(lines.Select(Program.Run));
		Assert.DoesNotMatch("^(no |unknown)", said);
		return said;
	}

	protected static T Get<T>(string name) where T : class
	{
		return GameObject.Find(name).GetComponent<T>();
	}

	protected static string Text(string name)
	{
		return Get<UILabel>(name).text;
	}

	protected static UserItemData Give(int id)
	{
		UserItemData item = ItemData.MasterByID(id).NewItem();
		user.Items.Add(item);
		return item;
	}

	/// <summary>Plays the dungeon scene to the target floor until its end panel shows.</summary>
	protected static BattleData Dungeon(int target)
	{
		user.LastTargetFloor = target;
		Run("scene dungeon");
		return Finish();
	}

	protected static BattleData Finish()
	{
		for(int i = 0; i < 20000 && GameObject.Find("EndPanel") == null; i++)
			Engine.Frame();
		Run("frames 1");
		return DungeonController.instance.battle;
	}

	/// <summary>Clicks the button that lists the item, in any grid of the scene.</summary>
	protected static void Click(UserItemData item)
	{
		Engine.Click(Engine.Roots.SelectMany(Engine.Children).First(g => g.activeSelf && g.GetComponent<ItemButton>()?.Itemdata == item));
	}
}
