using UnityEngine;

public class LabelEnemyName : MonoBehaviour
{
	UILabel label;
	BattleData battle;

	// Use this for initialization
	void Start ()
	{
		label = GetComponent<UILabel>();
		battle = DungeonController.instance.battle;
	}
	
	// Update is called once per frame
	void Update ()
	{
		// A suffix is added only when elete is not NONE. For example, "Slime Lv3" gains a bracketed
		// elete name.
		label.text = battle.eBattler.Name + " Lv" + battle.eBattler.Level + (battle.eBattler.elete!=BattlerData.ELETETYPE.NONE?" (" + BattlerData.EleteName(battle.eBattler.elete) + ")" : string.Empty);
	}
}
