using UnityEngine;

public class ClickMoveScene : MonoBehaviour {
	
	public string scene;
	public bool ReturnButton;
	
	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update(){
		// Escape is the Android back key, so only return buttons react to it.
		if (Input.GetKeyDown (KeyCode.Escape) && ReturnButton)
		{
			OnClick();
		}
	}
	
	private void OnClick()
	{
		Application.LoadLevel(scene);
	}
}
