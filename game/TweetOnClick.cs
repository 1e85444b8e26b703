using UnityEngine;

public class TweetOnClick : BehaviourBase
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
        var b = DungeonController.instance.battle;

        // A win reports the floor reached; a loss also names the enemy that did the killing.
        string txt = (b.Win ? "ダンジョンに挑戦し、B" + b.Floor + "Fまで踏破しました！" : "ダンジョンに挑戦し、志半ばでB" + b.Floor + "Fで" + b.eBattler.Name + "に殺されました…") + " #b100rpg #b100s";
        string url = "http://b100s.example/";
        SocialConnector.Share(txt, url);
    }
}
