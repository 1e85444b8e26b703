/*
 * Awake limits auto rotation to the two landscape orientations. Start loads saved data before
 * copying the user's music and sound on/off flags into AudioController.
 */
using UnityEngine;

public class Title : BehaviourBase
{
	void Awake()
	{
		Screen.orientation = ScreenOrientation.AutoRotation;

		Screen.autorotateToLandscapeRight = true;
		Screen.autorotateToLandscapeLeft = true;

		Screen.autorotateToPortraitUpsideDown = false;
		Screen.autorotateToPortrait = false;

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
