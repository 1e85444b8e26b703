/*
 * Item master records read from the ItemData master file into the static Masters list, plus the
 * integer parameter keys used throughout combat. Each item carries a list of ItemParamData
 * entries, and BattlerData sums these by key across equips. NewItem copies a master into a
 * UserItemData with a cost derived from rank and parameter count. LoadMaster must run before
 * MasterByID or NewItem-based lookups find anything.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class ItemData : MasterData
{
	public string Image;
	public int Rank = 1;
	public int Pos; //0:その他 1:武器 2:盾 3:防具 4:装飾 5:携行
	public List<ItemParamData> Params = new List<ItemParamData>();
	public bool NormalDrop = true;

	public static List<ItemData> Masters = new List<ItemData>();

	public string PosName
	{
		get
		{
			string[] names = new string[]{ "その他", "装備: 武器", "装備: 盾", "装備: 防具", "装備: 装飾", "装備: 携行"};
			// Pos outside 0 to 5 throws.
			return names[Pos];
		}
	}

	#region パラメーターキー
	/// <summary>
	/// These keys index ParamName and are the keys BattlerData passes to f, i and b; some numbers
	/// are skipped.
	/// </summary>
	public const int DAMAGE = 1;
	public const int TRUEDAMAGE = 2;
	public const int DAMAGERATE = 3;
	public const int ELEMENT1 = 4;
	public const int ELEMENT2 = 5;
	public const int ELEMENT3 = 6;
	public const int ELEMENT4 = 7;
	public const int ELEMENT5 = 8;
	public const int CRITDAMAGE = 9;
	public const int CRITRATE = 10;
	public const int TWOHAND = 11;
	public const int ARMOR = 12;
	public const int RESIST1 = 13;
	public const int RESIST2 = 14;
	public const int RESIST3 = 15;
	public const int RESIST4 = 16;
	public const int RESIST5 = 17;
	public const int SHIELD = 18;
	public const int HITRATE = 19;
	public const int AVOID = 20;
	public const int SPEED = 21;
	public const int ATTACKNUM = 22;
	public const int MAXHP = 23;
	public const int HPDRAIN = 24;
	public const int DAMAGEDRAIN = 25;
	public const int DEFEATHEAL = 26;
	public const int AUTOHEAL = 27;
	public const int HEALRATE = 28;
	public const int EXPATK = 29;
	public const int EXPRATE = 30;
	public const int GOLDATK = 31;
	public const int GOLDRATE = 32;
	public const int RARERATE = 34;
	public const int HEALDROPFIND = 35;
	public const int STATE1 = 37;
	public const int STATE2 = 38;
	public const int STATE3 = 39;
	public const int STATE4 = 40;
	public const int STATE5 = 41;
	public const int STATE6 = 42;
	public const int STATERESIST = 43;
	public const int TRAPAVOID = 44;
	public const int MAXSTAMINA = 46;
	public const int STAMINAHEAL = 47;
	public const int IGNORESHIELD = 48;
	public const int REBIRTH = 49;
	public const int FLOORSKIP = 50;
	public const int FLOORSTART = 51;
	public const int ITEMCNTRATE = 52;
	public const int EXPSTART = 53;
	public const int PARAMRATE = 54;
	public const int DAMAGEREDUCE = 55;
	public const int DEATHATTACK = 56;
	public const int DAMAGEHPRATE = 57;
	public const int MAXHPDOWN = 58;
	public const int STAMINADOWN = 59;
	public const int LEVELDOWN = 60;
	public const int CRITAVOID = 61;
	public const int AVOIDSTAMINAHEAL = 62;
	public const int HITSTAMINAHEAL = 63;
	public const int RESISTALL = 64;
	public const int COUNTER = 65;
	public const int REFLECT = 66;

	/// <summary>
	/// Keys read as yes/no through b rather than summed: the five elements, TWOHAND and
	/// IGNORESHIELD.
	/// </summary>
	public static List<int> BoolList;
	#endregion

	static ItemData()
	{
		BoolList = new List<int>() { ELEMENT1, ELEMENT2, ELEMENT3, ELEMENT4, ELEMENT5, TWOHAND, IGNORESHIELD };
	}

	public class ItemParamData
	{
		public int Key;
		public float Value;
		public float Level;

		public ItemParamData()
		{
		}

		public string ParamName
		{
			get
			{
				// Indexed directly by Key, so the order must match the constants, and a Key past
				// the end throws.
				return new string[] {
					"",
					"ダメージ",
					"固定ダメージ",
					"ダメージ率",
					"火炎属性攻撃",
					"自然属性攻撃",
					"電撃属性攻撃",
					"神聖属性攻撃",
					"霊気属性攻撃",
					"クリティカルダメージ",
					"クリティカル率",
					"盾装備不可",
					"アーマー",
					"火炎耐性",
					"自然耐性",
					"電撃耐性",
					"神聖耐性",
					"霊気耐性",
					"シールド",
					"命中",
					"回避",
					"速度",
					"攻撃回数",
					"最大HP",
					"HP吸収",
					"与ダメージ吸収",
					"撃破時HP回復",
					"自然回復",
					"回復率",
					"攻撃時取得経験値",
					"取得経験値アップ",
					"攻撃時取得金額",
					"取得金額アップ",
					"シャード取得数アップ",
					"アイテムレア度アップ",
					"ヒールドロップ出現率",
					"ヒールドロップ回復量",
					"毒",
					"恐怖",
					"呪い",
					"麻痺",
					"盲目",
					"拘束",
					"状態異常耐性",
					"トラップ回避率",
					"トラップダメージ軽減",
					"最大スタミナ",
					"戦闘終了時スタミナ回復",
					"シールド貫通",
					"蘇生回数",
					"フロアスキップ率",
					"開始フロア",
					"取得アイテム数アップ",
					"初期経験値",
					"パラメータ成長率",
					"被ダメージ上限",
					"即死攻撃",
					"比率ダメージ",
					"最大HPダウン",
					"スタミナダメージ",
					"レベルダウン",
					"クリティカル回避",
					"回避時スタミナ回復",
					"被弾時スタミナ回復",
					"全耐性",
					"カウンター",
					"ダメージ反射",
					"自動ダメージ",
					"スタミナ自動回復"}[Key];
			}
		}
	}

	public static void LoadMaster()
	{
		Masters.Clear();

		var data = MasterData.LoadMasterDataFile("ItemData");
		// Same rule as enemies: IDs count up from 1 and stop at the first missing name.
		for(int i = 1; data.ContainsKey(string.Format("{0}.{1}", i, "name")); ++i)
		{
			ItemData m = new ItemData();
			m.ID = i;
			m.Name = (string)data[string.Format("{0}.{1}", i, "name")];
			m.Desc = (string)data[string.Format("{0}.{1}", i, "desc")];
			m.Image = (string)data[string.Format("{0}.{1}", i, "image")];
			m.Rank = System.Int32.Parse((string)data[string.Format("{0}.{1}", i, "rank")]);
			m.Pos = System.Int32.Parse((string)data[string.Format("{0}.{1}", i, "pos")]);
			m.NormalDrop = System.Boolean.Parse((string)data[string.Format("{0}.{1}", i, "normaldrop")]);

			for(int j = 1; data.ContainsKey(string.Format("{0}.{1}.key", i, j)); ++j)
			{
				ItemParamData param = new ItemParamData();
				param.Key = System.Int32.Parse((string)data[string.Format("{0}.{1}.{2}", i, j, "key")]);
				param.Value = System.Single.Parse((string)data[string.Format("{0}.{1}.{2}", i, j, "value")]);
				param.Level = System.Single.Parse((string)data[string.Format("{0}.{1}.{2}", i, j, "level")]);
				m.Params.Add(param);
			}
			Masters.Add(m);
		}
	}

	public UserItemData NewItem()
	{
		UserItemData item = new UserItemData();
		item.MasterID = ID;
		item.Params = new List<ItemParamData>(Params);
		// Rank 1 with 3 parameters gives 1 + 3 - 1 = 3; Rank 2 with 1 parameter gives round(4.35)
		// + 0 = 4.
		item.MixCost = Mathf.RoundToInt(Mathf.Pow(item.Master().Rank, 2.12f)) + item.Params.Count - 1;
		return item;
	}

	public static ItemData MasterByID(int id)
	{
		// Returns null when no item has the ID.
		return Masters.Where(m=>m.ID == id).FirstOrDefault();
	}
}
