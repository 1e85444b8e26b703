using UnityEngine;

public class HidePossessLimit : BehaviourBase {

	public bool Result;

	// Use this for initialization
	void Start ()
	{
		// With Result true, hides at 200 or more owned items; with false, hides below 200.
		if((user.PossessCount()>=UserData.ITEM_MAX)==Result)
		{
			gameObject.SetActive(false);
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
}
