/*
 * Drives the item, shop and extract scenes through Play's commands and checks the user data they
 * change. The tests cover the two item grids and the tooltip, equipping with the two-handed rule,
 * selling, mixing, buying, extracting, clearing new marks and the shopkeeper lines. Each test
 * gives items with Give or EquipItem before it loads a scene, because the grids are filled from
 * the user's lists when the scene starts. It then clicks buttons and reads back the user's lists,
 * gold and junk.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ItemTests : Play
{
	[Fact]
	public void ListsFillFromThePrefabAndAClickInViewShowsTheItem()
	{
		UserItemData shield = Give(2), charm = Give(50);
		// The protected, not-new item shows the protect mark and no NEW text, while the shield
		// keeps its NEW mark, so both row states appear side by side.
		charm.SetProtect();
		charm.IsNew = false;
		// An equipped item goes to EquipGrid and not ItemListGrid, so the list holds only the two
		// given items.
		user.EquipItem(Give(1), 1);
		Run("scene item", "frames 1");
		string shown = Program.Show();
		// Master 50 is expected at Item0001 and master 2 at Item0002; only the first row has the
		// protect sprite, and only the second has NEW text.
		Assert.Contains("ItemListGrid\n  Item0001\n    ItemIcon [i050]\n    Label\n    Protected [protected]\n    ItemNew\n    Selected\n  Item0002\n    ItemIcon [i002]\n    Label\n    Protected\n    ItemNew \"NEW\"", shown);
		Assert.Contains("EquipGrid\n  Item000\n    ItemIcon [i001]\n", shown);
		// An empty equip slot shows no icon, only its slot label.
		Assert.Contains("  Item000\n    ItemIcon\n    Label \"盾\"", shown);
		Run("click Item0002");
		// In view mode a click sets the tooltip to the master name, a blank line, then the item
		// description.
		Assert.Equal(shield.Master().Name + "\n\n" + shield.ItemDesc(), UITooltip.text);
	}

	[Fact]
	public void EquipMovesItemsBetweenTheListsAndATwoHandedWeaponForcesTheShieldOff()
	{
		UserItemData sword = Give(1), shield = Give(2), twoHanded = Give(6), other = Give(117);
		Run("scene item", "frames 1", "click ModeEQUIP");
		// After ModeEQUIP, clicks equip items instead of showing them.
		Click(shield);
		Click(sword);
		// Master 117 does not join the equips and stays in Items.
		Click(other);
		Assert.Equal(new[] { shield, sword }, user.Equips);
		Click(twoHanded);
		// Equipping the two-handed weapon sends both the sword and the shield back to Items, as
		// the next check shows with masters 1, 2 and 117.
		Assert.Equal(new[] { twoHanded }, user.Equips);
		Assert.Equal(new[] { 1, 2, 117 }, user.Items.Select(i => i.MasterID).OrderBy(i => i));
		// A second click on an equipped item unequips it.
		Click(twoHanded);
		Assert.Empty(user.Equips);
		Assert.Contains(twoHanded, user.Items);
		// Equipping removes phase 1 from TutorialPhase.
		Assert.DoesNotContain(1, user.TutorialPhase);
	}

	[Fact]
	public void SellPaysTheBreakValueAndLeavesProtectedItems()
	{
		UserItemData keep = Give(1), sell = Give(19);
		Run("scene item", "frames 1", "click ModePROTECT");
		// In protect mode a click toggles the item's protect flag.
		Click(keep);
		Run("click ModeSELL");
		// The protected item is not sold.
		Click(keep);
		Click(sell);
		Assert.Equal(new[] { keep }, user.Items);
		// A fresh user has zero gold and junk, so the totals equal the sold item's break values
		// exactly.
		Assert.Equal((sell.BreakGold, sell.BreakJunk), (user.Gold, user.Junk));
		// Selling removes tutorial phase 3.
		Assert.DoesNotContain(3, user.TutorialPhase);
	}

	[Fact]
	public void AMixThroughThePanelReplacesBothItemsByOneProtectedResult()
	{
		Run("scene title", "frames 1");
		UserItemData main = Give(1), material = Give(11);
		// Raising main's level to 15 makes the mix cost junk as well as gold, which the later junk
		// check requires.
		main.MixCost = 15;
		user.EquipItem(main, 1);
		user.GainGold(10000);
		user.GainJunk(100);
		Run("scene item", "frames 1", "click ModeMIX");
		Click(main);
		// In mix mode the first click picks the main item and the second the material, which opens
		// ItemMixPanel with a preview of the result.
		Click(material);
		ItemMixPanel panel = Get<ItemMixPanel>("ItemMixPanel");
		UserItemData result = panel.MixResult;
		Assert.True(Get<UIPanel>("ItemMixPanel").enabled);
		Assert.Equal(main.Master().Name, panel.transform.FindChild("ResultItem").FindChild("LblName").GetComponent<UILabel>().text);
		Run("click MixButton");
		// Main was equipped in slot 1, so the result takes its place in Equips, and the material
		// leaves Items.
		Assert.Equal(new[] { result }, user.Equips);
		Assert.Empty(user.Items);
		Assert.True(result.Protect && result.MixJunkCost > 0);
		Assert.Equal((10000 - result.MixGoldCost, 100 - result.MixJunkCost), (user.Gold, user.Junk));
		// Mixing removes tutorial phase 4.
		Assert.DoesNotContain(4, user.TutorialPhase);
		Assert.False(Get<UIPanel>("ItemMixPanel").enabled);
		Assert.StartsWith("no active object", Program.Run("click MixButton"));
		// Once the panel has closed, a second MixButton click finds no active button, so gold,
		// junk and the single item stay as they were.
		Assert.Equal((10000 - result.MixGoldCost, 100 - result.MixJunkCost, 1), (user.Gold, user.Junk, user.Items.Count + user.Equips.Count));
	}

	[Fact]
	public void ABuyTakesThePriceAndTakesTheItemOffTheShop()
	{
		Run("scene title", "frames 1");
		user.GainGold(1000);
		Run("scene shop", "frames 1");
		// Picks the offer for master 2 from the shop grid's buttons.
		ItemButton offer = Engine.Children(GameObject.Find("ItemListGrid")).Select(g => g.GetComponent<ItemButton>()).First(b => b.Itemdata.MasterID == 2);
		Engine.Click(offer.gameObject);
		Run("frames 1");
		float price = offer.Itemdata.BuyGoldCost;
		// The price label shows BuyGoldCost with thousands separators.
		Assert.Equal(price.ToString("N0"), Text("Price"));
		Run("click Buy");
		Assert.Equal(1000 - price, user.Gold);
		Assert.Equal(2, user.Items.Single().MasterID);
		// Buying also takes the master ID off ShopList.
		Assert.DoesNotContain(2, user.ShopList);
	}

	[Fact]
	public void AnExtractPaysItsCostAndGivesTheExtractedItem()
	{
		Run("scene title", "frames 1");
		UserItemData item = Give(50);
		user.GainGold(100000);
		Run("scene extract", "frames 1");
		Click(item);
		Run("frames 1");
		Assert.Equal(item.ExtractGoldCost.ToString("N0"), Text("Price"));
		Run("click Extract");
		Assert.Equal(100000 - item.ExtractGoldCost, user.Gold);
		// The source item is consumed, leaving only the extracted item.
		Assert.Equal((int)ItemTableID.Extract, user.Items.Single().MasterID);
	}

	[Fact]
	public void SellAllSellsEveryUnprotectedItem()
	{
		UserItemData keep = Give(1);
		keep.SetProtect();
		Give(2);
		Give(3);
		Run("scene item", "frames 1", "click SellAll");
		Assert.Equal(new[] { keep }, user.Items);
		// Gold is positive only because the two unprotected items were sold.
		Assert.True(user.Gold > 0);
	}

	[Fact]
	public void NewMarksClearOnClickOrEscape()
	{
		Give(1);
		user.EquipItem(Give(2), 2);
		Run("scene item", "frames 1", "click ClearNew");
		// ClearNew clears IsNew in both lists, equipped items included.
		Assert.DoesNotContain(user.Items.Concat(user.Equips), i => i.IsNew);
		Assert.DoesNotContain("ItemNew \"NEW\"", Program.Show());
		Give(3);
		Run("key Escape", "frames 1");
		// Escape leaves the item scene, and on the way out it also clears the mark of the item
		// given after ClearNew.
		Assert.False(user.Items.Last().IsNew);
	}

	[Fact]
	public void ShopAndExtractLinesFollowTheVisitsAndTheShopClearsItsNewMark()
	{
		Run("scene shop", "frames 1");
		// The first visit shows an empty line and clears shopnew.
		Assert.Equal(string.Empty, Text("Serif"));
		Assert.False(user.shopnew);
		Run("scene shop", "frames 1");
		// The second shop visit shows the shopkeeper's line.
		Assert.StartsWith("アネット\n「アンタも大変そうねー", Text("Serif"));
		Run("scene extract", "frames 1", "scene extract", "frames 1");
		Assert.StartsWith("魔女ルゥ\n「アイテムは幾らあっても", Text("Serif"));
		// Each scene load counts one visit.
		Assert.Equal((2f, 2f), (user.ShopOpenNum, user.ExtractOpenNum));
	}
}
