using UnityEngine;

public class LabelItemNum : BehaviourBase {
	public enum LABELTYPE {
		POSSESS,
		DROPLIST
	};
	public LABELTYPE type;
	UILabel label;
	// Use this for initialization
	void Start () {
		label = GetComponent<UILabel>();
	}
	
	// Update is called once per frame
	void Update () {
		if(type == LABELTYPE.POSSESS) {
			// Rewritten every frame, showing held items against a fixed cap, e.g. 37/200.
			label.text = user.PossessCount() + "/" + UserData.ITEM_MAX;
		}
		
	}
	
}
