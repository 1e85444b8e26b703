using UnityEngine;

public class UIPlaySoundVolume : BehaviourBase {
	// Use this for initialization
	void Start () {
		// Volume is read once at start, so later changes to SEVolume don't reach it.
		GetComponent<UIPlaySound>().volume = user.SEVolume;
    }
	
	// Update is called once per frame
	void Update () {
	}
}
