using UnityEngine;

/// <summary>
/// One slot of an ItemListGrid; a click acts on its item by ItemListGrid.mode.
/// </summary>
public class ItemButton : BehaviourBase
{
	/// <summary>
	/// The item picked for a mix, a buy or an extract; its SelectedSprite is on.
	/// </summary>
	public static ItemButton LastSelected;

	public UserItemData Itemdata;
	public UISprite SelectedSprite;
	public bool Equiped;

	bool blank;

	/// <summary>
	/// Called right after NGUITools.AddChild, before Start.
	/// </summary>
	public void SetItemdata(UserItemData data)
	{
		Itemdata = data;
		SelectedSprite = transform.FindChild("Selected").GetComponent<UISprite>();
		SelectedSprite.enabled = false;
	}

	/// <summary>
	/// An empty equip slot; clicks do nothing.
	/// </summary>
	public void SetBlank()
	{
		blank = true;
	}

	void OnClick()
	{
		if(blank)
		{
			return;
		}

		switch(ItemListGrid.mode)
		{
		case ItemListGrid.ITEMMODE.VIEW:
			UITooltip.ShowText(Itemdata.Master().Name + "\n\n" + Itemdata.ItemDesc());
			break;
		case ItemListGrid.ITEMMODE.EQUIP:
			if(Equiped)
			{
				user.UnarmItem(Itemdata);
			}
			else
			{
				// A Pos 0 item is not equipped; EquipItem ignores it.
				user.EquipItem(Itemdata, Itemdata.Master().Pos);
			}
			if(GameSound.instance != null)
			{
				GameSound.instance.PlayEquip();
			}
			RefreshGrids();
			break;
		case ItemListGrid.ITEMMODE.PROTECT:
			Itemdata.SetProtect();
			RefreshGrids();
			break;
		case ItemListGrid.ITEMMODE.SELL:
			if(!Itemdata.Protect)
			{
				user.SellItem(Itemdata);
			}
			RefreshGrids();
			break;
		case ItemListGrid.ITEMMODE.MIX:
			// The first click picks the base, the next one the material.
			if(LastSelected == null || LastSelected == this)
			{
				Select();
			}
			else
			{
				GameObject panel = GameObject.Find("ItemMixPanel");
				panel.GetComponent<ItemMixPanel>().SetItem(LastSelected.Itemdata, Itemdata);
				panel.GetComponent<UIPanel>().enabled = true;
			}
			break;
		case ItemListGrid.ITEMMODE.BUY:
		case ItemListGrid.ITEMMODE.EXTRACT:
			Select();
			break;
		}
	}

	void Select()
	{
		if(LastSelected != null)
		{
			LastSelected.SelectedSprite.enabled = false;
		}
		LastSelected = this;
		SelectedSprite.enabled = true;
	}

	void RefreshGrids()
	{
		// EquipGrid exists only in some scenes, as ItemSellAll finds it.
		if(GameObject.Find("EquipGrid") != null)
		{
			GameObject.Find("EquipGrid").GetComponent<ItemListGrid>().RefreshList();
		}
		GameObject.Find("ItemListGrid").GetComponent<ItemListGrid>().RefreshList();
	}
}
