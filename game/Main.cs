using UnityEngine;

public class Main : BehaviourBase
{
	void Awake ()
	{
		base.Awake();

		// Pays out the rewards held from the last run, if any, then saves.
		user.FinishTreasureDeal();

		game.Save();

		// Only on the frame this object wakes with M pressed: grants the listed items with every
		// parameter multiplied by 100.
		if(Input.GetKeyDown(KeyCode.M))
		{
			int[] items = {115,118,119,120,121,116};
			foreach(int i in items)
			{
                ItemData item = ItemData.MasterByID(i);

                UserItemData userdata = item.NewItem();
                userdata.Params = userdata.CopyParams();
                
                foreach(ItemData.ItemParamData param in userdata.Params)
				{
					param.Value *= 100;
				}
				game.user.GainGeneratedItem(userdata);
			}
		}
	}

	// Use this for initialization
	void Start ()
	{
		if(game.user.AdsView)
		{
			game.user.AdsView = false;
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}

	void OnGUI()
	{

	}
}
