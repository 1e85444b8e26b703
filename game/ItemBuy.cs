/*
 * Acts on the item in ItemButton.LastSelected when clicked. It either buys that item from the shop
 * list or extracts it, charging gold and rebuilding the item grid.
 */
using UnityEngine;

public class ItemBuy : BehaviourBase
{
	public enum BUYTYPE
	{
		BUY,
		EXTRACT,
	}

	public BUYTYPE type;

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
		if(ItemButton.LastSelected != null)
		{
			switch(type)
			{
				case BUYTYPE.BUY:
					UserItemData buydata = ItemButton.LastSelected.Itemdata;
					if(user.Gold >= buydata.BuyGoldCost)
					{
						GameSound.instance.PlayEquip();
						user.LoseGold(buydata.BuyGoldCost);
						user.GainItem(buydata.Master());
						user.ShopList.Remove(buydata.MasterID);
						ItemListGrid.instance.RefreshList();
					}					
					break;
				case BUYTYPE.EXTRACT:
					UserItemData extdata = ItemButton.LastSelected.Itemdata;
					// An item whose master Pos is 0 cannot be extracted, so the click does
					// nothing.
					if(extdata.Master().Pos == 0)
					{
						return;
					}
					// Without enough gold, both branches do nothing: no sound, no charge and no
					// refresh.
					if(user.Gold >= extdata.ExtractGoldCost)
					{
						GameSound.instance.PlayEquip();
						
						user.LoseGold(extdata.ExtractGoldCost);
						user.LostItem(extdata);
						user.GainGeneratedItem(extdata.ExtractedItem());
						
						
						ItemListGrid.instance.RefreshList();
					}					
					break;
			}

		}
	}
}
