using UnityEngine;

public class TargetFloorSlider : BehaviourBase
{
	public static TargetFloorSlider instance;

	public UILabel TargetLabel;

	UISlider slider;

	// Use this for initialization
	void Start ()
	{
		instance = this;
		slider = GetComponent<UISlider>();

		if(TargetLabel != null)
		{
			// Sets the slider's starting position from the last chosen floor.
			float floormax = game.user.BattleMode == UserData.BATTLE_MODE_EVENT ? 100 : game.user.TargetFloorMax;
			float value = game.user.LastTargetFloor / (floormax - 1.0f);
			float minus = 1.0f / floormax;

			slider.value = value - minus;
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(TargetLabel != null)
		{
			float floormax = game.user.TargetFloorMax;
			if(game.user.BattleMode == UserData.BATTLE_MODE_EVENT)
			{
				floormax = 100;
			}
			// Maps slider 0..1 to floors 1..floormax. With floormax 10, 0 gives 1F and 1 gives
			// 10F. In event mode the range is always 100.
			int target = Mathf.RoundToInt(slider.value * (floormax - 1)) + 1;
			TargetLabel.text = target + "F";
			user.LastTargetFloor = target;
		}
	}

	public void SetFloor(int NewFloor)
	{
		// One floor is a step of 1/(max-1). With a max of 10, each floor moves the slider by 1/9.
		slider.value += 1.0f / ((user.BattleMode == UserData.BATTLE_MODE_EVENT ? 100 : user.TargetFloorMax) - 1) * NewFloor;
	}
}
