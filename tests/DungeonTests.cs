using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test drives scenes through the Play helpers and reads results from the user, the printed
/// log and Program.Show().
/// </summary>
public class DungeonTests : Play
{
	[Fact]
	public void ARunToItsTargetHoldsTheTreasureShowsTheEndAndMainPaysItOut()
	{
		// A target of 10 is reachable, so the run ends alive on the boss floor itself.
		BattleData battle = Dungeon(10);
		Assert.False(battle.uBattler.dead);
		// A clear raises MaxFloor to the floor reached and counts one challenge and one boss kill.
		Assert.Equal((10, 10, 1, 1f), (battle.Floor, user.MaxFloor, user.ChallengeNum, user.record.KillBossSum));
		Assert.Contains(ItemData.MasterByID(101), battle.RewardItems);
		// The reward is held as treasure and only reaches Gold and Items once main pays it out
		// (see Return below).
		Assert.Equal(battle.RewardItems, user.TreasureItems());
		float gold = user.TreasureGold();
		Assert.True(gold > 0 && gold == battle.RewardGold);
		// The boss loop gives way to the win jingle, both at the default volume of 0.25.
		Assert.EndsWith("play boss (loop) at volume 0.25\nplay win at volume 0.25\n", printed.ToString());

		string shown = Program.Show();
		Assert.Contains("Floor \"10F\"\nLevel \"" + battle.uBattler.Level + "\"\nEnemyName \"" + battle.eBattler.Name + " Lv5\"", shown);
		Assert.Contains("HeadReturn \"帰還\"\n  HeadDead\n  HeadClear\n  Tips \"Tips:ダンジョンで倒れ帰っても、拾ったアイテムは持ち帰れる。\"\n  TreasureGold \"" + gold.ToString("N0"), shown);
		Assert.Equal(battle.RewardItems.Count, GameObject.Find("DropList").transform.childCount);
		Assert.StartsWith(battle.BattleLog.Last() + "\n", Text("BattleLog"));
		// The elite type is changed after the run, so the suffix below shows that the label is
		// redrawn after a click and a frame.
		battle.eBattler.elete = BattlerData.ELETETYPE.MAXHP;
		Run("click Tweet", "frames 1");
		Assert.EndsWith(" Lv5 (強靭)", Text("EnemyName"));
		Assert.Contains("share: ダンジョンに挑戦し、B10Fまで踏破しました！", printed.ToString());

		// Return goes to main, which pays the treasure: gold equals the treasure gold and items
		// keep reward order.
		Run("click Return", "frames 1");
		Assert.Equal(gold, user.Gold);
		Assert.Equal(battle.RewardItems.Select(i => i.ID), user.Items.Select(i => i.MasterID));
	}

	[Fact]
	public void ADeathLeavesTheEquipsInTheDungeonAndALaterRunSalvagesOne()
	{
		UserItemData sword = Give(1), shield = Give(2);
		user.EquipItem(sword, 1);
		user.EquipItem(shield, 2);
		// A target of 1000 is out of reach for a fresh user with two starting equips, so the run
		// ends in death.
		BattleData battle = Dungeon(1000);
		Assert.True(battle.uBattler.dead);
		// Death moves the equips to DeadDrops in slot order; they end up in neither Equips nor
		// Items.
		Assert.Equal(new[] { sword, shield }, user.DeadDrops);
		Assert.Equal((battle.Floor, 1f), (user.LastDie, user.record.DeathSum));
		Assert.Empty(user.Equips);
		Assert.Empty(user.Items);
		// After a long run the log holds exactly 100 entries.
		Assert.Equal(100, battle.BattleLog.Count);
		Assert.Contains("HeadDead \"死亡\"", Program.Show());
		Run("click Tweet");
		Assert.Contains("share: ダンジョンに挑戦し、志半ばでB" + battle.Floor + "Fで" + battle.eBattler.Name + "に殺されました…", printed.ToString());

		// The next run, to floor 3, passes the floor of the last death, and one drop is salvaged
		// there.
		user.LastDie = 2;
		Dungeon(3);
		UserItemData salvaged = user.Salvaged;
		Assert.Contains(salvaged, new[] { sword, shield });
		// Only one of the two drops comes back; the other stays in DeadDrops.
		Assert.Single(user.DeadDrops);
		Assert.Contains("    ItemIcon [" + salvaged.Master().Image + "]", Program.Show());
		// The salvaged item reaches Items only when main pays out.
		Run("scene main");
		Assert.Contains(salvaged, user.Items);
	}

	[Fact]
	public void AVersusRunFightsAnUploadedPlayerUsesABattleAndChangesTheRating()
	{
		user.Name = "先客";
		user.EloRating = 1500;
		UserItemData sword = Give(1);
		user.EquipItem(sword, 1);
		// This user is uploaded as an opponent and then replaced by a fresh one, so the fresh user
		// is matched against the upload.
		user.SendVersesData();
		GameData.instance.user = new UserData();
		Run("scene main", "frames 1", "click VersesStart", "frames 4");
		Assert.Equal("dungeon", Application.loadedLevelName);
		Assert.Equal("先客", user.ConflictData.Name);
		// The opponent's equips are read back as new objects, so they are compared by key and
		// value.
		Assert.Equal(sword.Params.Select(p => (p.Key, p.Value)), user.ConflictData.Equips.Single().Params.Select(p => (p.Key, p.Value)));
		BattleData battle = Finish();
		// Five battles to start, and the versus run uses one.
		Assert.Equal((1, 4f), (battle.Floor, user.BattleNum()));
		// These are the ratings after a win and after a loss against 1500, from a fresh user's
		// starting rating.
		Assert.Equal(battle.Win ? 1225 : 1193, user.EloRating);
		// Second place in either case, behind the uploaded 1500.
		Assert.Equal(2, user.Ranking);
		Assert.Empty(user.DeadDrops);
		// A battle from a partly refilled allowance keeps the refill under way.
		user.HealBattleCount = DateTime.Now.AddHours(2).ToString();
		user.ReduceBattleNum();
		Assert.Equal(3, user.BattleNum());
		// Worked: a refill time 2h away means one battle is still missing (4 left); using another
		// adds 4h, so 3 remain and the refill is 6h away.
		Assert.InRange((DateTime.Parse(user.HealBattleCount) - DateTime.Now).TotalHours, 5.9, 6);
	}

	[Fact]
	public void BattleSpeedSetsTheTimeScaleAndFrameCapAndThePaceFollows()
	{
		Run("scene dungeon", "frames 1");
		// The default speed gives a time scale of 1.9 and 28 frames per second; speed 1 gives 10
		// and 20.
		Assert.Equal(1.9, Time.timeScale, 3);
		Assert.Equal(28, Application.targetFrameRate);
		BattleData battle = DungeonController.instance.battle;
		Run("slide BattleSpeedSlider 0");
		int count = battle.BattleLog.Count;
		Run("frames 6");
		// Over 6 frames, speed 0 adds 1 to 3 log lines and speed 1 adds about 20.
		Assert.InRange(battle.BattleLog.Count - count, 1, 3);
		Run("slide BattleSpeedSlider 1");
		Assert.Equal((10f, 20, 1f), (Time.timeScale, Application.targetFrameRate, user.BattleSpeed));
		count = battle.BattleLog.Count;
		Run("frames 6");
		Assert.InRange(battle.BattleLog.Count - count, 19, 21);
	}

	[Fact]
	public void DungeonMusicPlaysTheBossTracksOncePerChange()
	{
		Run("scene dungeon", "frames 1");
		printed.GetStringBuilder().Clear();
		// Boss tracks are named after the floor. A second non-boss call, at 1002, doesn't replay
		// the battle track.
		DungeonBGM.instance.SetBGM(true, 100);
		DungeonBGM.instance.SetBGM(true, 1000);
		DungeonBGM.instance.SetBGM(false, 1001);
		DungeonBGM.instance.SetBGM(false, 1002);
		DungeonBGM.instance.SetEndBGM(false);
		Assert.Equal("play boss100 (loop) at volume 0.25\nplay boss1000 (loop) at volume 0.25\nplay battle (loop) at volume 0.25\nplay lose at volume 0.25\n", printed.ToString());
	}
}
