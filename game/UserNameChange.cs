using UnityEngine;

public class UserNameChange : BehaviourBase
{
	// Use this for initialization
	void Start ()
    {
        GetComponent<UILabel>().text = game.user.Name;
    }

	// Update is called once per frame
	void Update ()
    {
	}

    public void SetName(string n)
    {
        // The new name is kept in memory only; nothing here saves it.
        game.user.Name = n;
    }
}
