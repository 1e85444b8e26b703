/*
 * Fills this object's UILabel from the battle log, both on enable and when InstanceSetText reaches
 * the instance that Start stored.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;

public class DungeonBattleLog : MonoBehaviour
{
	public static DungeonBattleLog instance;

	// Use this for initialization
	void Start ()
	{
		instance = this;
	}

	public static void InstanceSetText()
	{
		if(instance==null)return;
		instance.SetText();
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}

	void OnEnable()
	{
		SetText();
	}

	public void SetText()
	{
		UILabel label = GetComponent<UILabel>();

		List<string> recent = DungeonController.instance.battle.BattleLog.Take(100).ToList<string>();
		label.text = string.Empty;
		foreach(string line in recent)
		{
			// Each line is prepended, so the first of the taken entries ends up at the bottom of
			// the label.
			label.text = line + "\n" + label.text;
		}
	}
}
