using UnityEngine;

public class SetEasyMode : BehaviourBase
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
        // Easy mode is only switched on here; this button never turns it off.
        user.EasyMode = true;
    }
}
