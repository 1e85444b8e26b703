/*
 * Maps a slider value in 0..1 to game speed and stores it in the user's BattleSpeed.
 */
using UnityEngine;

public class BattleSpeedSlider : BehaviourBase {
	
	private UISlider slider;

	// Use this for initialization
	void Start () {
		slider = GetComponent<UISlider>();
		slider.value = game.user.BattleSpeed;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public void SetSpeed(float value)
	{
		if (slider != null)
		{
			// A value of 0 gives timeScale 1 and a value of 1 gives 10. Above 1 the frame-rate
			// target drops, so scale 10 gives a target of 20.
			Time.timeScale = 1 + 9 * slider.value;
			game.user.BattleSpeed = slider.value;
			if (Time.timeScale> 1)
			{
				Application.targetFrameRate = (int)(30 - Time.timeScale);
			}
			else
			{
				Application.targetFrameRate = 30;
			}
		}
	}
}
