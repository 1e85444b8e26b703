/*
 * Holds one player's persistent state: settings, inventory and equipment, currencies, discovery
 * lists, tutorial progress, versus rating and lifetime statistics, written and read as a whole
 * through SaveIt under one key in a compressed file. Dungeon rewards first collect in a private
 * Treasure stash through the GainTreasure methods and reach gold, junk and items only when
 * FinishTreasureDeal runs. FinishTreasureDeal then clears the stash and may raise the floor cap,
 * rotate the shop or request an ad. Equipping and unequipping move an item between Items and
 * Equips. Play time builds up at each Save from SaveTime.
 */
using System;
using SaveIt;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;

public class UserData
{
	/// <summary>
	/// Lifetime totals. PlayTime grows at each Save, and ClearTime is written once, the first time
	/// a save sees MaxFloor at 100 or more.
	/// </summary>
	public struct WarRecord
	{
		public float KillSum;
		public float KillBossSum;
		public float GoldSum;
		public float JunkSum;
		public float ItemSum;
		public float MixSum;
		public float DeathSum;
		public float PlayTime;
		public float ClearTime;
	}

	/// <summary>
	/// The single key the whole object is stored under. It is also the PlayerPrefs key that is
	/// deleted when saving fails.
	/// </summary>
	const string SAVE_PATH = "Game.User.Data";

	public string Name = "名無しの旅人";
	public string UniqueKey = System.Guid.NewGuid().ToString();

	public bool BGMOn = true;
	public bool SEOn = true;

	public float BGMVolume = 0.25f;
	public float SEVolume = 0.25f;

	public float BattleSpeed = 0.1f;

	public const int ITEM_MAX = 200;
	public List<UserItemData> Items = new List<UserItemData>();
	public List<UserItemData> Equips = new List<UserItemData>();
	public List<UserItemData> DeadDrops = new List<UserItemData>();
    public UserItemData Salvaged;

	public int LastDie;

    /// <summary>
    /// GainItem and DefeatEnemy remove an ID before appending it, so through them each ID appears
    /// once and the last entry is the most recently seen.
    /// </summary>
    public List<int> ItemDictList = new List<int>();
    public List<int> EnemyDictList = new List<int>();

    public float Gold;
    public float Junk;

    /// <summary>
    /// TargetFloorMax is raised to 1000 by FinishTreasureDeal once MaxFloor reaches 100 outside
    /// easy mode.
    /// </summary>
    public int LastTargetFloor = 10;
    public int TargetFloorMax = 100;
    public int MaxFloor;
    public int ChallengeNum;

    /// <summary>
    /// Pending tutorial steps: CheckTutorial removes one, and RecentTutorial reports the first one
    /// still left.
    /// </summary>
    public List<int> TutorialPhase = new List<int> { 0, 1, 2, 3, 4 };

    /// <summary>
    /// Starting shop contents as master IDs. ShopItems resolves them, and FinishTreasureDeal may
    /// replace the list.
    /// </summary>
    public List<int> ShopList = new List<int> { 1,2,7,11,16,17,22,29,35,41,54,57,64,71,87,100 };

    public bool EasyMode;

	public float ShopOpenNum;
	public float ExtractOpenNum;
	public float JunkOpenNum;

	public bool CreateChara = false;

	public string KiiUserID = string.Empty;
	public string KiiUserPass = string.Empty;

	/// <summary>
	/// Text form of the moment the battle allowance is full again. An empty value means it is
	/// already full (see BattleNum).
	/// </summary>
	public string HealBattleCount = string.Empty;

    public float EloRating = 1200;

	public float Ranking = -1;

	/// <summary>
	/// Opponent snapshot; SetElorating reads it, so it must be set before a versus result is
	/// scored.
	/// </summary>
	public VersesData ConflictData;

	public class VersesData
	{
		public string Name = string.Empty;
		public float EloRating = 1200;
		public List<UserItemData> Equips;
    }

	/// <summary>
	/// Start of the play-time interval not yet counted; Save adds the time since then to PlayTime.
	/// </summary>
	DateTime SaveTime = DateTime.Now;

	public WarRecord record;

	public int BattleMode;

	/// <summary>
	/// Rewards gathered during the current run, held until FinishTreasureDeal pays them out.
	/// </summary>
	struct Treasure
	{
		public bool Deal;
		public float Gold;
		public float Junk;
		public List<ItemData> Drops;
	}

	private Treasure treasure = new Treasure { Drops = new List<ItemData>() };

    /// <summary>
    /// Set to true whenever the shop list is rotated.
    /// </summary>
    public bool shopnew = true;

    public UserData()
    {
    }

	public HashSet<int> ItemDict {
		set {
		}
	}

	public HashSet<int> EnemyDict {
		set {
		}
	}

	public bool AdsView;

	public void Save()
    {
		try {
			// game time
			record.PlayTime += (float)(DateTime.Now - SaveTime).TotalSeconds;
			// ClearTime stays 0 until this first succeeds; after that it is non-zero and is never
			// overwritten.
			if (record.ClearTime == 0 && MaxFloor >= 100) {
				record.ClearTime = record.PlayTime;
			}
			// Resetting here makes the next save add only the newly elapsed time.
			SaveTime = DateTime.Now;

			var save = new SaveContext(new SaveIt.TableSerializer.File(UnityEngine.Application.persistentDataPath + "/Game.User.Data") { UseCompression = true });
			save.Save(this, SAVE_PATH);
			save.Flush();

			UnityEngine.Debug.Log("saved.");
        } catch (System.Exception ex) {
            // On failure the PlayerPrefs copy is dropped and the error text is kept under
            // "DebugLog".
            UnityEngine.PlayerPrefs.DeleteKey(SAVE_PATH);

            UnityEngine.PlayerPrefs.SetString("DebugLog", ex.Message + " " + ex.StackTrace);

            UnityEngine.Debug.LogError(ex.Message + " " + ex.StackTrace);
        }
    }

    /// <summary>
    /// Returns null when no save exists. If the compressed read throws, it retries with PlayerPrefs
    /// on the web player, or with an uncompressed file context when the file exists.
    /// </summary>
    public static UserData Load()
    {
        try {
			var load = new LoadContext(new SaveIt.TableSerializer.File(UnityEngine.Application.persistentDataPath + "/Game.User.Data") { UseCompression = true });

			if (load.Exists(SAVE_PATH))
				return load.Load<UserData>(SAVE_PATH);
			else
				return null;
        } catch (System.Exception) {
			LoadContext load;
			if (UnityEngine.Application.isWebPlayer)
				load = LoadContext.FromPlayerPrefs(SAVE_PATH);
			else if (!File.Exists(UnityEngine.Application.persistentDataPath + "/Game.User.Data"))
				return null;
			else
				load = LoadContext.FromFile(UnityEngine.Application.persistentDataPath + "/Game.User.Data");

			if (load.Exists(SAVE_PATH))
                return load.Load<UserData>(SAVE_PATH);
			else
                return null;
        }
    }

    /// <summary>
    /// Gold is a float capped at int.MaxValue, while GoldSum adds the full value uncapped: with
    /// Gold 100, GainGold(50) gives 150 and GoldSum grows by 50.
    /// </summary>
    public void GainGold(float value)
    {
        Gold = UnityEngine.Mathf.Min(Gold + value, int.MaxValue);
        record.GoldSum += value;
    }

    /// <summary>
    /// Clamps at zero (30 minus 50 gives 0), and the loss is not recorded in the statistics.
    /// </summary>
    public void LoseGold(float value)
    {
        Gold = UnityEngine.Mathf.Max(Gold - value, 0);
    }

    public void GainJunk(float value)
    {
        Junk = UnityEngine.Mathf.Min(Junk + value, int.MaxValue);
        record.JunkSum += value;
    }

    public void LoseJunk(float value)
    {
        Junk = UnityEngine.Mathf.Max(Junk - value, 0);
    }

    /// <summary>
    /// Items whose master Pos is 0 are protected when created. Each gain also marks the ID as
    /// discovered and counts toward ItemSum.
    /// </summary>
    public void GainItem(ItemData NewItem)
    {
        UserItemData u = NewItem.NewItem();
        if (NewItem.Pos == 0)
            u.SetProtect();

        Items.Add(u);

        if (ItemDictList.IndexOf(NewItem.ID) != -1)
            ItemDictList.Remove(NewItem.ID);
        ItemDictList.Add(NewItem.ID);

        record.ItemSum += 1;
    }

    /// <summary>
    /// A null enemy changes nothing. An enemy with Boss &gt; 0 counts toward both kill totals.
    /// </summary>
    public void DefeatEnemy(EnemyData enemy)
    {
        if (enemy == null)
            return;

        record.KillSum += 1;

        if (enemy.Boss > 0)
            record.KillBossSum += 1;

        if (EnemyDictList.IndexOf(enemy.ID) != -1)
            EnemyDictList.Remove(enemy.ID);
        EnemyDictList.Add(enemy.ID);
    }

    /// <summary>
    /// Unlike GainItem, this adds no discovery entry and no ItemSum count.
    /// </summary>
    public void GainGeneratedItem(UserItemData NewItem)
    {
        Items.Add(NewItem);
    }

    /// <summary>
    /// Removes the item from whichever list holds it. An item held by neither list leaves both
    /// unchanged.
    /// </summary>
    public void LostItem(UserItemData Target)
    {
        if (Items.IndexOf(Target) != -1)
            Items.Remove(Target);
        if (Equips.IndexOf(Target) != -1)
            Equips.Remove(Target);
    }

    /// <summary>
    /// Credits go through GainGold and GainJunk, so a sale also adds to GoldSum and JunkSum and
    /// clears tutorial step 3.
    /// </summary>
    public void SellItem(UserItemData Target)
    {
        LostItem(Target);
        GainGold(Target.BreakGold);
        GainJunk(Target.BreakJunk);
        CheckTutorial(3);
    }

    /// <summary>
    /// Finds the first equipped item whose master Pos matches, or null when the slot is empty.
    /// </summary>
    public UserItemData NowEquip(int Pos = 0)
    {
        return Equips.Where(i => i.Master().Pos == Pos).FirstOrDefault();
    }

    /// <summary>
    /// Pos 0 is ignored. The slot is emptied first, so a null Target simply unequips it.
    /// Afterwards, if CanEquipShield returns false, slot 2 is also emptied.
    /// </summary>
    public void EquipItem(UserItemData Target = null, int Pos = 0)
    {
        if (Pos == 0)
            return;

        CheckTutorial(1);

        UnarmPos(Pos);

        if (Target != null) {
            Equips.Add(Target);
            Items.Remove(Target);
        }

        if (!CanEquipShield())
            UnarmPos(2);
    }

    /// <summary>
    /// Returns false as soon as any equipped item's b call with the Arms key returns true.
    /// </summary>
    public bool CanEquipShield()
    {
        foreach (UserItemData i in Equips) {
            if (i.b((int)ItemParamKeyTypes.Arms))
                return false;
        }
        return true;
    }

    public void UnarmPos(int Pos)
    {
        var n = NowEquip(Pos);
        if (n != null)
            UnarmItem(n);
    }

    /// <summary>
    /// Acts only on equipped items, putting them back into Items.
    /// </summary>
    public void UnarmItem(UserItemData Target)
    {
        if (Equips.Contains(Target)) {
            Items.Add(Target);
            Equips.Remove(Target);
        }
    }

    /// <summary>
    /// Setting Deal makes FinishTreasureDeal pay out. The stash total is capped at int.MaxValue.
    /// </summary>
    public void GainTreasureGold(float value)
    {
		treasure.Deal = true;
		treasure.Gold = UnityEngine.Mathf.Min(treasure.Gold + value, int.MaxValue);
    }

    public void GainTreasureJunk(float value)
    {
		treasure.Deal = true;
		treasure.Junk = UnityEngine.Mathf.Min(treasure.Junk + value, int.MaxValue);
    }

    public void GainTreasureItem(ItemData Master)
    {
		treasure.Deal = true;
		if (treasure.Drops == null)
			treasure.Drops = new List<ItemData>();
		treasure.Drops.Add(Master);
    }

    public List<ItemData> TreasureItems()
    {
		return treasure.Drops;
    }

    /// <summary>
    /// A null ShopList is replaced by an empty one, and each ID is resolved through
    /// ItemData.MasterByID in list order.
    /// </summary>
    public List<ItemData> ShopItems()
    {
        if (ShopList == null)
            ShopList = new List<int>();
        var r = new List<ItemData>();
        foreach (var i in ShopList) {
            r.Add(ItemData.MasterByID(i));
        }
        return r;
    }

    public float TreasureGold()
    {
        return treasure.Gold;
    }

    /// <summary>
    /// Returns false and does nothing when no reward is pending. Payouts go through GainGold,
    /// GainJunk and GainItem so statistics and discovery lists update, and the stash is reset
    /// afterwards.
    /// </summary>
    public bool FinishTreasureDeal()
    {
		if (treasure.Deal) {
            GainGold(treasure.Gold);
            GainJunk(treasure.Junk);

			foreach (var d in treasure.Drops) {
                GainItem(d);
            }

            if (Salvaged != null) {
                GainGeneratedItem(Salvaged);
                Salvaged = null;
            }

			treasure.Deal = false;
			treasure.Gold = treasure.Junk = 0;
			treasure.Drops.Clear();

			// The cap check means this runs once; reaching it also publishes the versus snapshot.
			if (MaxFloor >= 100 && TargetFloorMax <= 100 && !EasyMode) {
                TargetFloorMax = 1000;
                SendVersesData();
            }

            // Rotation happens when ChallengeNum is a positive multiple of 7 or 11 (for example 14
            // or 22). Among NormalDrop items, each gets a random 0–99 plus Rank × 7 as its sort
            // key, so lower ranks tend to come first. The first 16 are kept and sorted by ID.
            if (ChallengeNum % 7 == 0 || ChallengeNum % 11 == 0) {
                if (ChallengeNum > 0) {
                    ShopList = new List<int>();
                    var item = ItemData.Masters.Where(i => i.NormalDrop == true).OrderBy(i => UnityEngine.Random.Range(0, 100) + i.Rank * 7).ToList();
                    item = item.Take(16).ToList();
                    foreach (var i in item) {
                        ShopList.Add(i.ID);
                    }
                    ShopList.Sort();
                    shopnew = true;
                }
            }

			// Every 20th challenge once MaxFloor is at least 20, memory is collected, unused
			// assets are unloaded and AdsView is set.
			if (ChallengeNum % 20 == 0 && MaxFloor >= 20) {
				System.GC.Collect();
				UnityEngine.Resources.UnloadUnusedAssets();
				AdsView = true;
			}

			return true;
        }
        return false;
    }

    /// <summary>
    /// Sums parameter values by key over all equipment. Each new entry is a copy, so the items' own
    /// values are not changed. Keys in BoolList print only their name. Others print a sign and two
    /// decimals with ".00" removed, so 3 shows "+3" and 1.5 shows "+1.50". The text ends with the
    /// MixCost total.
    /// </summary>
    public string ParameterDesc()
    {
        string ret = string.Empty;

        List<ItemData.ItemParamData> all = new List<ItemData.ItemParamData>();
        float lv = 0;
        foreach (UserItemData e in Equips) {
            foreach (ItemData.ItemParamData param in e.Params) {
                var f = all.Where(t => t.Key == param.Key).FirstOrDefault();
                if (f != null) {
                    f.Value += param.Value;
                } else {
                    ItemData.ItemParamData p = new ItemData.ItemParamData();
                    p.Key = param.Key;
                    p.Value = param.Value;
                    all.Add(p);
                }

            }
            lv += e.MixCost;
        }

        all.Sort((a, b) => a.Key - b.Key);

        foreach (ItemData.ItemParamData p in all) {
            if (ItemData.BoolList.IndexOf(p.Key) != -1) {
                ret += p.ParamName + "\n";
            } else {
                ret += p.ParamName + " " + ((p.Value > 0) ? "+" : string.Empty) + p.Value.ToString("N2").Replace(".00", string.Empty) + "\n";
            }
        }

        ret += "\nアイテムレベル合計: " + lv;

        return ret;
    }

    public int PossessCount()
    {
        return Items.Count + Equips.Count;
    }

    /// <summary>
    /// Order: protected items first (only when Protect is true), then higher MixCost, then lower
    /// Pos, MasterID and OpenKey.
    /// </summary>
    public void SortPossess(bool Protect = false)
    {
        Items.Sort( (a, b) => {
            if (a.Protect != b.Protect && Protect == true) {
                if (a.Protect)
                    return -1;
                else if (b.Protect)
                    return 1;
            }

            if (a.MixCost != b.MixCost)
                return b.MixCost - a.MixCost;

            if (a.Master().Pos != b.Master().Pos)
                return a.Master().Pos - b.Master().Pos;

            if (a.MasterID != b.MasterID)
                return a.MasterID - b.MasterID;

            return a.OpenKey - b.OpenKey;
        });
    }

    public void ClearIsNew()
    {
        Items.ForEach(row => row.IsNew = false);
        Equips.ForEach(row => row.IsNew = false);
    }

    public void CheckTutorial(int val)
    {
        if (TutorialPhase.IndexOf(val) != -1)
            TutorialPhase.Remove(val);
    }

    public int RecentTutorial()
    {
        if (TutorialPhase.Count > 0)
            return TutorialPhase.FirstOrDefault();
        else
            return -1;
    }

    /// <summary>
    /// Same total that ParameterDesc prints as the item level sum.
    /// </summary>
    public float ItemLevelSum()
    {
        float sum = 0;
        Equips.ForEach(row => sum += row.MixCost);
        return sum;

    }

    public bool ItemExists(int id)
    {
        if (ItemDictList.Count == 0)
            return false;

        return ItemDictList.Where(i => i == id).ToList().Count > 0;
    }

    public bool EnemyExists(int id)
    {
        if (EnemyDictList.Count == 0)
            return false;
        return EnemyDictList.Where(i => i == id).ToList().Count > 0;
    }

    /// <summary>
    /// Discovered count over total masters, zero-padded: 12 items and 5 enemies out of 230 gives
    /// "017/230".
    /// </summary>
    public string ArchiveNum()
    {
		return (ItemDictList.Count + EnemyDictList.Count).ToString ("D3")
			+ "/"
			+ (ItemData.Masters.Count + EnemyData.Masters.Count).ToString ("D3");
    }

    /// <summary>
    /// Unprotected items are copied to a list first, because SellItem removes from Items while the
    /// loop runs.
    /// </summary>
    public void SellAll()
    {
        List<UserItemData> t = Items.Where(i => i.Protect != true).ToList();
        foreach (var userItem in t) {
            SellItem(userItem);
        }
    }

    public bool ShiledEquippable()
    {
        foreach (UserItemData i in Equips) {
            if (i.b((int)ItemParamKeyTypes.Arms))
                return false;
        }
        return true;
    }

    /// <summary>
    /// The change is the rating gap over 32 plus 16, rounded and kept within 1–32. At 1200 against
    /// 1264, a win adds 18 (1218) and a loss subtracts 14 (1186). The rating never goes below 1.
    /// </summary>
    public void SetElorating(bool win)
    {
		float n = 0;

		if (win) {
			n = (ConflictData.EloRating - EloRating) / 32f + 16f;
		} else {
			n = (EloRating - ConflictData.EloRating) / 32f + 16f;
		}
		n = UnityEngine.Mathf.Max(1, UnityEngine.Mathf.Min(32, UnityEngine.Mathf.Round(n)));

        EloRating = UnityEngine.Mathf.Max(1, EloRating + (win ? n : -n));
    }

    /// <summary>
    /// Stores the name, the rating and the Equips list itself under "VersesData", with EloRating
    /// passed as a separate field.
    /// </summary>
    public void SendVersesData()
    {
		var data = new VersesData();

		data.Name = Name;
        data.EloRating = EloRating;
        data.Equips = Equips;

		KiiCloudData.instance.SaveGlobalObject ("VersesData", MsgPackHelper.Pack(data),
			new Hashtable { { "EloRating", EloRating } });
    }

    /// <summary>
    /// Each started 14400 seconds (4 hours) before the refill time costs one battle. With 5 hours
    /// left, Ceil(1.25) = 2, so 3 remain. A past or empty time means all 5 remain.
    /// </summary>
    public float BattleNum()
    {
        DateTime t;
        if (HealBattleCount == string.Empty || HealBattleCount == null)
            t = DateTime.Now;
        else
            t = DateTime.Parse(HealBattleCount);
        if (DateTime.Now > t)
            return 5;

        float x = (float)(t - DateTime.Now).TotalSeconds; 
        return 5 - UnityEngine.Mathf.Ceil(x / 14400);
    }

    /// <summary>
    /// The time is written with DateTime.ToString and read back with DateTime.Parse, both using the
    /// current culture.
    /// </summary>
    public void ReduceBattleNum()
    {
        DateTime t;
        if (HealBattleCount == string.Empty || HealBattleCount == null)
            t = DateTime.Now;
        else
            t = DateTime.Parse(HealBattleCount);

        if (BattleNum() >= 5)
            t = DateTime.Now;

        // Pushes the refill time by 4 h, from now when the allowance is full.
        t = t.AddSeconds(14400);

        HealBattleCount = t.ToString();
    }

    public void GetRanking()
    {
        KiiCloudData.instance.GetRankingNum(EloRating);
    }

    /// <summary>
    /// The values stored in BattleMode, which SetBattleMode sets from its configured mode.
    /// </summary>
    public const int BATTLE_MODE_DUNGEON = 0, BATTLE_MODE_EVENT = 1, BATTLE_MODE_VERSES = 2;
}
