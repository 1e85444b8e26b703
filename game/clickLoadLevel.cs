/*
 * Loads the named level on a screen click (SCREEN), on a click on this object (OBJECT), or
 * automatically after autoLoadSecond. Update does neither the screen-click load nor the automatic
 * load until allowSecond has passed since the level loaded.
 */
using UnityEngine;

public class clickLoadLevel : MonoBehaviour
{
	public string	level;
	public types	type;
	public enum types { SCREEN, OBJECT }

	//	autoLoadSecondが0のとき常時読み込みしない
	public float allowSecond;
	public float autoLoadSecond;

	//	３秒後に自動でタイトル画面に行きたい場合はこれを使う。




	// Use this for initialization
	void Start ()
	{

	}


	void Update ()
	{
		if ( Time.timeSinceLevelLoad < allowSecond ){ return; }

		if ( type == types.SCREEN && Input.GetMouseButtonDown(0) )
		{
			Application.LoadLevel(level);
		}

		if ( autoLoadSecond > 0 && Time.timeSinceLevelLoad > autoLoadSecond )
		{
			Application.LoadLevel(level);
		}



	}



	void OnMouseUpAsButton()
	{
		if ( type == types.OBJECT )
		{
			Application.LoadLevel(level);
		}
	}
}
