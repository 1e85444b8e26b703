using UnityEngine;

public class TargetFloorOnClick : BehaviourBase
{
    public int Changed;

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
        // Changed is passed on to the floor slider as set in the inspector.
        TargetFloorSlider.instance.SetFloor(Changed);
    }
}
