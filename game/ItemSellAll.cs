using UnityEngine;

public class ItemSellAll : BehaviourBase
{
	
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
		user.SellAll();
		ItemListGrid.instance.RefreshList();
		// EquipGrid exists only in some scenes, so it is refreshed only if found.
		if(GameObject.Find("EquipGrid")!=null)
		{
			GameObject.Find("EquipGrid").GetComponent<ItemListGrid>().RefreshList();
		}
		GameObject.Find("ItemListGrid").GetComponent<ItemListGrid>().RefreshList();
	}
}
