/*
 * Checks the main, archive and config scenes and the user-data rules behind them. These include
 * the target floor control, the mode buttons and helper labels, tutorial lines, figure labels, the
 * parameter summary, the archive list and achievements, volumes, the name, the packed-user debug
 * label, the versus start flow and analytics upload. Most tests set user fields first and then
 * load a scene, because labels read the user when the scene starts. Where a test changes the user
 * after loading, it runs a frame so that the per-frame updates pick up the change.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using KiiCorp.Cloud.Storage;
using UnityEngine;
using Xunit;

public class MenuTests : Play
{
	[Fact]
	public void TargetFloorFollowsTheSliderAndItsButtonsWithARangeOf100InEventMode()
	{
		Run("scene main", "frames 1");
		// A fresh user targets floor 10.
		Assert.Equal("10F", Text("TargetLabel"));
		Run("click Floor+10", "click Floor-1", "frames 1");
		// Plus 10 then minus 1 gives 10 + 10 - 1 = 19.
		Assert.Equal(19, user.LastTargetFloor);
		user.TargetFloorMax = 1000;
		// Slider value 1 maps to TargetFloorMax, here 1000.
		Run("slide TargetFloorSlider 1", "frames 1");
		Assert.Equal("1000F", Text("TargetLabel"));
		user.BattleMode = UserData.BATTLE_MODE_EVENT;
		Run("frames 1");
		// Event mode caps the range at 100, so after one frame the 1000 target reads 100.
		Assert.Equal(100, user.LastTargetFloor);
		user.LastTargetFloor = 50;
		Run("scene main", "frames 1");
		Assert.Equal("50F", Text("TargetLabel"));
		Run("click Floor+1", "frames 1");
		// After a reload, the buttons step from the stored 50 inside event mode's range.
		Assert.Equal(51, user.LastTargetFloor);
	}

	[Fact]
	public void ModeButtonsSetTheModeAndTheHelpersShowWhatItAllows()
	{
		Run("scene main", "frames 1");
		string shown = Program.Show();
		// Before MaxFloor is raised to 100, the event and deep labels are hidden, and the fresh
		// shopnew flag shows NEW on the shop button.
		Assert.DoesNotContain("EventLabel", shown);
		Assert.DoesNotContain("DeepLabel", shown);
		Assert.Contains("ShopNew \"NEW\"", shown);
		Assert.Contains("EasyLabel\n", shown);
		Run("click EasyMode", "click ModeEvent", "frames 1");
		Assert.Contains("EasyLabel \"イージーモード\"", Program.Show());
		// ModeEvent sets BattleMode to event.
		Assert.Equal(UserData.BATTLE_MODE_EVENT, user.BattleMode);
		user.shopnew = false;
		user.MaxFloor = 100;
		Run("scene main", "frames 1");
		shown = Program.Show();
		Assert.Contains("EventLabel", shown);
		Assert.Contains("DeepLabel", shown);
		Assert.DoesNotContain("ShopNew", shown);
		Run("click ModeDungeon", "click EventStart", "frames 1");
		// After ModeDungeon, BattleMode still reads event, and EventStart loads the dungeon scene.
		Assert.Equal((UserData.BATTLE_MODE_EVENT, "dungeon"), (user.BattleMode, Application.loadedLevelName));
	}

	[Fact]
	public void TutorialShowsTheFirstStepLeftAndStepsGoAsThePlayerPlays()
	{
		Run("scene main", "frames 1");
		// A fresh user sees the line for the first tutorial phase.
		Assert.Equal("ダンジョンに挑戦してみよう！", Text("Tutorial"));
		Run("scene dungeon");
		user.EquipItem(Give(1), 1);
		Run("scene dungeon", "scene main", "frames 1");
		// Visiting the dungeon and equipping leave only phases 3 and 4, so main shows the line for
		// phase 3.
		Assert.Equal(new[] { 3, 4 }, user.TutorialPhase);
		Assert.Equal("アイテムを分解してみよう！", Text("Tutorial"));
		user.TutorialPhase.Clear();
		Run("scene main", "frames 1");
		// With no phases left, the Tutorial object is not shown at all.
		Assert.Null(GameObject.Find("Tutorial"));
	}

	[Fact]
	public void FigureLabelsShowGoldJunkItemCountsLevelsAndDeadItems()
	{
		user.GainGold(1234);
		user.GainJunk(5);
		user.EquipItem(Give(6), 1);
		Give(2);
		user.DeadDrops.Add(ItemData.MasterByID(3).NewItem());
		Run("scene main", "frames 1");
		// Gold is shown with thousands separators.
		Assert.Equal(("1,234", "5"), (Text("Gold"), Text("Junk")));
		Run("scene item", "frames 1");
		// ItemNum counts Items plus Equips against a limit of 200: one given and one equipped make
		// 2, and the dead drop is not counted.
		Assert.Equal("2/200", Text("ItemNum"));
		// With one equip, the level sum is that item's MixCost.
		Assert.Equal(user.Equips[0].MixCost.ToString(), Text("ItemLevelSum"));
		Assert.StartsWith("死亡時に落とした1個のアイテム", Text("DeadItems"));
		Assert.Null(GameObject.Find("PossessFull"));
		for(int i = 0; i < 198; i++)
			Give(1);
		Run("scene item", "frames 1");
		Assert.Equal("200/200", Text("ItemNum"));
		// 199 items plus 1 equip reach 200 of 200, so the full marker shows.
		Assert.NotNull(GameObject.Find("PossessFull"));
	}

	[Fact]
	public void ParameterSummarySumsTheEquipsAndNamesTheFlags()
	{
		user.Equips.Add(new UserItemData { MasterID = 1, MixCost = 2, Params = { new ItemData.ItemParamData { Key = 11, Value = 1 }, new ItemData.ItemParamData { Key = 1, Value = 2.5f } } });
		user.Equips.Add(new UserItemData { MasterID = 3, MixCost = 3, Params = { new ItemData.ItemParamData { Key = 1, Value = 3 } } });
		// Damage sums across the equips, 2.5 + 3 = 5.50 with two decimals; key 11 adds a flag line
		// rather than a number; the item level total is 2 + 3 = 5.
		Assert.Equal("ダメージ +5.50\n盾装備不可\n\nアイテムレベル合計: 5", user.ParameterDesc());
	}

	[Fact]
	public void ArchiveShowsEveryMasterAndTellsOfTheSeenOnes()
	{
		user.GainItem(ItemData.MasterByID(2));
		user.DefeatEnemy(EnemyData.Masters[0]);
		Run("scene archive", "frames 1");
		Transform list = GameObject.Find("ArchiveList").transform;
		// The list has one entry per item master and one per enemy master.
		Assert.Equal(ItemData.Masters.Count + EnemyData.Masters.Count, list.childCount);
		// One gained item plus one defeated enemy count as two seen, against the total of 154.
		Assert.Equal("002/154", Text("ArchiveNum"));
		UISprite[] sprites = Enumerable.Range(0, list.childCount).Select(i => list.GetChild(i).FindChild("Sprite").GetComponent<UISprite>()).ToArray();
		// Only seen entries enable their sprite; item sprites are named by master ID and enemy
		// sprites with an e prefix.
		Assert.Equal(new[] { "2", "e001" }, sprites.Where(s => s.enabled).Select(s => s.spriteName));
		Engine.Click(list.GetChild(1).gameObject);
		Assert.StartsWith(ItemData.MasterByID(2).Name + "\n\n装備: 盾", UITooltip.text);
		Engine.Click(list.GetChild(0).gameObject);
		// Child 1 is the gained item and fills the tooltip; child 0 is unseen and clears it.
		Assert.Equal(string.Empty, UITooltip.text);
	}

	[Fact]
	public void AchievementClearsWhenEveryStepReachesItsMaster()
	{
		ArchiveData master = new ArchiveData { ID = 1 };
		master.Steps.Add(new ArchiveData.ArchiveStepData { StepID = 1, Value = 10 });
		master.Steps.Add(new ArchiveData.ArchiveStepData { StepID = 2, Value = 5 });
		ArchiveData.Masters.Add(master);
		UserArchiveData achieved = new UserArchiveData { MasterID = 1 };
		achieved.Steps.Add(new UserArchiveData.UserArchiveStepData { MasterID = 1, StepID = 1, Value = 10 });
		achieved.Steps.Add(new UserArchiveData.UserArchiveStepData { MasterID = 1, StepID = 2, Value = 4 });
		// Step 2 is at 4 of its master's 5, so not cleared; at 5 every step meets its master
		// value.
		Assert.False(achieved.CheckClear());
		achieved.Steps[1].Value = 5;
		Assert.True(achieved.CheckClear());
		// Masters is static, so the added master is removed for the tests that follow.
		ArchiveData.Masters.Clear();
	}

	[Fact]
	public void VolumeSlidersSetTheSavedVolumesAndThePlayingMainBgm()
	{
		Run("scene config", "frames 1");
		// Before any slide, MainBGM plays at 0.25.
		Assert.Equal(0.25f, Get<AudioSource>("MainBGM").volume);
		Run("slide BgmSlider 0.8");
		// The slider sets both the saved volume and the volume of the BGM now playing.
		Assert.Equal((0.8f, 0.8f), (user.BGMVolume, Get<AudioSource>("MainBGM").volume));
		Run("slide SeSlider 0.6", "scene config", "frames 1");
		Assert.Equal(0.6f, user.SEVolume);
		Assert.Equal(0.6f, Get<UIPlaySound>("ClickSound").volume);
		// After a reload, the SE volume reaches the click sound and the BGM slider reads back the
		// saved 0.8.
		Assert.Equal(0.8f, Get<UISlider>("BgmSlider").value);
	}

	[Fact]
	public void NameShowsAndChanges()
	{
		Run("scene config", "frames 1");
		Assert.Equal("名無しの旅人", Text("UserName"));
		// The new name is sent as a SetName message to the UserName object.
		Run("send UserName SetName 勇者");
		Assert.Equal("勇者", user.Name);
	}

	[Fact]
	public void DebugLabelShowsTheUserPackedAsBase64()
	{
		user.GainGold(77);
		user.Name = "勇者";
		Run("scene config", "frames 1");
		// TestLabel holds the user packed with MsgPackHelper and encoded in Base64; unpacking it
		// gives back the values set before the scene loaded.
		UserData packed = (UserData)MsgPackHelper.UnPack(Convert.FromBase64String(Text("TestLabel")), typeof(UserData));
		Assert.Equal(("勇者", 77f), (packed.Name, packed.Gold));
	}

	[Fact]
	public void VersesStartNeedsABattleLeftAndGivesUpWithoutAnOpponent()
	{
		// Twenty hours ahead at one battle per four hours means all five battles are used, so the
		// start does nothing and WaitPanel stays closed.
		user.HealBattleCount = DateTime.Now.AddHours(20).ToString();
		Run("scene main", "frames 1", "click VersesStart", "frames 3");
		Assert.False(Get<UIPanel>("WaitPanel").enabled);
		user.HealBattleCount = string.Empty;
		// An object that can't be read fails the opponent query.
		File.WriteAllText(Directory.CreateDirectory(Path.Combine(dir, "kii", "VersesData")).FullName + "/broken.json", "{");
		Run("click VersesStart", "frames 3");
		Assert.True(Get<UIPanel>("WaitPanel").enabled);
		Run("frames 400");
		// After 400 frames the failed query has closed the wait panel, and play stays in main.
		Assert.False(Get<UIPanel>("WaitPanel").enabled);
		Assert.Equal("main", Application.loadedLevelName);
	}

	[Fact]
	public void AnalyticsEventsAreUploaded()
	{
		KiiCloudData.instance.SendEvent("Clear", new Hashtable { { "floor", 10 } });
		KiiObject sent = null;
		Kii.Bucket("_events").Query(new KiiQuery(), (result, e) => sent = result.Single());
		// The floor comes back as a long.
		Assert.Equal(("Clear", 10L), (sent["type"], sent["floor"]));
		// A successful upload is reported on the error console that logged captures.
		Assert.Contains("event upload succeeded", logged.ToString());
	}
}
