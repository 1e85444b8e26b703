using UnityEngine;

public class DisableOnClick : MonoBehaviour
{
	public GameObject target;
	public bool result;

	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}

	void OnClick()
	{
		// A null target is ignored. If result is true, clicking shows the target; if false, it
		// hides it.
		if(target != null)
		{
			target.SetActive(result);
		}
	}
}
