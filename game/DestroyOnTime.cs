using UnityEngine;

public class DestroyOnTime : BehaviourBase {
	
	public float DeathTime;
	
	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Lifetime counts from Awake, in scene time.
		if (Time.timeSinceLevelLoad > BornAt + DeathTime)
		{
			Destroy (gameObject);
		}
	}
}
