using UnityEngine;

public class HideOnTime : MonoBehaviour
{
	public float HideTime;

	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Counts down frame time. Only the renderer is hidden; the object keeps running.
		HideTime-=Time.deltaTime;
		if(HideTime<=0)
		{
			GetComponent<MeshRenderer>().enabled = false;
		}
	}
}
