/*
 * Schedules a local reminder when the app is paused, and cancels it on start, resume and quit. All
 * of these use one fixed key. Outside the dungeon and title scenes, pausing also saves the game.
 */
using UnityEngine;
using System;

public class NotificationManager : BehaviourBase
{
	private const string NOTICE_KEY = "b100s";
    private FelloPush component;

	void Start() {
		component = (FelloPush)gameObject.GetComponent("FelloPush");
		DontDestroyOnLoad(gameObject);

		ResetNotice();
	}

	void Update() {
	}

	//通知OFF, キャンセル
	void OnApplicationPause(bool pause) {
		if( pause) {
			if( Application.loadedLevelName == "dungeon")
			{
				// The reminder fires after 60 seconds in the dungeon, and otherwise after 60*60*24
				// = 86400 seconds, one day.
				SetNotice( "ダンジョンでの戦闘が継続しています！" , 60*1 );
			}else{
				SetNotice( "冒険とまだ見ぬお宝が、あなたを待っています。" , 60*60*24 );
			}
			if( Application.loadedLevelName != "dungeon" && Application.loadedLevelName != "title")
			{
				game.Save();
			}

		}else if(component != null) {
			ResetNotice();
		}
	}

	/**
     * 通知セット.
     */
	void SetNotice(string text,float AddSec) {
		// Without a FelloPush component, scheduling does nothing.
		if( component == null )
		{
			return;
		}
		Debug.Log ("SetNotice(" + text + "," + AddSec  + ")");
		DateTime date = DateTime.UtcNow;
		// The fire time is UTC now plus AddSec seconds.
		date=date.AddSeconds (AddSec);
		component.ScheduleLocalNotification( text , date , NOTICE_KEY);
		Debug.Log ("SetNotice(" + text + "," + AddSec + ") End");
	}
	
	/**
     * 通知キャンセル.
     */
	void ResetNotice() {
		if( component == null )
		{
			return;
		}
		Debug.Log("ResetNotice()");
		component.CancelLocalNotification( NOTICE_KEY );
		Debug.Log("ResetNotice() End");
	}

	void OnApplicationQuit() {
		ResetNotice();
	}
}
