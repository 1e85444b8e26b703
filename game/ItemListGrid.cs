/*
 * Rebuilds the item buttons under this object from user data according to viewtype: five equip
 * slots, owned items, treasure drops plus any salvaged item, or shop stock. The static mode
 * decides how clicks are treated. Start resets the mode to VIEW, or to EXTRACT on the extract
 * scene, and the SHOP view forces BUY. Other scripts call RefreshList after changing user data.
 */
using UnityEngine;

public class ItemListGrid : MonoBehaviour
{
	public enum VIEWTYPE
	{
		EQUIP,
		POSSESS,
		DROPLIST,
		SHOP,
	}

	public enum ITEMMODE
	{
		VIEW,
		EQUIP,
		PROTECT,
		MIX,
		SELL,
		BUY,
		EXTRACT,
	}

	/// <summary>
	/// Holds only the grid whose Start ran last. Scripts that need a particular grid look it up by
	/// name with GameObject.Find.
	/// </summary>
	public static ItemListGrid instance;

	public VIEWTYPE viewtype;

	/// <summary>
	/// Static, so one mode is shared by every grid and persists across scene loads until a Start
	/// resets it.
	/// </summary>
	public static ITEMMODE mode = ITEMMODE.VIEW;

	GameData game;

	UserData user;



	// Use this for initialization
	void Start ()
	{
		instance = this;

		game = GameData.instance;
		user = game.user;

		mode = ITEMMODE.VIEW;
		if(Application.loadedLevelName == "extract")
		{
			mode = ITEMMODE.EXTRACT;
		}

		RefreshList();
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}

	public void RefreshList()
	{
		// Old children are deactivated as well as destroyed, because Destroy only takes effect at
		// the end of the frame and they would stay visible until then.
		if(transform.childCount > 0)
		{
			for(int i = 0; i < transform.childCount; i++)
			{
				GameObject obj = transform.GetChild(i).gameObject;
				obj.SetActive(false);
				Destroy(obj);
			}
		}

		GameObject baseObj = Resources.Load("Prefabs/ItemButton") as GameObject;

		switch(viewtype)
		{
		case VIEWTYPE.EQUIP:
			// There are always five slots, positions 1 to 5. An empty slot gets a blank button
			// with no icon and that slot's position name.
			for(int i = 0; i < 5; i++)
			{
				int position = i + 1;
				GameObject equipobj = NGUITools.AddChild(gameObject, baseObj);
				equipobj.name = "Item000";
				UserItemData userdata = user.NowEquip(position);
				if(userdata != null)
				{
					equipobj.GetComponent<ItemButton>().SetItemdata(userdata);
					equipobj.GetComponent<ItemButton>().Equiped = true;
					equipobj.transform.FindChild("ItemIcon").GetComponent<UISprite>().spriteName = userdata.Master().Image;
					equipobj.transform.FindChild("Label").GetComponent<UILabel>().text = string.Empty;
					equipobj.transform.FindChild("Protected").GetComponent<UISprite>().enabled = userdata.Protect;
					equipobj.transform.FindChild("ItemNew").GetComponent<UILabel>().enabled = userdata.IsNew;
				}
				else
				{
					equipobj.GetComponent<ItemButton>().SetBlank();
					equipobj.transform.FindChild("ItemIcon").GetComponent<UISprite>().enabled = false;
					equipobj.transform.FindChild("Label").GetComponent<UILabel>().text = UserItemData.ItemPositionName(position);
				}
			}
			break;
		case VIEWTYPE.POSSESS:

			// The list is sorted first, with the argument true only in SELL mode. Buttons are
			// named Item0001, Item0002 and so on in that sorted order.
			user.SortPossess(mode == ITEMMODE.SELL);
			int index = 1;
			foreach(UserItemData itemdata in user.Items)
			{
				GameObject itemobj = NGUITools.AddChild(gameObject, baseObj);
				itemobj.name = "Item" + index.ToString("D4");
				itemobj.GetComponent<ItemButton>().SetItemdata(itemdata);
				itemobj.transform.FindChild("ItemIcon").GetComponent<UISprite>().spriteName = itemdata.Master().Image;
				itemobj.transform.FindChild("Label").GetComponent<UILabel>().text = string.Empty;
				itemobj.transform.FindChild("Protected").GetComponent<UISprite>().enabled = itemdata.Protect;
				itemobj.transform.FindChild("ItemNew").GetComponent<UILabel>().enabled = itemdata.IsNew;

				index++;
			}
			break;

		case VIEWTYPE.DROPLIST:
			foreach(ItemData item in user.TreasureItems())
			{
				GameObject obj = NGUITools.AddChild(gameObject, baseObj);
				obj.GetComponent<ItemButton>().SetItemdata(item.NewItem());
				obj.transform.FindChild("ItemIcon").GetComponent<UISprite>().spriteName = item.Image;
				obj.transform.FindChild("Label").GetComponent<UILabel>().text = string.Empty;
			}

			if(game.user.Salvaged != null)
			{
				UserItemData salv = game.user.Salvaged;
				GameObject obj = NGUITools.AddChild(gameObject, baseObj);
				obj.GetComponent<ItemButton>().SetItemdata(salv);
				obj.transform.FindChild("ItemIcon").GetComponent<UISprite>().spriteName = salv.Master().Image;
				obj.transform.FindChild("Label").GetComponent<UILabel>().text = string.Empty;
			}
			break;
		case VIEWTYPE.SHOP:
			// Opening the shop view switches the shared mode to BUY.
			mode = ITEMMODE.BUY;
			foreach(ItemData item in user.ShopItems())
			{
				GameObject obj = NGUITools.AddChild(gameObject, baseObj);
				obj.GetComponent<ItemButton>().SetItemdata(item.NewItem());
				obj.transform.FindChild("ItemIcon").GetComponent<UISprite>().spriteName = item.Image;
				obj.transform.FindChild("Label").GetComponent<UILabel>().text = string.Empty;
			}
			break;
		}

		// Asks the UIGrid to lay out the newly added children.
		GetComponent<UIGrid>().repositionNow = true;
	}
}
