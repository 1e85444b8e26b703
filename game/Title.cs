using UnityEngine;

public class Title : BehaviourBase
{
	string str = "";

	void Awake()
	{
		// Allows landscape left and right only; both portrait orientations are disabled.
		Screen.orientation = ScreenOrientation.AutoRotation;

		bool flg;

		flg = true;
		Screen.autorotateToLandscapeRight = flg;
		Screen.autorotateToLandscapeLeft = flg;

		flg = false;
		Screen.autorotateToPortraitUpsideDown = flg;
		Screen.autorotateToPortrait = flg;

	}

	// Use this for initialization
	void Start ()
	{
		GameData.instance.Load();
		AudioController.BgmPlay = GameData.instance.user.BGMOn;
		AudioController.SePlay = GameData.instance.user.SEOn;
	}

	// Update is called once per frame
	void Update ()
	{
	
	}
}
