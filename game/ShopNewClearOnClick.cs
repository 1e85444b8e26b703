using UnityEngine;

public class ShopNewClearOnClick : BehaviourBase {
	// Use this for initialization
	void Start () {
        // Opening the shop screen clears the new-stock marker.
        game.user.shopnew = false;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
