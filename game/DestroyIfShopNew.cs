using UnityEngine;

public class DestroyIfShopNew : BehaviourBase
{
	// Use this for initialization
	void Start ()
	{
		// Keeps this object only while user.shopnew is set.
		if(!game.user.shopnew)
		{
			Destroy(gameObject);
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
}
