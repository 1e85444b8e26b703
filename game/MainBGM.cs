using UnityEngine;

public class MainBGM : BehaviourBase
{
	public static MainBGM instance;

	// Use this for initialization
	void Start ()
	{
		// Starts at the saved BGM volume; ConfigSlider changes it through instance.
		audio.volume = user.BGMVolume;

		instance = this;
	}
}
