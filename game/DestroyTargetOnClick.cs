using UnityEngine;

public class DestroyTargetOnClick : MonoBehaviour {

	public GameObject Target;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	/// <summary>
	/// Removes only the target, not this object.
	/// </summary>
	void OnClick()
	{
		if (Target != null)
		{
			Destroy (Target);
		}
	}
}
