using UnityEngine;

[System.Serializable]
public partial class AnimationSpeed : MonoBehaviour {

	// Time.time of the next speed change.
	float NextChange;

	public void FixedUpdate (){
		if(Time.time > NextChange){
			// Random speed between 0.4 and 1.1 keeps diggers out of step.
			GetComponent<Animation>()["dig"].speed = Random.Range(0.4f, 1.1f);
			NextChange = Time.time + 1.5f;
		}
	}
}
