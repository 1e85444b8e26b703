/*
 * Each frame, shows its label only when the battle outcome matches its status: DEAD when the
 * player's battler died, CLEAR when it is alive on TargetFloorMax, and RETURN when it is alive on
 * any other floor.
 */
using UnityEngine;

public class BattleendPanelHeadLabel : BehaviourBase
{
	public STATUSTYPE status;
	public enum STATUSTYPE
	{
		RETURN,
		DEAD,
		CLEAR,
	}
	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
		BattleData battle = DungeonController.instance.battle;
		switch(status)
		{
			case STATUSTYPE.RETURN:
				GetComponent<UILabel>().enabled = (!battle.uBattler.dead)&&(battle.Floor!=user.TargetFloorMax);
				break;
			case STATUSTYPE.DEAD:
				GetComponent<UILabel>().enabled = battle.uBattler.dead;
				break;
			case STATUSTYPE.CLEAR:
				GetComponent<UILabel>().enabled = (!battle.uBattler.dead)&&(battle.Floor==user.TargetFloorMax);
				break;
		}
	}
}
