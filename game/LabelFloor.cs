using UnityEngine;

public class LabelFloor : BehaviourBase
{
	UILabel lbl;

	// Use this for initialization
	void Start ()
	{
		// Removed in versus mode. lbl is still assigned because the object lasts until the end of
		// the frame.
		if(game.user.BattleMode == UserData.BATTLE_MODE_VERSES)
		{
			Destroy(gameObject);
		}
		lbl = GetComponent<UILabel>();
	}
	
	// Update is called once per frame
	void Update ()
	{
		lbl.text = DungeonController.instance.battle.Floor + "F";
	}
}
