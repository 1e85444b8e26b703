using UnityEngine;
using System.Collections;

public class VersesBattleStart : BehaviourBase
{
	public int mode;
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
		//	選んだバトルモードを設定するよー
		if(mode >= 0){
			// A negative mode leaves the previously chosen battle mode untouched.
			game.user.BattleMode = mode;
		}

		if(mode == UserData.BATTLE_MODE_VERSES){
			// Versus needs remaining battles; with none the click does nothing.
			if(game.user.BattleNum() <= 0){
				return;
			}
			StartCoroutine(StartVerses());
		}
		else{
			Application.LoadLevel("dungeon");
		}
	}
	
	IEnumerator StartVerses()
	{
		yield return 0;
		GameObject.Find("WaitPanel").GetComponent<UIPanel>().enabled = true;
		// Cleared first so only a result from this request ends the wait.
		game.user.ConflictData = null;
		KiiCloudData.instance.GetNextVersesData();
		StartCoroutine(WaitForVerses());
	}
	
	IEnumerator WaitForVerses()
	{
		yield return 0;
		// Polls every 0.1 s for at most about 10 s; breaks as soon as data arrives.
		float MaxTime = 10;
		while(MaxTime > 0)
		{
			if(game.user.ConflictData != null) break;
			yield return new WaitForSeconds(0.1f);
			MaxTime -= 0.1f;
		}
		
		// 対戦相手が見つかったら
		if(game.user.ConflictData != null)
		{
			Application.LoadLevel("dungeon");
		}
		// 対戦相手を見つけられなかったら
		else
		{
			// No opponent found: hide the wait panel so the menu is usable again.
			GameObject.Find("WaitPanel").GetComponent<UIPanel>().enabled = false;
		}
	}
}
