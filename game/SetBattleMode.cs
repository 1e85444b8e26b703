using UnityEngine;

public class SetBattleMode : BehaviourBase
{
    public int mode;
	// Use this for initialization
	void Start ()
    {
	}

	// Update is called once per frame
	void Update ()
    {
	}

    void OnClick()
    {
        // One of UserData's BATTLE_MODE_ values, set per button in the inspector.
        game.user.BattleMode = mode;
    }
}
