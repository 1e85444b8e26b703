/*
 * Plays dungeon music on this object's AudioSource. Start applies the saved BGM volume and
 * publishes the instance. SetBGM picks a battle or boss track, and SetEndBGM plays a non-looping
 * win or lose track.
 */
using UnityEngine;

public class DungeonBGM : BehaviourBase
{
	public static DungeonBGM instance;

	int playbgm = 0;

	// Use this for initialization
	void Start ()
	{
		audio.volume = user.BGMVolume;

		instance = this;
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}

	public void SetBGM(bool boss,int floor)
	{
		int nextbgm = 0;
		if(boss)
		{
			nextbgm = 1;
		}
		// Later checks override earlier ones, so a boss on floor 100 gives 2, a boss on floor 1000
		// gives 3, other bosses give 1 and any non-boss floor gives 0.
		if(boss && floor == 100)
		{
			nextbgm = 2;
		}
		if(boss && floor == 1000)
		{
			nextbgm = 3;
		}
		if(playbgm != nextbgm)
		{
			playbgm = nextbgm;
			AudioClip clip;
			switch(playbgm)
			{
			case 1:
				clip = Resources.Load("Sounds/BGM/boss") as AudioClip;
				break;
			case 2:
				clip = Resources.Load("Sounds/BGM/boss100") as AudioClip;
				break;
			case 3:
				clip = Resources.Load("Sounds/BGM/boss1000") as AudioClip;
				break;
			case 0:
			default:
				clip = Resources.Load("Sounds/BGM/battle") as AudioClip;
				break;
			}
			audio.clip = clip;
			audio.Play();
		}

	}

	public void SetEndBGM(bool win)
	{
		audio.loop = false;
		audio.clip = Resources.Load ("Sounds/BGM/" + (win ? "win" : "lose")) as AudioClip;
		audio.Play ();
	}
}
