using UnityEngine;

public class VisibleEasyMode : BehaviourBase
{
	//	何らかが ture or false の時に表示するか
	public bool DisplayWhenEasy;
	private UIWidget widget;
	// Use this for initialization
	void Start ()
	{
		widget = GetComponent<UIWidget>();
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Shown only when the easy-mode flag matches DisplayWhenEasy; alpha zero hides it.
		widget.alpha = (user.EasyMode == DisplayWhenEasy ? 1 : 0);
	}
}
