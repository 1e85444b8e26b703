using UnityEngine;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Runs one dungeon challenge: a turn every TURN_TIME of scaled time, floor by floor up to the
/// target, then holds the rewards as treasure and shows the end panel.
/// </summary>
public class DungeonController : BehaviourBase
{
	public static DungeonController instance;

	public BattleData battle;

	// The result panel, inactive in the scene until the run ends.
	public GameObject EndPanel;

	const float TURN_TIME = 0.1f;
	// Stamina back on each kill when STAMINAHEAL gives less.
	const float STAMINA_HEAL_BASE = 10f;
	const int LOG_MAX = 100;

	float wait;
	bool end;

	void Awake ()
	{
		base.Awake();

		// Set here, so the labels find the battle in their own Start.
		instance = this;
		user.ChallengeNum++;

		// Step 2 goes on a later try, once step 1 (equip) is done.
		if(user.TutorialPhase.IndexOf(0) == -1 && user.TutorialPhase.IndexOf(1) == -1)
		{
			user.CheckTutorial(2);
		}
		user.CheckTutorial(0);

		battle = new BattleData(user, EnemyData.Masters.First(), user.LastTargetFloor);
		battle.NextEnemy(battle.GetNextEnemy(battle.Floor));

		if(user.BattleMode == UserData.BATTLE_MODE_VERSES)
		{
			battle.VersesEnemy(user.ConflictData);
			user.ReduceBattleNum();
		}
	}

	// Use this for initialization
	void Start ()
	{
		if(DungeonBGM.instance != null)
		{
			DungeonBGM.instance.SetBGM(battle.eBattler.IsBoss, battle.Floor);
		}
	}

	// Update is called once per frame
	void Update ()
	{
		// BattleSpeedSlider's timeScale makes deltaTime, and so the turns, go faster.
		wait += Time.deltaTime;
		while(!end && wait >= TURN_TIME)
		{
			wait -= TURN_TIME;
			Turn();
		}
	}

	void Turn()
	{
		bool uturn = battle.OnTurn();
		BattlerData attacker = uturn ? battle.uBattler : battle.eBattler;
		BattlerData target = uturn ? battle.eBattler : battle.uBattler;

		battle.BattleLog.Add(attacker.Name + " →" + LogText(target) + LogText(attacker));
		// Only the newest lines are kept.
		if(battle.BattleLog.Count > LOG_MAX)
		{
			battle.BattleLog.RemoveAt(0);
		}
		if(GameSound.instance != null)
		{
			if(uturn)
			{
				GameSound.instance.PlayUAttack();
			}
			else
			{
				GameSound.instance.PlayEAttack();
			}
		}
		DungeonBattleLog.InstanceSetText();

		if(battle.uBattler.dead)
		{
			Dead();
		}
		else if(battle.eBattler.dead)
		{
			Defeat();
		}
	}

	static string LogText(BattlerData b)
	{
		if(b.RecentLog.Count == 0)
		{
			return string.Empty;
		}
		return " [" + b.Name + "] " + string.Join(" ", b.RecentLog.Select(l => l.text).ToArray());
	}

	void Defeat()
	{
		BattlerData u = battle.uBattler;

		user.DefeatEnemy(battle.eBattler.enemy);
		battle.GainGold();
		u.GainLevel(battle.eBattler.DefeatExp);
		if(GameSound.instance != null)
		{
			GameSound.instance.PlayKill();
		}
		u.HealStamina(Mathf.Max(u.f(ItemData.STAMINAHEAL), STAMINA_HEAL_BASE));
		if(u.f(ItemData.DEFEATHEAL) > 0)
		{
			u.Healed(Mathf.Round(u.f(ItemData.DEFEATHEAL) * u.LevelRate));
		}

		battle.GetRewardItem();
		if(battle.eBattler.IsBoss)
		{
			ItemData drop = battle.DropItem(battle.eBattler.enemy, battle.Floor);
			if(drop != null)
			{
				battle.GainItem(drop);
			}
		}

		if(user.BattleMode == UserData.BATTLE_MODE_VERSES)
		{
			End();
			return;
		}

		user.MaxFloor = Mathf.Max(user.MaxFloor, battle.Floor);

		// Clearing the floor of the last death recovers one of the items left there.
		if(user.DeadDrops.Count > 0 && battle.Floor >= user.LastDie && user.Salvaged == null)
		{
			user.Salvaged = user.DeadDrops[Random.Range(0, user.DeadDrops.Count)];
			user.DeadDrops.Remove(user.Salvaged);
		}

		if(battle.Floor >= battle.TargetFloor)
		{
			End();
			return;
		}

		battle.ProgressFloor();
		battle.NextEnemy(battle.GetNextEnemy(battle.Floor));
		if(DungeonBGM.instance != null)
		{
			DungeonBGM.instance.SetBGM(battle.eBattler.IsBoss, battle.Floor);
		}
	}

	void Dead()
	{
		// Outside versus the equipped items stay on this floor; the ones left before are lost.
		if(user.BattleMode != UserData.BATTLE_MODE_VERSES)
		{
			user.DeadDrops = new List<UserItemData>(user.Equips);
			user.LastDie = battle.Floor;
			foreach(UserItemData item in user.DeadDrops)
			{
				user.LostItem(item);
			}
			user.record.DeathSum++;
		}
		End();
	}

	void End()
	{
		end = true;

		// Held as treasure; Main pays it out.
		user.GainTreasureGold(battle.RewardGold);
		foreach(ItemData item in battle.RewardItems)
		{
			user.GainTreasureItem(item);
		}

		if(user.BattleMode == UserData.BATTLE_MODE_VERSES)
		{
			user.SetElorating(battle.Win);
			user.SendVersesData();
			user.GetRanking();
		}

		if(DungeonBGM.instance != null)
		{
			DungeonBGM.instance.SetEndBGM(battle.Win);
		}
		if(EndPanel != null)
		{
			EndPanel.SetActive(true);
		}
		game.Save();
	}
}
