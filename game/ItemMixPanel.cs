/*
 * Previews and performs mixing two items. SetItem stores the base and used items, computes the
 * result, and fills three panels plus the negated costs. OnMix needs SetItem first; it pays the
 * costs, replaces both items with the result and rebuilds both grids.
 */
using UnityEngine;

public class ItemMixPanel : BehaviourBase
{
	public UserItemData Item1;
	public UserItemData Item2;
	public UserItemData MixResult;

	// Use this for initialization
	void Start ()
	{

	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}

	public void SetItem(UserItemData i1,UserItemData i2)
	{
		Item1 = i1;
		Item2 = i2;
		MixResult = i1.MixItem(i2);

		transform.FindChild("BaseItem").FindChild("LblName").GetComponent<UILabel>().text = i1.Master().Name;
		// The first argument of MixItemDesc differs per panel: 0 for the base item, 2 for the used
		// item and 1 for the result.
		transform.FindChild("BaseItem").FindChild("LblDesc").GetComponent<UILabel>().text = "\n\n" + i1.MixItemDesc(0,i2,MixResult);

		transform.FindChild("UseItem").FindChild("LblName").GetComponent<UILabel>().text = i2.Master().Name;
		transform.FindChild("UseItem").FindChild("LblDesc").GetComponent<UILabel>().text = "\n\n" + i2.MixItemDesc(2,i1,MixResult);

		transform.FindChild("ResultItem").FindChild("LblName").GetComponent<UILabel>().text = MixResult.Master().Name;
		transform.FindChild("ResultItem").FindChild("LblDesc").GetComponent<UILabel>().text = "\n\n" + MixResult.MixItemDesc(1,i1,i2);

		transform.FindChild("Gold").FindChild("LblGold").GetComponent<UILabel>().text = (-MixResult.MixGoldCost) + string.Empty;
		transform.FindChild("Junk").FindChild("LblJunk").GetComponent<UILabel>().text = (-MixResult.MixJunkCost) + string.Empty;
	}

	public void OnMix()
	{
		// Either shortage returns before anything is charged or changed.
		if(MixResult.MixGoldCost > game.user.Gold)
		{
			return;
		}
		
		if(MixResult.MixJunkCost > game.user.Junk)
		{
			return;
		}

		user.CheckTutorial(4);

		game.user.LoseGold(MixResult.MixGoldCost);
		game.user.LoseJunk(MixResult.MixJunkCost);
		
		// Read before the items are removed, so the result can be equipped into the slot if the
		// base item was equipped.
		bool equipflag = user.Equips.IndexOf(Item1) != -1;

		user.LostItem(Item1);
		user.LostItem(Item2);

		MixResult.Protect = true;
		user.record.MixSum ++;
		user.GainGeneratedItem(MixResult);
		GameSound.instance.PlayEquip();
		if(equipflag)
		{
			user.EquipItem(MixResult,MixResult.Master().Pos);		
		}

		GameObject.Find("ItemListGrid").GetComponent<ItemListGrid>().RefreshList();
		GameObject.Find("EquipGrid").GetComponent<ItemListGrid>().RefreshList();
	}
}
