/*
 * Fills a UILabel once at start with rating and rank or battle-count text, per type.
 */
using UnityEngine;

public class VersesLabel : BehaviourBase
{
	public enum LABEL_TYPE{
		RATING,
		BUTTON,
	}
	
	public LABEL_TYPE type;
	
    // Use this for initialization
    void Start ()
	{
		switch(type){
			case LABEL_TYPE.RATING:
				// A Ranking of zero or below shows fixed text instead of a number.
				GetComponent<UILabel>().text = "レート " + game.user.EloRating.ToString("N0") + "\n" + (game.user.Ranking > 0? game.user.Ranking.ToString("N0") + "位": "圏外");
				break;
			case LABEL_TYPE.BUTTON:
				// With no battles left, the button shows a shortfall message instead.
				if(game.user.BattleNum() > 0f){
					GetComponent<UILabel>().text = "対戦する (" + game.user.BattleNum().ToString("N0") + "/5)";
				}
				else{
					GetComponent<UILabel>().text = "対戦回数が不足しています。";
				}
				break;
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}
}
