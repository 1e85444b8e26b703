using UnityEngine;

public class clickSound : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Plays through this object's AudioController, so the global SE or BGM flags still apply.
	/// </summary>
	void OnMouseUpAsButton()
	{
		AudioController	ac = GetComponent<AudioController>();
		
		if ( ac != null ){ ac.PlayThis(); }
	}
}
