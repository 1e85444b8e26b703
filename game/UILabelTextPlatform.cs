using UnityEngine;

public class UILabelTextPlatform : MonoBehaviour {

	public string TextPC;
	public string TextMobile;

	// Use this for initialization
	void Start () {
		// Always shows the mobile text; TextPC is never used here.
		GetComponent<UILabel>().text = TextMobile;
    }
	
	// Update is called once per frame
	void Update () {
	    
	}
}
