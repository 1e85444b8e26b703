/*
 * Enemy master records, read from the EnemyData master file into the static Masters list by
 * LoadMaster and looked up by ID with MasterByID. GetBattler turns a record into a BattlerData
 * whose stats come from one synthetic equip carrying the enemy's parameters. That equip is how
 * enemies reach the same f, i and b sums that players use.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class EnemyData : MasterData
{
	public string Image;
	public int Rank = 1;
	public List<ItemData.ItemParamData> Params = new List<ItemData.ItemParamData>();
	public int Boss;
	public int EventBoss;
	public int MinFloor;
	public int MaxFloor;

	public static List<EnemyData> Masters = new List<EnemyData>();

	public int DropItemNo;
	public ItemData DropItem
	{
		get
		{
			// 0 means no drop; otherwise null is still returned if no item master has that ID.
			if(DropItemNo == 0)
				return null;
			return ItemData.MasterByID(DropItemNo);
		}
	}

	public BattlerData GetBattler()
	{
		BattlerData bd = new BattlerData();
		bd.Name = this.Name;
		bd.Image = this.Image;
		bd.Rank = this.Rank;
		bd.IsBoss = this.Boss > 0;
		UserItemData item = new UserItemData();
		// A new list, but the ItemParamData objects inside are the same instances as the master's.
		item.Params = new List<ItemData.ItemParamData>(Params);
		bd.Equips.Add(item);
		bd.enemy = this;
		return bd;
	}

	public static void LoadMaster()
	{
		Masters.Clear();

		var data = MasterData.LoadMasterDataFile("EnemyData");
		// IDs start at 1 and loading stops at the first index with no name key, so a gap ends the
		// table.
		for(int i = 1; data.ContainsKey(string.Format("{0}.{1}", i, "name")); ++i)
		{
			EnemyData m = new EnemyData();
			m.ID = i;
			m.Name = (string)data[string.Format("{0}.{1}", i, "name")];
			m.Desc = (string)data[string.Format("{0}.{1}", i, "desc")];
			m.Image = (string)data[string.Format("{0}.{1}", i, "image")];
			m.Rank = System.Int32.Parse((string)data[string.Format("{0}.{1}", i, "rank")]);
			m.Boss = System.Int32.Parse((string)data[string.Format("{0}.{1}", i, "boss")]);
			m.EventBoss = System.Int32.Parse((string)data[string.Format("{0}.{1}", i, "eventboss")]);
			m.MinFloor = System.Int32.Parse((string)data[string.Format("{0}.{1}", i, "minfloor")]);
			m.MaxFloor = System.Int32.Parse((string)data[string.Format("{0}.{1}", i, "maxfloor")]);
			m.DropItemNo = System.Int32.Parse((string)data[string.Format("{0}.{1}", i, "dropitem")]);
	
			// Enemy parameters use "i.param.j" keys, unlike the "i.j" keys of items.
			for(int j = 1; data.ContainsKey(string.Format("{0}.param.{1}.key", i, j)); ++j)
			{
				ItemData.ItemParamData param = new ItemData.ItemParamData();
				param.Key = System.Int32.Parse((string)data[string.Format("{0}.param.{1}.{2}", i, j, "key")]);
				param.Value = System.Single.Parse((string)data[string.Format("{0}.param.{1}.{2}", i, j, "value")]);
				param.Level = System.Single.Parse((string)data[string.Format("{0}.param.{1}.{2}", i, j, "level")]);
				m.Params.Add(param);
			}
			Masters.Add(m);
		}
	}

	public static EnemyData MasterByID(int id)
	{
		// Returns null when no record has the ID.
		return Masters.Where(m=>m.ID == id).FirstOrDefault();
	}
}
