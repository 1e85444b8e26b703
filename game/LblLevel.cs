using UnityEngine;

public class LblLevel : MonoBehaviour
{
	UILabel lbl;

	// Use this for initialization
	void Start ()
	{
		lbl = GetComponent<UILabel>();
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Reads the level every frame, so it follows level-ups straight away.
		lbl.text = DungeonController.instance.battle.uBattler.Level + string.Empty;
	}
}
