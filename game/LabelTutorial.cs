/*
 * Shows the hint for the user's current tutorial step, or destroys the label when RecentTutorial
 * is negative. Steps outside 0 to 5 leave the label text unchanged.
 */
using UnityEngine;

public class LabelTutorial : BehaviourBase
{
	// Use this for initialization
	void Start ()
	{
		if(user.RecentTutorial()>=0)
		{
			switch(user.RecentTutorial())
			{
				case 0:
					GetComponent<UILabel>().text = "ダンジョンに挑戦してみよう！";
					break;
				case 1:
					GetComponent<UILabel>().text = "アイテムを装備してみよう！";
					break;
				case 2:
					GetComponent<UILabel>().text = "再度ダンジョンに挑戦してみよう！";
					break;
				case 3:
					GetComponent<UILabel>().text = "アイテムを分解してみよう！";
					break;
				case 4:
					GetComponent<UILabel>().text = "アイテムを合成してみよう！";
					break;
				case 5:
					GetComponent<UILabel>().text = "10Fを突破しよう！";
					break;
			}
		}
		else
		{
			Destroy(gameObject);
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
}
