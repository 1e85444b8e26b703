/*
 * Models one owned item: a master ID, a list of rolled parameters, a level (MixCost) and protect
 * and new flags. Param lookups by key feed the text builders, the mix logic and the prices.
 * Master() looks up the master on every call instead of caching it. ItemDesc, MixItemDesc and
 * ExtractedItem sort Params in place, so calling them reorders the item's own list. MixItem and
 * ExtractedItem each return a new instance and leave this item's fields unchanged.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// A player-owned item instance: a master ID plus rolled parameters and its accumulated level
/// (MixCost).
/// </summary>
public class UserItemData
{
    /// <summary>
    /// Key into the item masters; Master(), the description text and ExtractedItem all resolve
    /// through it, so it must be a known master ID.
    /// </summary>
    public int MasterID;
    /// <summary>
    /// Backing field for OpenKey; it stays 0 until OpenKey is first read.
    /// </summary>
    private int Openkey;

    public List<ItemData.ItemParamData> Params = new List<ItemData.ItemParamData>();

    /// <summary>
    /// The item level. MixItem adds both parts' levels, and every gold and junk price below is
    /// derived from it.
    /// </summary>
    public int MixCost;

    public bool Protect;
    /// <summary>
    /// Starts true; UserData.ClearIsNew resets it on all owned items.
    /// </summary>
    public bool IsNew = true;

    public UserItemData()
    {
    }

    public ItemData Master()
    {
        return ItemData.MasterByID(MasterID);
    }

    /// <summary>
    /// Sort tiebreaker made lazily at random; 0 means not assigned yet, so a roll of 0 is rolled
    /// again next read.
    /// </summary>
    public int OpenKey {
        get {
            if (Openkey == 0)
                Openkey = Random.Range(0, int.MaxValue);
            return Openkey;
        }
    }

    /// <summary>
    /// f, i and b return 0 or false when the item lacks the key.
    /// </summary>
    public float f(int key)
    {
        // As in i and b, the first param with a matching key wins, and any later duplicate is
        // ignored.
        foreach (ItemData.ItemParamData i in Params) {
            if (i.Key == key) {
                return i.Value;
            }
        }
        return 0;
    }

    public int i(int key)
    {
        foreach (ItemData.ItemParamData i in Params) {
            if (i.Key == key) {
                // The cast truncates toward zero, so 2.9 gives 2 and -2.9 gives -2.
                return (int)i.Value;
            }
        }
        return 0;
    }

    public bool b(int key)
    {
        foreach (ItemData.ItemParamData i in Params) {
            if (i.Key == key) {
                // Any nonzero value, negative included, counts as true.
                return i.Value != 0;
            }
        }
        return false;
    }

    public List<ItemData.ItemParamData> CopyParams()
    {
        // Each param is copied field by field, so MixItem can change the copies without touching
        // this item's Params.
        List<ItemData.ItemParamData> r = new List<ItemData.ItemParamData>();

        foreach (ItemData.ItemParamData i in Params) {
            ItemData.ItemParamData t = new ItemData.ItemParamData();
            t.Key = i.Key;
            t.Value = i.Value;
            t.Level = i.Level;
            r.Add(t);
        }

        return r;
    }

    public static string ItemPositionName(int pos)
    {
        string[] nm = { "その他", "武器", "盾", "防具", "装飾", "携行" };
        // pos must be 0-5 or the lookup throws.
        return nm[pos];
    }

    public string ItemDesc()
    {
        string ret = Master().PosName + "\n\n";

        // Sorts this item's own list: the highest Level comes first, and equal levels fall back to
        // ascending Key.
        Params.Sort(
            (a, b) => {
                if (a.Level != b.Level)
                    return (int)(b.Level - a.Level);
                return a.Key - b.Key;
            }
        );

        foreach (ItemData.ItemParamData p in Params) {
            // Keys in BoolList print only their name; all others print a signed value.
            if (ItemData.BoolList.IndexOf(p.Key) != -1) {
                ret += p.ParamName + "\n";
            } else {
                ret += p.ParamName + " " + ((p.Value > 0) ? "+" : string.Empty) + p.Value.ToString("N2").Replace(".00", string.Empty) + "\n";
            }
        }

        // Items whose master has Pos 0 skip the break-value and level lines.
        if (Master().Pos > 0) {
            ret += "\n分解: " + BreakGold + " Gold ," + BreakJunk + " Junk";
            ret += "\nアイテムレベル: " + MixCost;
        }
        ret += "\n" + Master().Desc;

        return ret;
    }

    /// <summary>
    /// Marks each line against the other mix item: ◎ better, ○ same or new, × missing from the
    /// other.
    /// </summary>
    public string MixItemDesc(int mode, UserItemData item1, UserItemData item2)
    {
        string ret = Master().PosName + "\n\n";

        Params.Sort(
            (a, b) => {
                if (a.Level != b.Level)
                    return (int)(b.Level - a.Level);
                return a.Key - b.Key;
            }
        );

        foreach (ItemData.ItemParamData p in Params) {
            int mg = 0;
            string[] mgt = { "－", "○", "×", "◎" };
            // The mode picks the comparison: 0 checks item2, 1 checks item1, and 2 checks both.
            // Later checks overwrite earlier ones, so a missing key beats a better value. With
            // mode 0, p.Value 5 and no such key on item2, mg is 2. Any other mode leaves mg at 0.
            switch (mode) {
                case 0:
                    if (item2.f(p.Key) > p.Value)
                        mg = 3;
                    if (item2.f(p.Key) == 0)
                        mg = 2;
                    break;
                case 1:
                    if (item1.f(p.Key) < p.Value)
                        mg = 3;
                    if (item1.f(p.Key) == 0)
                        mg = 1;
                    break;
                case 2:
                    if (item2.f(p.Key) > p.Value && item1.f(p.Key) < item2.f(p.Key))
                        mg = 3;
                    if (item2.f(p.Key) == p.Value)
                        mg = 1;
                    if (item2.f(p.Key) == 0)
                        mg = 2;
                    break;
                default:

                    break;
            }
            if (ItemData.BoolList.IndexOf(p.Key) != -1) {
                ret += mgt[mg] + p.ParamName + "\n";
            } else {
                ret += mgt[mg] + p.ParamName + " " + ((p.Value > 0) ? "+" : string.Empty) + p.Value.ToString("N2").Replace(".00", string.Empty) + "\n";
            }
        }

        if (Master().Pos > 0) {
            ret += "\n分解: " + BreakGold + " Gold ," + BreakJunk + " Junk";
            ret += "\nアイテムレベル: " + MixCost;
        }

        ret += "\n" + Master().Desc;

        return ret;
    }

    public void SetProtect()
    {
        // Toggles instead of setting, so calling twice undoes it.
        Protect = !Protect;
    }

    public UserItemData MixItem(UserItemData MaterialItem)
    {
        UserItemData UserItem = new UserItemData();

        UserItem.MasterID = this.MasterID;

        // Levels add up, so 10 and 6 give 16.
        UserItem.MixCost = this.MixCost + MaterialItem.MixCost;

        // The result is protected if either input was.
        UserItem.Protect = this.Protect || MaterialItem.Protect;

        UserItem.Params = CopyParams();

        foreach (ItemData.ItemParamData mp in MaterialItem.Params) {
            bool isSame = false;
            foreach (ItemData.ItemParamData p in UserItem.Params) {
                if (mp.Key == p.Key) {
                    isSame = true;
                    // A shared key keeps the larger of the old value and 75% of the sum. 10 and 6
                    // give max(10, 12)=12.
                    p.Value = Mathf.Max(p.Value, (p.Value + mp.Value) * 0.75f);
                    p.Level += mp.Level;
                    break;
                }
            }
            // A param whose key is new is added as the material's own object, not as a copy.
            if (!isSame)
                UserItem.Params.Add(mp);
        }

        // Zero-valued params are dropped, then only the 8 highest-level params are kept.
        UserItem.Params = UserItem.Params.Where(p => p.Value != 0).ToList();

        UserItem.Params.Sort((a, b) => (int)(b.Level - a.Level));

        while (UserItem.Params.Count > 8) {
            UserItem.Params = UserItem.Params.Take(8).ToList();
        }

        return UserItem;
    }

    public float BreakJunk {
        get {
            float mixed = MixCost;
            // Only a positive TakeJunk adds to the value: MixCost 10 with TakeJunk 3 gives 13
            // junk.
            if (f((int)ItemParamKeyTypes.TakeJunk) > 0)
                mixed += f((int)ItemParamKeyTypes.TakeJunk);
            return Mathf.Round(mixed);
        }
    }

    public float BreakGold {
        get {
            // Gold rises as MixCost^1.7: level 10 gives round(50.1)=50, plus TakeMoney squared
            // when positive.
            float mixed = Mathf.Round(Mathf.Pow(MixCost, 1.7f));
            if (f((int)ItemParamKeyTypes.TakeMoney) > 0)
                mixed += Mathf.Pow(f((int)ItemParamKeyTypes.TakeMoney), 2);
            return Mathf.Round(mixed);
        }
    }

    public float BuyGoldCost {
        get {
            // Level 10 gives round(10^1.93 × 30) = round(2553.4) = 2553.
            return Mathf.Round(Mathf.Pow(MixCost, 1.93f) * 30);
        }
    }

    public float ExtractGoldCost {
        get {
            // Extraction costs the same as buying at the same level.
            return BuyGoldCost;
        }
    }

    public float MixGoldCost {
        get {
            // Level 10 gives round(10^2.03) = 107.
            return Mathf.Round(Mathf.Pow(MixCost, 2.03f) * 1);
        }
    }

    public float MixJunkCost {
        get {
            // No junk cost up to level 10; level 20 costs round(10^1.06)=11.
            return Mathf.Round(Mathf.Pow(Mathf.Max(0, MixCost - 10), 1.06f) * 1);
        }
    }

    public UserItemData ExtractedItem()
    {
        // The result is a new item of the Extract master, not a copy of this one.
        UserItemData extIt = ItemData.MasterByID((int)ItemTableID.Extract).NewItem();
        extIt.IsNew = extIt.Protect = true;
        // Integer division happens before rounding; an item with no params keeps its whole level.
        extIt.MixCost = Mathf.Max(1, Mathf.RoundToInt(MixCost / Mathf.Max(1, Params.Count)));
        // Sorting in place reorders this item's own Params as well. It also makes the first param
        // the one with the highest Level.
        Params.Sort(
            (a, b) => {
                if (a.Level != b.Level)
                    return (int)(b.Level - a.Level);
                return a.Key - b.Key;
            }
        );
        ItemData.ItemParamData p = Params.FirstOrDefault();
        if (p != null) {
            ItemData.ItemParamData par = new ItemData.ItemParamData();
            par.Key = p.Key;
            // Only that first param carries over, at two thirds of its value, so 9 becomes 6, and
            // its Level is kept as it is.
            par.Value = p.Value / 1.5f;
            par.Level = p.Level;
            extIt.Params.Add(par);
        }
        return extIt;
    }
}
