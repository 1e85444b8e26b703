/*
 * Checks start-up and engine-facing behaviour. This covers the title loading the save and moving
 * on, save and load with the uncompressed fallback, reset, main's payout and debug items,
 * notifications and icon ads around pause, the debug console, GUI scaling, the title's diggers,
 * sound playback, assertion logging and small UI helpers. Several tests read what the game writes
 * to the console, which Play captures into printed and logged.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class StartTests : Play
{
	[Fact]
	public void TitleLoadsTheSaveAndMovesOnByTapOrByTime()
	{
		user.GainGold(42);
		GameData.instance.Save();
		// Swapping in a fresh user after saving proves that the title loads the save.
		GameData.instance.user = new UserData();
		Run("scene title", "frames 1");
		Assert.Equal(42, user.Gold);
		Assert.Equal("タップしてスタート", Text("TapToStart"));
		Run("frames 290");
		Assert.Equal("title", Application.loadedLevelName);
		Run("frames 20");
		// At 290 frames the title still shows; 20 more frames move to main.
		Assert.Equal("main", Application.loadedLevelName);
		Run("scene title", "tap", "frames 1");
		// A tap moves on at once.
		Assert.Equal("main", Application.loadedLevelName);
	}

	[Fact]
	public void SaveKeepsTheUserAndLoadFallsBackToAnUncompressedFileOrFreshData()
	{
		GameData.instance.Load();
		// With no save file, Load leaves a fresh user with the default shop list.
		Assert.Equal(new UserData().ShopList, user.ShopList);
		user.GainGold(500);
		UserItemData sword = Give(1);
		user.EquipItem(sword, 1);
		Give(2);
		GameData.instance.Save();
		GameData.instance.Load();
		Assert.Equal(500, user.Gold);
		Assert.Equal(2, user.Items.Single().MasterID);
		Assert.Equal(1, user.Equips.Single().MasterID);
		// Only phase 1 is gone, cleared by equipping.
		Assert.Equal(new[] { 0, 2, 3, 4 }, user.TutorialPhase);
		Assert.Equal(new UserData().ShopList, user.ShopList);

		// Writes an uncompressed save under the same file and key, which Load still reads.
		SaveIt.SaveContext plain = new SaveIt.SaveContext(new SaveIt.TableSerializer.File(dir + "/Game.User.Data"));
		plain.Save(new UserData { Gold = 7 }, "Game.User.Data");
		plain.Flush();
		GameData.instance.Load();
		Assert.Equal(7, user.Gold);
	}

	[Fact]
	public void ResetOverwritesTheSaveWithFreshDataAndGoesToTheTitle()
	{
		user.GainGold(100);
		GameData.instance.Save();
		Run("scene config", "frames 1", "click Reset", "frames 2");
		Assert.Equal("title", Application.loadedLevelName);
		// Reset returns to the title with a fresh user of zero gold.
		Assert.Equal(0, user.Gold);
	}

	[Fact]
	public void MainPaysOutTheRunSavesAndGrantsTheDebugItemsOnM()
	{
		user.GainTreasureGold(300);
		user.GainTreasureItem(ItemData.MasterByID(2));
		user.AdsView = true;
		// Master 115's value is read before M is pressed, for comparison.
		float value = ItemData.MasterByID(115).Params[0].Value;
		Run("key M", "scene main", "frames 1");
		Assert.Equal(300, user.Gold);
		// The treasure item comes first, then the debug items granted by M in this order.
		Assert.Equal(new[] { 2, 115, 118, 119, 120, 121, 116 }, user.Items.Select(i => i.MasterID));
		// The debug copy of 115 gets 100 times the master value.
		Assert.Equal(value * 100, user.Items[1].Params[0].Value);
		Assert.False(user.AdsView);
		// The payout clears AdsView and writes the save file.
		Assert.True(File.Exists(dir + "/Game.User.Data"));
		Run("key M", "scene main", "frames 1");
		Assert.Equal(new[] { value * 100, value * 100 }, user.Items.Where(i => i.MasterID == 115).Select(i => i.Params[0].Value));
		// A second M boosts the new copy too, while the master keeps its own value.
		Assert.Equal(value, ItemData.MasterByID(115).Params[0].Value);
	}

	[Fact]
	public void NotificationsAreScheduledOnPauseAndCancelledOnResumeAndQuit()
	{
		Run("scene title", "frames 1");
		FelloPush push = Get<FelloPush>("NotificationManager");
		Run("scene main", "frames 1");
		user.GainGold(9);
		Run("pause");
		// Pausing in main saves and schedules one notification about 24 hours ahead.
		Assert.InRange((push.scheduled.Values.Single().date - System.DateTime.UtcNow).TotalHours, 23.9, 24);
		GameData.instance.Load();
		Assert.Equal(9, user.Gold);
		Run("resume");
		Assert.Empty(push.scheduled);
		Run("scene dungeon", "frames 1", "pause");
		// In the dungeon, pausing schedules it 50 to 60 seconds ahead.
		Assert.InRange((push.scheduled.Values.Single().date - System.DateTime.UtcNow).TotalSeconds, 50, 60);
		Run("quit");
		// Quitting cancels it.
		Assert.Empty(push.scheduled);
	}

	[Fact]
	public void IconAdsAreSetUpAndStopAndRestartWithThePause()
	{
		Run("scene title", "frames 1", "pause", "resume");
		string[] calls = printed.ToString().Split('\n').Where(l => l.StartsWith("jp.")).Select(l => l.Split('(')[0].Split('.').Last()).ToArray();
		// Takes the method names of printed calls; pause stops the icon ads and resume starts them
		// again.
		Assert.Equal(new[] { "activateGF", "setIconAd", "setIconAd", "setIconAd", "setIconAd", "loadIconAd", "stopIconAd", "activateGF", "startIconAd" }, calls);
	}

	[Fact]
	public void DebugConsoleTogglesOnF3OrTenTouchesAndDrawsFpsAndMemory()
	{
		Run("scene title", "key F3", "frames 40");
		Assert.Equal("Debug Mode", Engine.GuiText.First());
		// F3 turns the console on; it reads 30 FPS after 40 frames.
		Assert.Contains("FPS: 30", Engine.GuiText);
		Assert.StartsWith("Memory: ", Engine.GuiText.Last());
		Run("touches 10", "frames 1");
		// Ten touches turn it off again.
		Assert.Empty(Engine.GuiText);
	}

	[Fact]
	public void GuiTextAndTextureScaleWithTheScreen()
	{
		Run("scene title", "frames 1");
		Assert.Contains("TitleText size 67\nTitleLogo inset -202.5,-101.25 405x202.5\n", Program.Show());
	}

	[Fact]
	public void DiggersChangeSpeedEveryOneAndAHalfSeconds()
	{
		Run("scene title", "frames 1");
		AnimationState dig = Get<Animation>("Digger1")["dig"];
		float first = dig.speed;
		// The first speed falls between 0.4 and 1.1.
		Assert.InRange(first, 0.4f, 1.1f);
		Run("frames 40");
		Assert.Equal(first, dig.speed);
		Run("frames 10");
		// At 30 FPS, 40 frames are under 1.5 seconds and 50 are over, so the speed changes only
		// after the last 10 frames.
		Assert.NotEqual(first, dig.speed);
	}

	[Fact]
	public void SoundsPlayAtTheirVolumesAndOneBgmAtATime()
	{
		// The title hands the saved switches to AudioController: off, nothing plays.
		user.BGMOn = user.SEOn = false;
		GameData.instance.Save();
		Run("scene title", "frames 1", "click ClickSE");
		user.SEVolume = 0.5f;
		GameSound.instance.PlayKill();
		user.BGMOn = user.SEOn = true;
		GameData.instance.Save();
		Run("scene title", "frames 1", "click ClickSE");
		AudioController other = new GameObject("Other").AddComponent<AudioController>();
		other.gameObject.AddComponent<AudioSource>();
		other.type = AudioController.types.BGM;
		other.PlayThis();
		string[] played = printed.ToString().Split('\n').Where(l => l.StartsWith("play") || l.StartsWith("stop")).ToArray();
		// The first ClickSE plays nothing while the switches are off; another BGM controller
		// starting stops main.
		Assert.Equal(new[] { "play kill at volume 0.5", "play main at volume 1", "play decide at volume 1", "play nothing at volume 1", "stop main" }, played);
		// The BGM that started last becomes PlayingBGM.
		Assert.Equal(other.audio, AudioController.PlayingBGM);
	}

	[Fact]
	public void AssertLogsAFailureWithItsStackTrace()
	{
		Debuger.Assert(true);
		Assert.Equal(string.Empty, logged.ToString());
		Debuger.Assert(false);
		// A false assertion writes the message and stack trace to the error console; a true one
		// writes nothing.
		Assert.Contains("Assertion Error Occured.\n   at Debuger.Assert", logged.ToString());
	}

	[Fact]
	public void UiHelpersHideDestroyAndMoveOn()
	{
		Run("scene main", "frames 1", "click NoticeClose", "frames 100");
		Assert.Null(GameObject.Find("Notice"));
		Assert.NotNull(GameObject.Find("Banner"));
		// After the close, the notice is gone within 100 frames while the banner stays.
		Assert.Null(GameObject.Find("Fade"));
		Run("frames 60");
		// The banner leaves after 60 more frames.
		Assert.Null(GameObject.Find("Banner"));
		Run("scene main", "frames 100");
		// Left alone, the notice is hidden rather than removed.
		Assert.False(Get<MeshRenderer>("Notice").enabled);
		Run("click BannerClose", "frames 1");
		Assert.Null(GameObject.Find("Banner"));
		Run("scene item", "frames 1", "key Escape", "frames 1");
		// Escape in the item scene returns to main.
		Assert.Equal("main", Application.loadedLevelName);
	}
}
