using UnityEngine;

public class DisplayOnFloor : BehaviourBase
{
	public int AllowFloor;

	// Use this for initialization
	void Start ()
	{
		// Stays only once MaxFloor reaches AllowFloor.
		if(user.MaxFloor < AllowFloor)
		{
			Destroy(gameObject);
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
}
