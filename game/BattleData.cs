/*
 * Holds the state of one climbing run: the player's battler built from the user's equipment, the
 * current enemy battler, the floor counter, and the gold and items earned so far. The constructor
 * sets up the player and rolls the floors that will yield drops; NextEnemy or VersesEnemy then
 * replaces the enemy, OnTurn plays one exchange, and ProgressFloor moves the floor on.
 * GetRewardItem reads and consumes the floors chosen by SetDropFloors, while DropRank and DropItem
 * pick item ranks by weighted random rolls.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class BattleData
{
	public BattlerData uBattler = new BattlerData ();
	public BattlerData eBattler = new BattlerData ();
	/// <summary>
	/// Each constructor call overwrites this, so it points at the most recently created battle.
	/// </summary>
	public static BattleData instance;

	public List<ItemData> RewardItems = new List<ItemData> ();

	/// <summary>
	/// Remove takes out a single occurrence, so a floor listed twice keeps one entry after its
	/// first drop.
	/// </summary>
	public List<int> ItemDropFloors = new List<int> ();
	public List<string> BattleLog = new List<string>();
	public float RewardGold;
	
	public int Floor = 1;
	public int TargetFloor = 100;

	public int BattledCount = 0;
	
	public BattleData(UserData user, EnemyData enemy, int Target)
	{
		instance = this;
		uBattler.Name = user.Name;
		uBattler.Equips = new List<UserItemData>(user.Equips);
		// EXPSTART is rounded into levels before hp and stm are filled, so the fill uses the
		// levelled maxima.
		if (uBattler.f(ItemData.EXPSTART) > 0){
			uBattler.GainLevel(Mathf.Round(uBattler.f(ItemData.EXPSTART)));
		}
		uBattler.hp = uBattler.maxhp;
		uBattler.stm = uBattler.maxstm;

		if (uBattler.f(ItemData.REBIRTH) > 0){
			uBattler.ReviveCount = Mathf.Round(uBattler.f(ItemData.REBIRTH));
		}

		eBattler = enemy.GetBattler();
		TargetFloor = Target;

		SetDropFloors();
	}

	public void SetDropFloors(){
		// Random.Range with ints excludes the upper bound, so the base is 8 to 10; ITEMCNTRATE adds
		// one drop per 100, e.g. 250 gives 10 to 12.
		int count = Mathf.RoundToInt(Random.Range(8,11) + uBattler.f (ItemData.ITEMCNTRATE) / 100);
		// The cap keeps intList[i] in range, since intList always holds at least 100 floors.
		count = Mathf.Min(count, 100);
		List<int> intList = new List<int> ();

		// Two drops are always placed early, one on floors 1 to 5 and one on floors 6 to 9.
		ItemDropFloors.Add(Random.Range(1, 6));
		ItemDropFloors.Add(Random.Range(6, 10));

		// Floors are drawn from at least 1 to 100, so with a target of 50 some drops may land past
		// it.
		int max = Mathf.Max(100, TargetFloor);
		for (int i = 1; i <= max; i++){
			intList.Add(i);
		}

		// Random keys shuffle the floors (a comparer returning random results can make List.Sort
		// throw); picked floors may repeat the two early ones.
		intList = intList.OrderBy(a=>Random.Range(0,int.MaxValue)).ToList();
		for (int i = 0; i < count; i++){
			ItemDropFloors.Add(intList[i]);
			Debug.Log("Drop Floor = " + intList[i]);
		}
		ItemDropFloors.Sort();
	}
	
	public void NextEnemy(EnemyData enemy){
		//敵データ
		eBattler = enemy.GetBattler();
		// Elites appear only on floors 25, 35, 45 and so on; 20 is excluded as a multiple of 10.
		if ((Floor % 5) == 0 && (Floor % 10) != 0 && Floor >= 20){
			switch (Random.Range(0, 6)){
			case 0: eBattler.elete = BattlerData.ELETETYPE.ATTACKNUM; break;
			case 1: eBattler.elete = BattlerData.ELETETYPE.AUTOHEAL; break;
			case 2: eBattler.elete = BattlerData.ELETETYPE.CRITICAL; break;
			case 3: eBattler.elete = BattlerData.ELETETYPE.DAMAGE; break;
			case 4: eBattler.elete = BattlerData.ELETETYPE.MAXHP; break;
			case 5: eBattler.elete = BattlerData.ELETETYPE.SPEED; break;
			}
		}
		// Floor 100 gives round(30.2) = 30; floor 200 adds 100^0.84 ≈ 47.8 to 200^0.74 ≈ 50.4,
		// giving 98.
		eBattler.Level = Mathf.Round(Mathf.Pow(Floor, 0.74f) + Mathf.Pow(Mathf.Max(Floor - 100, 0), 0.84f));
		if (GameData.instance.user.BattleMode == UserData.BATTLE_MODE_EVENT){
			// At floor 10 in event mode, 5 + 10 + 7.94 rounds to 23.
			eBattler.Level += 10 + Mathf.Pow(Mathf.Max(Floor, 0), 0.9f);
		}
		eBattler.Level = Mathf.Round(eBattler.Level);
		// Filled after the level is set so that the maxima reflect the new level.
		eBattler.hp = eBattler.maxhp;
		eBattler.stm = eBattler.maxstm;
		
		if (eBattler.f(ItemData.REBIRTH) > 0){
			eBattler.ReviveCount = Mathf.Round(eBattler.f(ItemData.REBIRTH));
		}
	}
	
	public void VersesEnemy(UserData.VersesData data){
		//敵データ
		eBattler = new BattlerData ();
		eBattler.Name = data.Name;
		eBattler.Image = "verses";
		// Each item is copied with its own params, so the scaling below leaves the stored opponent
		// as it is.
		eBattler.Equips = data.Equips.Select(e => new UserItemData { MasterID = e.MasterID, MixCost = e.MixCost, Params = e.CopyParams() }).ToList();
		int result = 0;
		foreach(UserItemData Equip in eBattler.Equips){
			result += Equip.MixCost;
		}
		// A total cost of 1000 gives a ratio of 0.5, which halves every parameter.
		if (result > 500){
			float ratio = 500f / result;
			foreach (UserItemData Equip in eBattler.Equips){
				foreach (ItemData.ItemParamData ip in Equip.Params){
					ip.Value *= ratio;
				}
			}
		}
		if (eBattler.f(ItemData.EXPSTART) > 0){
			eBattler.GainLevel(Mathf.Round(eBattler.f(ItemData.EXPSTART)));
		}
		eBattler.hp = eBattler.maxhp;
		eBattler.stm = eBattler.maxstm;
		
		if (eBattler.f(ItemData.REBIRTH) > 0){
			eBattler.ReviveCount = Mathf.Round(eBattler.f(ItemData.REBIRTH));
		}
	}
	
	/// <summary>
	/// The side with the larger speedsum attacks, and the player wins ties; returns true when the
	/// player struck.
	/// </summary>
	public bool OnTurn(){
		uBattler.TurnPast();
		eBattler.TurnPast();
		if (uBattler.speedsum >= eBattler.speedsum){
			uBattler.Attack (eBattler);
			return true;
		}else{
			eBattler.Attack (uBattler);
			return false;
		}
	}
	
	public bool BattleEnd{
		get{ return (uBattler.dead || eBattler.dead);}
	}
	
	public bool Win{
		// If both sides die, the battle ends but is not a win.
		get{return (!uBattler.dead && eBattler.dead);}
	}
	
	public void GainItem(ItemData item){
		RewardItems.Add (item);
	}
	
	public void GainGold(){
		// Base gold times (100 + 10*sqrt(GOLDRATE))/100 times 0.85-1.14; GOLDRATE 100 gives 2x.
		float result = Mathf.Round(eBattler.DefeatGold * (100+Mathf.Sqrt(uBattler.f(ItemData.GOLDRATE))*10) / 10000 *  Random.Range(85,115));
		RewardGold += result;
	}
	
	public void GainSpecificGold(float value){
		RewardGold += value;
	}
	
	public ItemData GetRewardItem(){
		bool drop = ItemDropFloors.Contains(Floor);
		if (drop){
			// The floor entry is consumed even if no master of the rolled rank exists and null is
			// returned.
			ItemDropFloors.Remove(Floor);
			int rank = DropRank();
			ItemData item = ItemData.Masters.Where(m=>m.Rank == rank).OrderBy(m=>Random.Range(0,99)).FirstOrDefault();
			if (item != null){
				RewardItems.Add(item);
				return item;
			}
		}
		return null;
	}
	
	public int DropRank(){
		// At floor 1 with no RARERATE the weights are 10001, 5001, 1001, 501 and 101, out of
		// 16605, so rank 5 comes up about 0.6% of the time.
		int[] ranks = {10000, 5000, 1000, 500, 100};
		for (int i = 0 ; i < ranks.Length ; i ++){
			ranks[i] += Floor;
		}
		if (uBattler.f (ItemData.RARERATE) > 0){
			for (int i = 0 ; i < ranks.Length ; i ++){
				// The check uses f, but the amount added is the integer value from i.
				ranks[i] += uBattler.i(ItemData.RARERATE);
			}
		}
		
		// Weights favour rank 1; Floor and RARERATE are added to every rank, which flattens the
		// odds toward rarer ranks.
		int total = ranks.Sum ();
		int r = Random.Range(0, total);
		for (int i = 0 ; i < ranks.Length ; i ++){
			if (r >= ranks[i]){
				r -= ranks[i];
			}else{
				return i + 1;
			}
		}
		
		return 5;
	}
	
	/// <summary>
	/// The parameter hides the Floor field, so the adjustments below stay local.
	/// </summary>
	public ItemData DropItem(EnemyData enemy, int Floor){
		if (enemy == null){
			return null;
		}
		// A fixed drop on the enemy bypasses the roll entirely.
		if (enemy.DropItem != null){
			return enemy.DropItem;
		}
		if (uBattler.f (ItemData.RARERATE) > 0){
			Floor += Mathf.RoundToInt(uBattler.f(ItemData.RARERATE) * 10);
		}
		if (Floor > 100){
			Floor = Floor * 2;
		}
		
		int rare = 1;
		// At floor 20, r is 19100, and j below 120, 1120, 3120 or 8120 gives rank 5, 4, 3 or 2. At
		// floor 10 with no boss only rank 2 (j < 8110) or rank 1 can result.
		int r = 18100 + Floor * 5 * 10;
		int j = Random.Range(0, r);
		if (j < (100 + Floor) && (Floor > 10 || enemy.Boss != 0)){
			rare = 5;
		}else if (j < (1100 + Floor) && (Floor > 10 || enemy.Boss != 0)){
			rare = 4;
		}else if (j < (3100 + Floor) && (Floor > 10 || enemy.Boss != 0)){
			rare = 3;
		}else if (j < (8100 + Floor)){
			rare = 2;
		}
		
		return ItemData.Masters.Where(m=>m.Rank == rare && m.NormalDrop).OrderBy(m=>Random.Range(0,99)).ToList().FirstOrDefault();
	}
	
	public void ProgressFloor(){
		// Skipping is blocked when the floor ends in 9, so a floor that is a multiple of 10 is
		// never jumped over.
		if (Floor % 10 < 9 && Random.Range(0, 100) < uBattler.f(ItemData.FLOORSKIP)){
			Floor ++;
		}
		Floor ++;
		BattledCount ++;
	}
	
	public EnemyData GetNextEnemy(int BossFloor){
		int FixedFloor = BossFloor;
		// Every 255th battle looks up the enemy keyed 9999 instead.
		if (BattledCount % 255 == 0 && BattledCount >= 255){
			FixedFloor = 9999;
		}
		List<EnemyData> drops = new List<EnemyData> ();
		if (GameData.instance.user.BattleMode == UserData.BATTLE_MODE_DUNGEON){
			drops = EnemyData.Masters.Where(m=>m.Boss == FixedFloor).ToList();
		}else if (GameData.instance.user.BattleMode == UserData.BATTLE_MODE_EVENT){
			drops = EnemyData.Masters.Where(m=>m.EventBoss == FixedFloor).ToList();
		}
		if (drops.Count > 0){
			return drops.First ();
		}
		if (GameData.instance.user.BattleMode == UserData.BATTLE_MODE_EVENT){
			BossFloor = 101;
		}
		// Returns null if no normal enemy's floor range contains BossFloor.
		drops = EnemyData.Masters.Where(m=>m.Boss == 0 && BossFloor >= m.MinFloor && BossFloor <= m.MaxFloor).OrderBy(m=>Random.Range(0,99)).ToList();
		
		return drops.FirstOrDefault();
	}
}
