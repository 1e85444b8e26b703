using UnityEngine;

public class DestroyWhenTweenEnd : MonoBehaviour {
	
	public UITweener tween;
	// Use this for initialization
	void Start () {
		// Set replaces any other finish callbacks on the tween.
		EventDelegate.Set (tween.onFinished,this.OnFinished);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public void OnFinished()
	{
		Destroy (this.gameObject);
	}
}
