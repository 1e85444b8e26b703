/*
 * Binds a UISlider to one of the user's two saved volumes. Start copies the saved value into the
 * slider. Each change writes it back, and a BGM change also sets the live MainBGM volume when that
 * exists.
 */
using UnityEngine;

public class ConfigSlider : BehaviourBase
{
	public enum SLIDER_TYPE
	{
		BGM,
		SE,
	}

	public SLIDER_TYPE type;

	UISlider slider;

	// Use this for initialization
	void Start ()
	{
		slider = GetComponent<UISlider>();
		switch(type)
		{
			case SLIDER_TYPE.BGM:
				slider.value = user.BGMVolume;
				break;
			case SLIDER_TYPE.SE:
				slider.value = user.SEVolume;
				break;
		}
	}

	public void OnValueChange(float value)
	{
		switch(type)
		{
			case SLIDER_TYPE.BGM:
				user.BGMVolume = slider.value;
				if(MainBGM.instance != null)
				{
				MainBGM.instance.audio.volume = value;
				}
				break;
			case SLIDER_TYPE.SE:
				user.SEVolume = slider.value;
				break;
		}
	}
}
