using UnityEngine;

public class DisplayEventDungeon : BehaviourBase
{
	// Use this for initialization
	void Start ()
	{
		// Kept only in BattleMode 1.
		if(game.user.BattleMode != 1)
		{
			Destroy(gameObject);
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
}
