/*
 * Each frame, writes into its label one number or message chosen by type. The numbers are user
 * gold, junk, treasure gold, item level sum, or the buy or extract price of the last selected item
 * in the matching list mode. Numbers are rewritten only when they change, while the archive count
 * and the dead-drops notice are rewritten every frame.
 */
using UnityEngine;

public class LabelGold : MonoBehaviour
{
	public TYPES type;
	public enum TYPES {GOLD,JUNK,TREASURE_GOLD,ITEMLEVELSUM
	, ARCHIVE, SHOPPRICE, EXTRACTPRICE
	, DEADITEMNUM}
	
	private GameData game;
	private UserData user;
	private float LastGold;
	private UILabel label;
	// Use this for initialization
	void Start ()
	{
		game = GameData.instance;
		user = game.user;
		label = GetComponent<UILabel>();
	}
	
	// Update is called once per frame
	void Update ()
	{
		float g = 0;
		if (type == TYPES.GOLD)
		{
			g = user.Gold;
		}
		if (type == TYPES.TREASURE_GOLD)
		{
			g = user.TreasureGold();
		}
		if (type == TYPES.JUNK)
		{
			g = user.Junk;
		}
		if (type == TYPES.ITEMLEVELSUM)
		{
			g = user.ItemLevelSum();
		}
		if(type == TYPES.SHOPPRICE)
		{
			// This is zero when nothing is selected or the list is in another mode, so the label
			// shows 0.
			g = 0;
			if(ItemButton.LastSelected != null && ItemListGrid.mode == ItemListGrid.ITEMMODE.BUY)
			{
				g = ItemButton.LastSelected.Itemdata.BuyGoldCost;
			}
		}
		if(type == TYPES.EXTRACTPRICE)
		{
			g = 0;
			if(ItemButton.LastSelected != null && ItemListGrid.mode == ItemListGrid.ITEMMODE.EXTRACT)
			{
				g = ItemButton.LastSelected.Itemdata.ExtractGoldCost;
			}
		}
		if (g != LastGold)
		{
			LastGold = g;
			label.text = LastGold.ToString("N0");
		}
		if (type == TYPES.ARCHIVE)
		{
			label.text = user.ArchiveNum();
		}
		if (type == TYPES.DEADITEMNUM)
		{
			if (game.user.DeadDrops.Count > 0)
			{
				label.text = "死亡時に落とした" + game.user.DeadDrops.Count + "個のアイテムが、ダンジョンに遺されています。 \n※再度死亡すると、これらのアイテムは完全にロストします。 ";
			}
			else
			{
				label.text = string.Empty;
			}
			
		}
	}
}
