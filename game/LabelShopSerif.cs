/*
 * Shows a shopkeeper line on the label in Start and counts the visit, with a separate counter for
 * each shop type. The JUNK type neither changes the text nor counts.
 */
using UnityEngine;

public class LabelShopSerif : BehaviourBase
{
	public enum SHOPTYPE
	{
		SHOP,
		EXTRACT,
		JUNK,
	}

	public SHOPTYPE type;

	// Use this for initialization
	void Start ()
	{
		switch(type)
		{
		case SHOPTYPE.SHOP:
			if(user.ShopOpenNum>0)
			{

				string[] texts = {"アンタも大変そうねーこんな辺鄙なところで仕事なんて\nいったい、何の仕事してるのよ？",
									"アタシも自分で戦えたら戦って稼ぐんだけどね～\n物あさりしかできないんだ、逃げ足だけは速いからさ",
									"アンタいつまでこの辺にいんの？しばらくいる？\nえ？十劫？ねぇ、十劫ってどんくらい？",
									"お金が必要な理由？それ聞くならアンタの仕事も教えてよ～\n…あれ？なんで必要だったんだっけ…　あれ…？",};

				// The counter is read before it is incremented. The first visit (0) keeps the
				// label's own text, and later visits cycle: 1 gives text 0, 4 gives text 3 and 5
				// gives text 0 again.
				GetComponent<UILabel>().text = "アネット\n「" + texts[(int)((user.ShopOpenNum - 1) % 4)] + "」";
			}
			user.ShopOpenNum++;
			break;
		case SHOPTYPE.EXTRACT:
			if(user.ExtractOpenNum>0)
			{
				string[] texts = {"アイテムは幾らあっても足りないから、ジャンジャン持ってこい。\n完成までの道のりは、長いからの。",
					"この地は素晴らしいの。邪悪な瘴気と秘宝に溢れておる。\n人が正気でいられる場所ではないが、我らには関係がないしの。",
					"魔王とやらも大した事ないの。こんなヤツに倒されるんじゃから。\nしょせんは借り物の力、と言ったところかの。",
					"お前は不思議なヤツじゃの。若いのに完成されているというか…\nま、それだけお前は愛されているということじゃの。"};
				GetComponent<UILabel>().text = "魔女ルゥ\n「" + texts[(int)((user.ExtractOpenNum - 1) % 4)] + "」";
			}
			user.ExtractOpenNum++;
			break;
		case SHOPTYPE.JUNK:
			break;
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
}
