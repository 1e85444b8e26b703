using UnityEngine;
using System;

public class TestLabel : BehaviourBase {

	// Use this for initialization
	void Start() {
		// Displays the whole user state MsgPack-packed as Base64, including the Kii login fields.
		GetComponent<UILabel>().text = Convert.ToBase64String(MsgPackHelper.Pack(user));
	}

	// Update is called once per frame
	void Update() {

	}
}
