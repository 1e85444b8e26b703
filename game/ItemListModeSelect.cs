/*
 * A toggle for the shared ItemListGrid mode. Each frame its sprite turns green when its mode is
 * active. A click clears the selection, then sets its mode, or VIEW if already active.
 */
using UnityEngine;

public class ItemListModeSelect : MonoBehaviour
{
	public ItemListGrid.ITEMMODE mode;

	UISprite sprite;

	// Use this for initialization
	void Start ()
	{
		sprite = GetComponentInChildren<UISprite>();
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(mode==ItemListGrid.mode)
		{
			sprite.color = Color.green;
		}
		else
		{
			sprite.color = Color.white;
		}
	}

	void OnClick()
	{
		if(ItemButton.LastSelected != null)
		{
			ItemButton.LastSelected.SelectedSprite.enabled = false;
		}
		ItemButton.LastSelected = null;

		if(ItemListGrid.mode == mode){
			ItemListGrid.mode = ItemListGrid.ITEMMODE.VIEW;
		} else {
			ItemListGrid.mode = mode;
		}

		Debug.Log(ItemListGrid.mode);
	}
}
