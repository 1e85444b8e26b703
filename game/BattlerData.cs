/*
 * Models one combatant, player or enemy, whose stats come from summing parameters over its Equips
 * list through f, i and b, scaled by Level through LevelRate. Attack zeroes speedsum, runs one or
 * more OneAttack calls (crit roll, hit roll, damage, then hit, miss and per-attack effects), and
 * then calls OnTurn on both sides. That order makes healing, per-turn state damage and state
 * countdowns happen once per attack. TurnPast adds speed to speedsum and clears RecentLog, so
 * entries from Damaged, Healed and the stamina methods pile up until the next TurnPast.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class BattlerData
{
	public string Name;
	public string Image;
	public EnemyData enemy;
	/// <summary>
	/// hp and stm start at 100 whatever maxhp is, and dead becomes true when either one reaches 0.
	/// </summary>
	public float hp = 100f;
	public float stm = 100f;
	public List<UserItemData> Equips = new List<UserItemData>();
	public float speedsum;
	/// <summary>
	/// Each ELETETYPE value is applied at its own spot: MAXHP triples max HP, DAMAGE doubles base
	/// damage, AUTOHEAL heals 10% of max HP in OnTurn, SPEED triples speed, ATTACKNUM adds one
	/// attack and CRITICAL multiplies crit value by ten.
	/// </summary>
	public ELETETYPE elete;

	public enum ELETETYPE
	{
		NONE = 0,
		MAXHP = 1,
		DAMAGE = 2,
		AUTOHEAL = 3,
		SPEED = 4,
		ATTACKNUM = 5,
		CRITICAL = 6,
	}

	/// <summary>
	/// These totals are only ever added to in this class; no combat formula here reads them.
	/// </summary>
	public float AttackTotal;
	public float DamageTotal;
	public float DamagedTotal;
	public float HitTotal;
	public float MissTotal;
	public float HittedTotal;
	public float AvoidTotal;
	public float HealTotal;
	public float StatingTotal;
	public float StatedTotal;

	public List<LogData> RecentLog = new List<LogData>();

	public struct LogData
	{
		public string text;
		public string color;
		public int size;
	}

	/// <summary>
	/// The attacker's CalcDamage sets this on the target: 0 for no element, 1 to 5 for the element
	/// used. Damaged reads it for the log colour and name, so reflect and per-turn state damage
	/// reuse whatever value is left from the last calculation.
	/// </summary>
	public int LastDealElement;

	public static string EleteName(ELETETYPE type)
	{
		// The index is the ELETETYPE value, so the array order must match the enum; values outside
		// 0 to 6 throw.
		string[] names = new string[]
		{
			string.Empty,
			"強靭",
			"怪力",
			"不屈",
			"俊足",
			"技巧",
			"致命"
		};
		return names[(int)type];
	}

	public static string ElementName(int type)
	{
		// Index 0 is no element and 1 to 5 line up with ELEMENT1 to ELEMENT5; other values throw.
		string[] names = new string[]
		{
			string.Empty,
			"火炎",
			"自然",
			"電撃",
			"神聖",
			"霊気"
		};
		return names[type];
	}

	public int Rank = 1;
	public float Level = 1f;
	public float Exp;

	/// <summary>
	/// Slot i is written by the attacker's STATE1+i parameter. Slot 0 deals its value as damage in
	/// OnTurn and blocks Healed, 1 lowers own damage, 2 lowers own defence, 3 lowers speed, 4
	/// lowers own hit and 5 lowers own avoid. A slot counts only while both value and turns are
	/// above 0.
	/// </summary>
	public float[] StateValues = new float[6];
	public int[] StateTurns = new int[6];

	/// <summary>
	/// Fractional attack count carried from one Attack call to the next.
	/// </summary>
	public float AttackNumAdd;

	public bool IsBoss;
	/// <summary>
	/// Subtracted from max HP after level scaling; this class never resets it.
	/// </summary>
	public float MaxHPDown;
	public float ReviveCount;

	public bool dead
	{
		get
		{
			return hp <= 0f || stm <= 0f;
		}
	}

	public float DefeatGold
	{
		get
		{
			// Rank 2, Level 1: round(2 * 1 * 1.5) = 3 gold; Rank 1, Level 1 gives 1.
			return Mathf.Round(Rank * Mathf.Pow(Level, 1.25f) * (0.5f + Rank * 0.5f));
		}
	}

	public float f(int key)
	{
		float result = 0;
		// Sums the key over every equip, so no equips gives 0.
		Equips.ForEach(row=>
		{
			result += row.f(key);
		});
		return result;
	}

	public int i(int key)
	{
		int result = 0;
		Equips.ForEach(row=>
		{
			result += row.i(key);
		});
		return result;
	}

	/// <summary>
	/// True as soon as any equip reports the key.
	/// </summary>
	public bool b(int key)
	{
		foreach(UserItemData row in Equips)
		{
			if(row.b(key))return true;
		}
		return false;
	}

	public float maxhp
	{
		get
		{
			// No MAXHP bonus at Level 11 with PARAMRATE 0: LevelRate 2 gives round(100 * 2) = 200,
			// then MaxHPDown is subtracted; the result is never below 1.
			return Mathf.Max(1f, Mathf.Round((100f + f(ItemData.MAXHP)) * LevelRate * (elete == ELETETYPE.MAXHP ? 3 : 1)) - MaxHPDown);
		}
	}

	public float maxstm
	{
		get
		{
			return Mathf.Round(100f + f(ItemData.MAXSTAMINA));
		}
	}

	public float hprate
	{
		get
		{
			return hp / maxhp;
		}
	}

	public float stmrate
	{
		get
		{
			return stm / maxstm;
		}
	}

	public float LevelRate
	{
		get
		{
			// Level 1 with PARAMRATE 0: (1 + 9) * 10 / 100 = 1; PARAMRATE 50 gives 10 * 10.5 / 100
			// = 1.05.
			return (Level + 9f)*( f(ItemData.PARAMRATE) / 100 + 10f) / 100f;
		}
	}

	public float NextExp
	{
		get
		{
			// Level 1 needs 100; Level 2 needs round(2^1.3 * 100) = 246.
			return Mathf.Round(Mathf.Pow(Level, 1.3f) * 100f);
		}
	}

	public float PrevExp
	{
		get
		{
			return Mathf.Round(Mathf.Pow(Level - 1, 1.3f) * 100f);
		}
	}

	public float NeedExp
	{
		get
		{
			return NextExp;
		}
	}

	public float NowExpRate
	{
		get
		{
			// Exp is reduced by NextExp on each level-up, so this is progress within the current
			// level.
			return Exp / NeedExp;
		}
	}

	public float RecentLevelup;

	public void GainLevel(float val)
	{
		RecentLevelup = 0;
		float valDown = f(ItemData.EXPRATE);
		// EXPRATE 20 turns 100 gained into 120.
		val = val * (100f + valDown) / 100f;
		Exp += val;
		// From Level 1 with Exp 0 and 120 gained: 120 >= 100, so Exp becomes 20 and Level becomes
		// 2. That stops there because 20 < 246. Every level gained restores hp to the new maxhp.
		while(Exp >= NextExp)
		{
			Exp -= NextExp;
			Level++;
			RecentLevelup++;
			hp = maxhp;
		}
	}

	public float DefeatExp
	{
		get
		{
			// Level 1, Rank 1: round(1 * 10 * 1) = 10.
			return Mathf.Round(Mathf.Pow(Level, 1.5f) * 10f * (Rank * 0.5f + 0.5f));
		}
	}

	public void TurnPast()
	{
		// No SPEED bonus at LevelRate 1 gives 100.
		float spd = (f(ItemData.SPEED) + 100f) * LevelRate * (elete == ELETETYPE.SPEED ? 3 : 1);
		if(StateValues[3] > 0 && StateTurns[3] > 0)
		{
			// A slot-3 value of 30 gives max(70, 25) = 70; a value of 90 gives max(10, 25) = 25,
			// so speed never drops below a quarter.
			spd = Mathf.Max(spd - StateValues[3], spd * 0.25f);
		}
		// Adds at least 1 per call even if speed comes out lower.
		speedsum += Mathf.Max(1f, spd);
		RecentLog.Clear();
	}

	public void Attack(BattlerData Target)
	{
		//攻撃
		AttackTotal++;
		// Zeroed first, so any counter setting the attacker's speedsum during this attack is
		// overwritten.
		speedsum = 0;
		// ATTACKNUM 0.5: the first call gives num 1.5, so 1 attack with 0.5 carried; the next call
		// gives 2.0, so 2 attacks with 0 carried.
		float num = f(ItemData.ATTACKNUM) + 1 + AttackNumAdd + (elete == ELETETYPE.ATTACKNUM ? 1 : 0);
		float c = Mathf.Floor(num);
		AttackNumAdd = num - c;
		if(c > 0)
		{
			for(int i = 0; i < c; ++i)
			{
				OneAttack(Target);
			}
		}

		// Attacker first, then target, so the attacker's per-turn state damage and healing resolve
		// before the target's.
		OnTurn(Target);
		Target.OnTurn(this);
		return;
	}

	void OneAttack(BattlerData Target)
	{
		//クリティカル判定
		bool Crit = CriticalCheck(Target);

		//命中判定
		bool Hit = HitCheck(Target);

		// Damage is calculated before the hit roll is used, so death attack and LastDealElement in
		// CalcDamage take effect on a miss too.
		float Damage = CalcDamage(Target, Crit);
		if(Hit)
		{
			//ヒット時
			OnHit(Target, Damage);

			if(Crit)
			{
				//クリティカル
				OnCrit(Target);
			}
		}
		else
		{
			OnMiss(Target);
		}

		OnAttack(Target, Damage, Hit, Crit);

		return;
	}

	void OnHit(BattlerData Target, float damage)
	{
		HitTotal++;
		Target.HittedTotal++;
		DamageTotal += damage;
		Target.Damaged(damage);
		// Drain heals are skipped once the attacker's hp is 0; HPDRAIN is a flat amount scaled by
		// level, DAMAGEDRAIN a multiple of the damage dealt.
		if(f(ItemData.HPDRAIN) > 0 && hp > 0)Healed(Mathf.Round(f(ItemData.HPDRAIN) * LevelRate));
		if(f(ItemData.DAMAGEDRAIN) > 0 && hp > 0)Healed(Mathf.Round(f(ItemData.DAMAGEDRAIN) * damage));
		for(int i = 0; i < 6; ++i)
		{
			if(f(ItemData.STATE1 + i) > 0)
			{
				// STATE1 10 against STATERESIST 0, both at LevelRate 1: 10 - 1 = 9, so slot 0
				// gains 9.
				float v = f(ItemData.STATE1 + i) * LevelRate;
				float def = (Target.f(ItemData.STATERESIST) + 1) * Target.LevelRate;
				v -= def;
				if(v > 0)
				{
					StatingTotal += v;
					v = Mathf.Round(v);
					Target.StatedTotal += v;
					Target.StateValues[i] += v;
					// Values stack across hits while the timer restarts at 20.
					Target.StateTurns[i] = 20;
					Target.AddRecentLog("+" + StateName(i + 1) + " " + v, StateColor(i + 1));
				}
			}
		}
		if(Target.f(ItemData.REFLECT) > 0)
		{
			Target.AddRecentLog("Reflect!");
			Target.DamageTotal += damage;
			// The attacker takes REFLECT percent of the damage, and the full damage is credited to
			// the target's DamageTotal.
			Damaged(damage * Target.f(ItemData.REFLECT) / 100f);
		}
		if(f(ItemData.LEVELDOWN) > 0)
		{
			float floor = Mathf.Round(f(ItemData.LEVELDOWN));
			Target.Level = Mathf.Max(1f, Target.Level - floor);
			// Leaves the target one point short of its next level at the new Level.
			Target.Exp = Target.NextExp - 1;
			Target.AddRecentLog("Lv -" + floor);
		}
		if(f(ItemData.STAMINADOWN) > 0)
		{
			float per = Mathf.Round(f(ItemData.STAMINADOWN));
			Target.LostStamina(per);
		}
		if(f(ItemData.MAXHPDOWN) > 0)
		{
			float per = Mathf.Round(f(ItemData.MAXHPDOWN) * LevelRate);
			Target.MaxHPDown += per;
			Target.AddRecentLog("MaxHP -" + per);
		}
		if(f(ItemData.HITSTAMINAHEAL) > 0)
		{
			HealStamina(Mathf.Round(f(ItemData.HITSTAMINAHEAL)));
		}
	}

	void OnCrit(BattlerData Target)
	{
		Target.AddRecentLog("Critical!!", "#ff0000ff");
	}

	void OnMiss(BattlerData Target)
	{
		MissTotal++;
		Target.AvoidTotal++;
		Target.AddRecentLog("Miss!!");
		if(Target.f(ItemData.AVOIDSTAMINAHEAL) > 0)
			Target.HealStamina(Mathf.Round(Target.f(ItemData.AVOIDSTAMINAHEAL)));
	}

	void OnAttack(BattlerData Target, float damage, bool hit, bool crit)
	{
		// Costs 3 stamina on a critical hit and 1 otherwise.
		LostStamina(hit && crit ? 3 : 1);
		if(f(ItemData.EXPATK) > 0)
		{
			GainLevel(Mathf.Round(f(ItemData.EXPATK)));
		}
		if(f(ItemData.GOLDATK) > 0)
		{
			BattleData.instance.GainSpecificGold(Mathf.Round(f(ItemData.GOLDATK)));
		}
		// Integer Random.Range(0, 100) gives 0 to 99, so COUNTER 30 triggers on 30 of 100
		// outcomes.
		if(Target.f(ItemData.COUNTER) > 0 && UnityEngine.Random.Range(0, 100) < Target.f(ItemData.COUNTER))
		{
			Target.speedsum = 1073741824;
		}
	}

	void OnTurn(BattlerData Target)
	{
		//HP自動回復
		if(f(ItemData.AUTOHEAL) > 0 && hp > 0) Healed(Mathf.Round(f(ItemData.AUTOHEAL) * LevelRate));
		if(elete == ELETETYPE.AUTOHEAL && hp > 0)Healed(Mathf.Round(maxhp * 0.1f));
		//毒
		if(StateValues[0] > 0 && StateTurns[0] > 0 && hp > 0)
		{
			// Slot-0 damage to this battler is credited to the opponent's DamageTotal.
			Target.DamageTotal += StateValues[0];
			Damaged(StateValues[0]);
		}
		//状態異常時間経過
		for(int i = 0; i < 6; ++i)
		{
			if(StateTurns[i] > 0)
			{
				// A state set to 20 turns ends after 20 OnTurn calls, and its value is cleared
				// when it ends.
				StateTurns[i]--;
				if(StateTurns[i] <= 0)
				{
					StateValues[i] = 0;
					AddRecentLog("-" + StateName(i + 1), "#00ff00ff");
				}
			}
		}
	}

	float CalcDamage(BattlerData Target, bool IsCritical = false)
	{
		// Base damage at LevelRate 1 with no DAMAGE bonus is 10.
		float dmg = (f(ItemData.DAMAGE) + 10f) * LevelRate * (elete == ELETETYPE.DAMAGE ? 2 : 1);
		if(StateValues[1] > 0 && StateTurns[1] > 0)
		{
			dmg = Mathf.Max(1, dmg - StateValues[1]);
		}
		if(f(ItemData.DAMAGERATE) > 0)
		{
			dmg = dmg * (100f + f(ItemData.DAMAGERATE)) / 100f;
		}

		float def = Target.f(ItemData.ARMOR);

		Target.LastDealElement = 0;
		// Of the elements the attacker has, picks the one with the lowest target resist that is
		// below ARMOR; with none, ARMOR is used and LastDealElement stays 0.
		for(int i = 0; i < 5; ++i)
		{
			if(b(ItemData.ELEMENT1 + i) && Target.f(ItemData.RESIST1 + i) < def)
			{
				def = Target.f(ItemData.RESIST1 + i);
				Target.LastDealElement = i + 1;
			}
		}
		if(Target.f(ItemData.RESISTALL) > 0)
		{
			def += Target.f(ItemData.RESISTALL);
		}
		// RESISTALL is added before level scaling, and the slot-2 reduction comes after it.
		def *= Target.LevelRate;

		if(Target.StateValues[2] > 0 && Target.StateTurns[2] > 0)
		{
			def = Mathf.Max(1, def - Target.StateValues[2]);
		}

		if(f(ItemData.DAMAGEHPRATE) > 0)
		{
			dmg += Target.hp * f(ItemData.DAMAGEHPRATE) / 100;
		}

		bool ignoreshield = b(ItemData.IGNORESHIELD);

		// dmg 10 against def 4 gives 6; def 12 still gives 1.
		float bdmg = Mathf.Max(1, dmg - def);
		if(IsCritical)
		{
			// Critical damage ignores defence: dmg 10 with CRITDAMAGE 0 gives 15.
			bdmg = dmg * (f(ItemData.CRITDAMAGE) + 150) / 100;
		}
		bdmg = Mathf.Max(1f, bdmg);

		//乱数
		if(IsCritical == false && ignoreshield == false && Random.Range(0f, Target.f(ItemData.SHIELD)) > bdmg)
		{
			// Without crit or IGNORESHIELD, a random roll in 0 to SHIELD that exceeds the damage
			// blocks it fully, which Damaged logs as a guard.
			bdmg = 0;
		}

		//ダメージ上限
		if(Target.f(ItemData.DAMAGEREDUCE) > 0)
		{
			// maxhp 200 with DAMAGEREDUCE 180 caps a hit at max(20, 50) = 50.
			bdmg = Mathf.Min(bdmg, Mathf.Max(Target.maxhp- Target.f(ItemData.DAMAGEREDUCE), Target.maxhp * 0.25f));
		}

		//即死攻撃
		if(f(ItemData.DEATHATTACK) > 0)
		{
			// DEATHATTACK 100 gives 100 / 200 * 100 = 50 percent.
			float per = f(ItemData.DEATHATTACK) / (100f + f(ItemData.DEATHATTACK)) * 100;
			if(UnityEngine.Random.Range(0, 100) < per)
			{
				DamageTotal += Target.maxhp;
				Target.Damaged(Target.maxhp);
				Target.AddRecentLog("Death!");
			}
		}

		// True damage is added after the shield and the cap, so a blocked hit can still deal it.
		bdmg = Mathf.Round(bdmg + f(ItemData.TRUEDAMAGE) * LevelRate);
		return bdmg;
	}

	bool HitCheck(BattlerData Target)
	{
		float att = (f(ItemData.HITRATE) + 100) * LevelRate;
		if(StateValues[4] > 0 && StateTurns[4] > 0)
		{
			att = Mathf.Max(1, att - StateValues[4]);
		}
		float avo = (Target.f(ItemData.AVOID) + 5) * Target.LevelRate;
		if(Target.StateValues[5] > 0 && Target.StateTurns[5] > 0)
		{
			avo = Mathf.Max(1, avo - Target.StateValues[5]);
		}

		// att 100 against avo 5 gives round(95.2) = 95, so a hit lands on 95 of 100 rolls.
		float per = Mathf.Round(att / (att + avo) * 100);

		return Random.Range(0, 100) < per;
	}

	bool CriticalCheck(BattlerData Target)
	{
		float crit = (f(ItemData.CRITRATE) + 5) * LevelRate * (elete == ELETETYPE.CRITICAL ? 10 : 1);
		float def = (Target.f(ItemData.CRITAVOID) + 100) * Target.LevelRate;

		// Crit is impossible once defence exceeds 25 times crit value.
		if(def > crit * 25)
		{
			return false;
		}

		// crit 5 against def 100 gives round(4.76) = 5 percent.
		float per = Mathf.Round(crit / (crit + def) * 100);

		return Random.Range(0, 100) < per;
	}

	public void Damaged(float value, bool CantDie = false)
	{
		value = Mathf.Round(value);
		// CantDie keeps hp at 1 or more.
		hp = Mathf.Max(CantDie ? 1f : 0f, hp - value);
		DamagedTotal += value;
		AddRecentLog("-" + value, ElementColor(LastDealElement));
		if(value == 0)
			AddRecentLog("Guard!");
		if(LastDealElement != 0)
			AddRecentLog(ElementName(LastDealElement) + "!", ElementColor(LastDealElement));
		// Revive restores hp but not stamina, and uses up one ReviveCount.
		if(dead && ReviveCount > 0)
		{
			ReviveCount--;
			hp = maxhp;
			AddRecentLog("Revive!");
		}
	}

	public void Healed(float value)
	{
		// HEALRATE 50 turns a heal of 10 into 15.
		value = value * (100 + f(ItemData.HEALRATE)) / 100;
		value = Mathf.Round(value);
		// While slot 0 is active, healing is dropped with nothing logged or totalled.
		if(StateValues[0] > 0 && StateTurns[0] > 0) return;//毒を回復はない
		HealTotal += value;
		hp = Mathf.Min(hp + value, maxhp);
		AddRecentLog("+" + value, "#00ff00ff");
	}

	//スタミナ処理

	public void LostStamina(float value)
	{
		value = Mathf.Round(value);
		stm = Mathf.Max(0, stm - value);
		// The normal 1-point attack cost is not logged.
		if(value > 1)
			AddRecentLog("Stm -" + value, "#ff0000ff");
	}

	public void HealStamina(float value)
	{
		value = Mathf.Round(value);
		stm = Mathf.Min(stm + value, maxstm);
		AddRecentLog("Stm +" + value, "#00ff00ff");
	}

	public static string ElementColor(int e)
	{
		string[] list = new string[]
		{
			"#ffffffff", //なし
			"#ff8000ff", //火炎
			"#008000ff", //自然
			"#ff00ffff", //電撃
			"#ffff00ff", //神聖
			"#00ffffff", //霊気
		};
		// Values outside 0 to 5 return null instead of throwing.
		return list.ElementAtOrDefault(e);
	}

	public void AddRecentLog(string text, string color = "", int size = 0)
	{
		RecentLog.Add(new LogData()
			{ 
				text = text, 
				color = color,
				size = size,
			});
	}

	public static string StateName(int s)
	{
		string[] list = new string[]
		{
			string.Empty,
			"毒",
			"恐怖",
			"呪い",
			"麻痺",
			"盲目",
			"拘束",
		};
		// Index s is the state slot plus one; out of range returns null.
		return list.ElementAtOrDefault(s);
	}

	public static string StateColor(int s)
	{
		string[] list = new string[]
		{
			string.Empty,
			"#008000ff", //毒
			"#8000ffff", //恐怖
			"#800000ff", //呪い
			"#ffff00ff", //麻痺
			"#8000ffff", //盲目
			"#0080ffff", //拘束
		};
		return list.ElementAtOrDefault(s);
	}
}
