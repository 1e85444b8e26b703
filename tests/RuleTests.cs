/*
 * Checks the game rules directly on the data types, without scenes. The rules covered are damage,
 * states, revive, levels and stamina, enemy choice by floor, drop ranks, floor skips, versus
 * scaling, mixing, costs and extraction, the treasure payout, Elo rating, the battle count timer,
 * master data parsing and the cloud upload queue. Item builds an item from flat (key, value,
 * level) triples, and Fighter makes that item a battler's only equip. So the parameters a test
 * passes to Fighter are that fighter's whole set of item stats. Expected numbers are the values
 * the rules produce for these inputs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using KiiCorp.Cloud.Storage;
using Xunit;

public class RuleTests : Play
{
	/// <summary>An item of (key, value, level) triples.</summary>
	static UserItemData Item(int mixCost, params float[] p)
	{
		// Every built item uses master 1; tests vary only MixCost and the params.
		UserItemData item = new UserItemData { MasterID = 1, MixCost = mixCost };
		// p is read three at a time, so a length that is not a multiple of three throws on the
		// last partial triple.
		for(int i = 0; i < p.Length; i += 3)
			item.Params.Add(new ItemData.ItemParamData { Key = (int)p[i], Value = p[i + 1], Level = p[i + 2] });
		return item;
	}

	static BattlerData Fighter(params float[] p)
	{
		// The single equip has level 1.
		return new BattlerData { Equips = { Item(1, p) } };
	}

	/// <summary>
	/// Hit rate given to every attacker here so that its attacks land.
	/// </summary>
	const float SURE_HIT = 10000;

	[Fact]
	public void DamageTakesArmourOrTheLeastResistedElementAndShieldsAndCriticalsChangeIt()
	{
		BattlerData target = Fighter(ItemData.ARMOR, 5, 1, ItemData.RESIST1, 2, 1, ItemData.RESIST2, 9, 1, ItemData.CRITAVOID, 100, 1);
		Fighter(ItemData.HITRATE, SURE_HIT, 1, ItemData.DAMAGE, 20, 1).Attack(target);
		// A plain 20-damage hit against armour 5 leaves 75 of the starting 100 hp.
		Assert.Equal(75, target.hp);
		Fighter(ItemData.HITRATE, SURE_HIT, 1, ItemData.DAMAGE, 20, 1, ItemData.ELEMENT1, 1, 1, ItemData.ELEMENT2, 1, 1).Attack(target);
		// With both elements, the hit uses element 1, which the target resists with 2 rather than
		// 9; it takes 28 more, 75 to 47, and LastDealElement records 1.
		Assert.Equal((47f, 1), (target.hp, target.LastDealElement));

		BattlerData shielded = Fighter(ItemData.SHIELD, 1e9f, 1, ItemData.CRITAVOID, 100, 1);
		Fighter(ItemData.HITRATE, SURE_HIT, 1).Attack(shielded);
		// The shield of 1e9 guards the whole hit and logs Guard!.
		Assert.Equal(100, shielded.hp);
		Assert.Contains(shielded.RecentLog, l => l.text == "Guard!");
		Fighter(ItemData.HITRATE, SURE_HIT, 1, ItemData.IGNORESHIELD, 1, 1).Attack(shielded);
		// IGNORESHIELD lets a hit with no DAMAGE parameter through for 10.
		Assert.Equal(90, shielded.hp);

		BattlerData critical = Fighter(ItemData.HITRATE, SURE_HIT, 1, ItemData.CRITRATE, 1e6f, 1, ItemData.DAMAGE, 20, 1);
		BattlerData armoured = Fighter(ItemData.ARMOR, 100, 1, ItemData.SHIELD, 1e9f, 1);
		critical.Attack(armoured);
		// The critical hit passes the armoured target's shield and leaves it at 55, and it costs
		// the attacker 3 stamina, 100 to 97.
		Assert.Equal((55f, 97f), (armoured.hp, critical.stm));
	}

	[Fact]
	public void StatesLandAboveResistanceBlockHealingWhilePoisonedAndExpire()
	{
		BattlerData resistant = Fighter(ItemData.CRITAVOID, 100, 1, ItemData.STATERESIST, 20, 1);
		Fighter(ItemData.HITRATE, SURE_HIT, 1, ItemData.STATE1, 10, 1).Attack(resistant);
		// STATERESIST 20 is above STATE1's 10, so no turns are set.
		Assert.Equal(0, resistant.StateTurns[0]);

		BattlerData target = Fighter(ItemData.CRITAVOID, 100, 1);
		Fighter(ItemData.HITRATE, SURE_HIT, 1, ItemData.STATE1, 10, 1).Attack(target);
		// The state lands with value 9 for 19 turns, and hp drops from 100 to 81.
		Assert.Equal((9f, 19, 81f), (target.StateValues[0], target.StateTurns[0], target.hp));
		target.Healed(50);
		// While the state is on, a heal of 50 changes nothing.
		Assert.Equal(81, target.hp);
		target.StateTurns[0] = 1;
		Fighter(ItemData.HITRATE, SURE_HIT, 1).Attack(target);
		// With one turn left, the next hit ends the state and takes 19 hp, 81 to 62.
		Assert.Equal((0f, 62f), (target.StateValues[0], target.hp));
		target.Healed(5);
		// Once the state is gone, healing works: 62 + 5 = 67.
		Assert.Equal(67, target.hp);
	}

	[Fact]
	public void ReviveLevelsAndStamina()
	{
		BattlerData hero = Fighter();
		hero.ReviveCount = 1;
		hero.Damaged(1000);
		// A lethal hit with one revive left restores 100 hp and uses the revive.
		Assert.Equal((100f, 0f, false), (hero.hp, hero.ReviveCount, hero.dead));
		hero.Damaged(1000);
		// With no revives left, the next lethal hit kills.
		Assert.True(hero.dead);

		BattlerData learner = Fighter();
		learner.hp = 1;
		learner.GainLevel(500);
		// 500 exp from level 1 reaches level 3 with Exp at 154, records two level-ups and lifts hp
		// from 1 to 120.
		Assert.Equal((3f, 154f, 2f, 120f), (learner.Level, learner.Exp, learner.RecentLevelup, learner.hp));
		learner.LostStamina(100);
		// Losing all 100 stamina kills.
		Assert.True(learner.dead);
		learner.HealStamina(500);
		// Stamina healing stops at 100.
		Assert.Equal(100, learner.stm);
	}

	[Fact]
	public void EnemiesComeFromTheMastersWithElitesAndLevelsByFloor()
	{
		BattleData battle = new BattleData(user, EnemyData.Masters[0], 100);
		// Floors 10 and 1000 bring a boss whose Boss value equals the floor.
		Assert.Equal((10, 1000), (battle.GetNextEnemy(10).Boss, battle.GetNextEnemy(1000).Boss));
		EnemyData normal = battle.GetNextEnemy(15);
		// Other floors bring a normal enemy whose floor range holds the floor.
		Assert.True(normal.Boss == 0 && normal.MinFloor <= 15 && 15 <= normal.MaxFloor);
		battle.BattledCount = 255;
		// At BattledCount 255, floor 15 brings the boss with value 9999.
		Assert.Equal(9999, battle.GetNextEnemy(15).Boss);

		int[] elites = new[] { 15, 20, 25, 30, 35 }.Where(f =>
		{
			battle.Floor = f;
			battle.NextEnemy(normal);
			return battle.eBattler.elete != BattlerData.ELETETYPE.NONE;
		}).ToArray();
		// Of floors 15 to 35 in steps of 5, only 25 and 35 give elites.
		Assert.Equal(new[] { 25, 35 }, elites);
		battle.Floor = 200;
		battle.NextEnemy(normal);
		Assert.Equal(98, battle.eBattler.Level);
		battle.Floor = 32;
		battle.NextEnemy(normal);
		// Floor 200 gives level 98 and floor 32 gives level 13.
		Assert.Equal(13, battle.eBattler.Level);

		user.BattleMode = UserData.BATTLE_MODE_EVENT;
		battle.NextEnemy(normal);
		// Event mode lifts the same floor 32 to level 46.
		Assert.Equal(46, battle.eBattler.Level);
		battle.BattledCount = 1;
		// In event mode with BattledCount 1, floor 20 brings the event boss 20.
		Assert.Equal(20, battle.GetNextEnemy(20).EventBoss);
		EnemyData eventNormal = battle.GetNextEnemy(15);
		// In event mode a floor 15 enemy has a range that holds 101.
		Assert.True(eventNormal.MinFloor <= 101 && 101 <= eventNormal.MaxFloor);
	}

	[Fact]
	public void DropRanksFavourRankOneAndRareRateFlattensThem()
	{
		BattleData battle = new BattleData(user, EnemyData.Masters[0], 100);
		int[] ranks = Enumerable.Range(0, 2000).Select(i => battle.DropRank()).ToArray();
		// Of 2000 drops, more than half are rank 1 and fewer than 50 are rank 5.
		Assert.True(ranks.Count(r => r == 1) > 1000 && ranks.Count(r => r == 5) < 50);
		battle.uBattler.Equips.Add(Item(1, ItemData.RARERATE, 100000, 1));
		ranks = Enumerable.Range(0, 2000).Select(i => battle.DropRank()).ToArray();
		// A huge RARERATE lifts rank 5 above 300 of 2000.
		Assert.True(ranks.Count(r => r == 5) > 300);
	}

	[Fact]
	public void FloorSkipsNeverPassATenthFloor()
	{
		BattleData battle = new BattleData(user, EnemyData.Masters[0], 100);
		battle.uBattler.Equips.Add(Item(1, ItemData.FLOORSKIP, 100, 1));
		List<int> floors = new List<int>();
		while(battle.Floor < 100)
		{
			battle.ProgressFloor();
			floors.Add(battle.Floor);
		}
		// Every multiple of 10 from 10 to 100 is reached, so skips stop on each tenth floor.
		Assert.Equal(Enumerable.Range(1, 10).Select(i => i * 10), floors.Where(f => f % 10 == 0));
		// 50 steps reach floor 100.
		Assert.Equal(50, floors.Count);
	}

	[Fact]
	public void VersesEnemyScalesDownEquipmentOverItemLevel500()
	{
		BattleData battle = new BattleData(user, EnemyData.Masters[0], 100);
		UserData.VersesData data = new UserData.VersesData { Name = "相手", Equips = new List<UserItemData> { Item(1000, ItemData.DAMAGE, 10, 1) } };
		battle.VersesEnemy(data);
		battle.VersesEnemy(data);
		// At item level 1000 the enemy's damage is 5, not 10; a second call doesn't halve it
		// again, and the opponent's own item keeps 10.
		Assert.Equal(("相手", 5f, 10f), (battle.eBattler.Name, battle.eBattler.f(ItemData.DAMAGE), data.Equips[0].f(ItemData.DAMAGE)));
		battle.VersesEnemy(new UserData.VersesData { Equips = new List<UserItemData> { Item(500, ItemData.DAMAGE, 10, 1) } });
		// At level 500 the damage is unchanged.
		Assert.Equal(10, battle.eBattler.f(ItemData.DAMAGE));
	}

	[Fact]
	public void MixKeepsTheLargerValueAndTheEightHighestLevels()
	{
		// Main has keys 1 to 6 with value 10 at levels 5, 1, 4, 4, 4, 4; the material has key 1 at
		// level 1, keys 7 to 9 at level 5 and key 10 with value 0 at level 9.
		UserItemData main = Item(3, 1, 10, 5, 2, 10, 1, 3, 10, 4, 4, 10, 4, 5, 10, 4, 6, 10, 4);
		UserItemData material = Item(4, 1, 6, 1, 7, 3, 5, 8, 3, 5, 9, 3, 5, 10, 0, 9);
		material.Protect = true;
		UserItemData mixed = main.MixItem(material);
		// Ten keys go in and eight come out; key 2 at level 1 and key 10 with value 0 are left
		// out.
		Assert.Equal(new[] { 1, 3, 4, 5, 6, 7, 8, 9 }, mixed.Params.Select(p => p.Key).OrderBy(k => k));
		// Key 1 is in both items: its levels add, 5 + 1 = 6, and its value becomes 12 from 10 and
		// 6.
		Assert.Equal((12f, 6f), (mixed.f(1), mixed.Params.First(p => p.Key == 1).Level));
		// The result's MixCost is 3 + 4 = 7, and the result is protected.
		Assert.Equal((7, true), (mixed.MixCost, mixed.Protect));
		// When the material's value is lower, main's 10 stays.
		Assert.Equal(10, main.MixItem(Item(1, 3, 2, 1)).f(3));
	}

	[Fact]
	public void CostsFollowTheItemLevelAndExtractKeepsTheTopParameter()
	{
		UserItemData item = Item(10, (int)ItemParamKeyTypes.TakeMoney, 3, 1, (int)ItemParamKeyTypes.TakeJunk, 2, 2, ItemData.DAMAGE, 9, 3);
		// At level 10 with TakeMoney 3 and TakeJunk 2, breaking pays 59 gold and 12 junk.
		Assert.Equal((59f, 12f), (item.BreakGold, item.BreakJunk));
		Assert.Equal((2553f, 2553f), (item.BuyGoldCost, item.ExtractGoldCost));
		// Mixing at level 10 costs 107 gold and no junk; at level 20 it costs 11 junk.
		Assert.Equal((107f, 0f, 11f), (item.MixGoldCost, item.MixJunkCost, Item(20).MixJunkCost));
		UserItemData extracted = item.ExtractedItem();
		// The extracted item is master 117, new and protected, and its MixCost of 3 is the level
		// of DAMAGE, the parameter with the highest level.
		Assert.Equal((117, 3, true, true), (extracted.MasterID, extracted.MixCost, extracted.IsNew, extracted.Protect));
		// Only DAMAGE is kept, with value 9 turned into 6.
		Assert.Equal((ItemData.DAMAGE, 6f), (extracted.Params.Single().Key, extracted.Params.Single().Value));
		extracted = Item(10).ExtractedItem();
		// With no parameters, the extract keeps the source's level of 10 and has no params.
		Assert.Equal((10, 0), (extracted.MixCost, extracted.Params.Count));
	}

	[Fact]
	public void TreasurePaysOutOnceUnlocksTheDeepDungeonAndRerollsTheShop()
	{
		// With nothing gained, the deal returns false.
		Assert.False(user.FinishTreasureDeal());
		user.GainTreasureGold(100);
		user.GainTreasureJunk(5);
		user.GainTreasureItem(ItemData.MasterByID(117));
		user.Salvaged = ItemData.MasterByID(1).NewItem();
		user.MaxFloor = 100;
		user.ChallengeNum = 14;
		Assert.True(user.FinishTreasureDeal());
		// The first deal pays out; a second one has nothing left.
		Assert.False(user.FinishTreasureDeal());
		// MaxFloor 100 raises TargetFloorMax to 1000.
		Assert.Equal((100f, 5f, 1000), (user.Gold, user.Junk, user.TargetFloorMax));
		// The treasure item comes first and protected, and the salvaged item follows unprotected.
		Assert.Equal(new[] { (117, true), (1, false) }, user.Items.Select(i => (i.MasterID, i.Protect)));
		Assert.Null(user.Salvaged);
		// The deal uploads one VersesData object.
		Kii.Bucket("VersesData").Count(new KiiQuery(), (b, q, count, e) => Assert.Equal(1, count));
		List<int> shop = user.ShopList;
		Assert.Equal(shop.OrderBy(i => i), shop);
		// At ChallengeNum 14 the shop is rerolled, sorted, with 16 normal-drop items, and it
		// differs from a fresh user's list.
		Assert.Equal(16, shop.Count(i => ItemData.MasterByID(i).NormalDrop));
		Assert.NotEqual(new UserData().ShopList, shop);

		user.ChallengeNum = 20;
		user.GainTreasureGold(1);
		user.FinishTreasureDeal();
		Assert.True(user.AdsView);
		// At ChallengeNum 20 the deal sets AdsView and keeps the same shop list object.
		Assert.Same(shop, user.ShopList);
	}

	[Fact]
	public void EloRatingMovesBetween1And32AndStaysAbove0()
	{
		user.ConflictData = new UserData.VersesData { EloRating = 1520 };
		user.SetElorating(true);
		Assert.Equal(1226, user.EloRating);
		user.ConflictData.EloRating = 3000;
		user.SetElorating(true);
		// A win against 1520 gives 1226; against 3000 it gains the most, 32, to 1258.
		Assert.Equal(1258, user.EloRating);
		user.ConflictData.EloRating = 100;
		user.SetElorating(true);
		// Against 100 the win gains the least, 1.
		Assert.Equal(1259, user.EloRating);
		user.EloRating = 10;
		user.ConflictData.EloRating = 0;
		user.SetElorating(false);
		// A loss from 10 against 0 stops at 1 instead of going to zero or below.
		Assert.Equal(1, user.EloRating);
	}

	[Fact]
	public void OneBattleComesBackEveryFourHours()
	{
		Assert.Equal(5, user.BattleNum());
		user.ReduceBattleNum();
		// A fresh user has 5 battles, and each ReduceBattleNum takes one.
		Assert.Equal(4, user.BattleNum());
		user.ReduceBattleNum();
		Assert.Equal(3, user.BattleNum());
		user.HealBattleCount = DateTime.Now.AddHours(-1).ToString();
		// Counting from one hour ago restores all five.
		Assert.Equal(5, user.BattleNum());
	}

	[Fact]
	public void MastersLoadEveryRowAndTheParserKeepsSegmentsWithOneEquals()
	{
		string data = Path.Combine(AppContext.BaseDirectory, "Resources", "Data");
		// Each line of a master data file becomes one master.
		Assert.Equal(File.ReadAllLines(data + "/ItemData.txt").Length, ItemData.Masters.Count);
		Assert.Equal(File.ReadAllLines(data + "/EnemyData.txt").Length, EnemyData.Masters.Count);
		Assert.DoesNotContain(null, user.ShopItems());
		File.WriteAllText(data + "/Parse.txt", "a=1;\nb=2=3;c\t=x\r\n;a=4;d");
		Hashtable parsed = MasterData.LoadMasterDataFile("Parse");
		File.Delete(data + "/Parse.txt");
		// Segments split on ';' and line breaks; b=2=3 with two equals signs and d with none are
		// dropped, the tab after c is trimmed, and the later a overrides the earlier one.
		Assert.Equal(new[] { "a=4", "c=x" }, parsed.Keys.Cast<string>().OrderBy(k => k).Select(k => k + "=" + parsed[k]));
	}

	[Fact]
	public void CloudUploadsOneQueuedObjectPerLoginReplacingTheOldOneAndKeepItOnAFailedLogin()
	{
		KiiCloudData.instance.SaveGlobalObject("Test", new byte[] { 1 });
		// The first upload stores its bytes as Base64 in Data.
		Assert.Equal(new[] { "AQ==" }, Sent());
		string password = user.KiiUserPass;
		user.KiiUserPass = "wrong";
		KiiCloudData.instance.SaveGlobalObject("Test", new byte[] { 2 });
		// With the wrong password the login fails, and the bucket keeps the earlier object.
		Assert.Equal(new[] { "AQ==" }, Sent());
		user.KiiUserPass = password;
		KiiCloudData.instance.SaveGlobalObject("Test", new byte[] { 3 });
		// After a good login, the one Test object is replaced by a queued upload.
		Assert.Equal(new[] { "Ag==" }, Sent());
	}

	static string[] Sent()
	{
		string[] sent = null;
		// The return value relies on Query calling back before it returns.
		Kii.Bucket("Test").Query(new KiiQuery(), (result, e) => sent = result.Select(o => (string)o["Data"]).ToArray());
		return sent;
	}
}
