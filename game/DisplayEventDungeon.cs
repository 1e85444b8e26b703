using UnityEngine;

public class DisplayEventDungeon : BehaviourBase
{
	// Use this for initialization
	void Start ()
	{
		// Kept only in event mode.
		if(game.user.BattleMode != UserData.BATTLE_MODE_EVENT)
		{
			Destroy(gameObject);
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
}
