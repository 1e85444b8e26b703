using UnityEngine;

public class ResetButton : BehaviourBase
{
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
		// Overwrites saved data with fresh data, with user pointing at the new copy.
		game = new GameData();
		user = game.user;
		game.Save ();
		Application.LoadLevel( "title" );
	}

}
