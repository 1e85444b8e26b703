/*
 * Clears the user's new-item flags on a click or the Escape key, then rebuilds the item grid and
 * any equip grid.
 */
using UnityEngine;

public class ItemNewClearOnClick : BehaviourBase {

	void Update ()
	{
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			OnClick();
		}
	}

	void OnClick()
	{
		user.ClearIsNew();
		GameObject.Find("ItemListGrid").GetComponent<ItemListGrid>().RefreshList();
		if(GameObject.Find("EquipGrid") != null)
			GameObject.Find("EquipGrid").GetComponent<ItemListGrid>().RefreshList();
	}
}
