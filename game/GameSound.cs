/*
 * Plays named sound effects through a static instance that survives scene loads. Each Play method
 * passes a clip name to one helper, which plays it at the user's effect volume.
 */
using UnityEngine;

public class GameSound : BehaviourBase
{
	public static GameSound instance;

	// Use this for initialization
	void Start ()
	{
		// GameSound.instance stays null until this object's Start runs.
		instance = this;
		DontDestroyOnLoad( gameObject );
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}



	private void _play( string path )
	{
		// The clip is loaded from Resources under Sounds/SE/ on every call and played at the world
		// origin.
		AudioSource.PlayClipAtPoint(( AudioClip )Resources.Load( "Sounds/SE/"+path ), Vector3.zero, game.user.SEVolume );
	}

	/* SE 再生 */
	public void PlayDecide()
	{
		_play("decide");
	}
	public void PlayCancel()
	{
		_play("cancel");
	}

	public void PlayUAttack()
	{
		_play("uattack" );
	}

	public void PlayEAttack()
	{
		_play("eattack");
	}
	public void PlayEquip()
	{
		_play("equip");
	}
	public void PlayItem()
	{
		_play("item");
	}
	public void PlayMiss()
	{
		_play("miss");
	}
	public void PlayTrap()
	{
		_play("trap");
	}
	public void PlayHeal()
	{
		_play("heal");
	}
	public void PlayKill()
	{
		_play("kill");
	}
}
