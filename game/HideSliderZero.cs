using UnityEngine;

public class HideSliderZero : MonoBehaviour {

	UISlider slider;
	public UISprite sprite;

	// Use this for initialization
	void Start () {
		slider = GetComponent<UISlider>();
	}
	
	// Update is called once per frame
	void Update () {
		// Hidden only at exactly zero.
		sprite.enabled = slider.value > 0;
	}
}
