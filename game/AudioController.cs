/*
 * Plays the attached AudioSource as background music or as a sound effect, using static switches
 * and volumes shared by each kind. Only one BGM source plays at a time: starting a new one stops
 * the source held in PlayingBGM, and StopThis clears that reference when the current one stops.
 */
using UnityEngine;

/*
	playOnAwake：
		最初からならすかどうか
	type：
		BGMかSEか
	delay:
		何秒待ってから鳴らすか
	static BgmPlay:
		BGMをならすかどうか
			（/をやったりだったり。うまく切り替えてください。）
	static Sepray:
		SEをならすかどうか
	static PlayingBGM:
		かかってるBGMを覚えておくために
	private _Play():
		ちょっと待つんだったら
*/

public class AudioController : MonoBehaviour
{
	private	static	bool	_bgm_play;
	private	static	bool	_se_play;

	public	static AudioSource	PlayingBGM;

	public	bool			playOnAwake;
	public	types			type;
	public	float			delay;


	private static float _bgm_volume = 1.0f;
	private static float _se_volume = 1.0f;

	public static bool BgmPlay
	{
		set { _bgm_play = value; }
		get { return _bgm_play; }
	}

	public static bool SePlay
	{
		set { _se_play = value; }
		get { return _se_play; }
	}

	public static float BgmVolume
	{
		set { _bgm_volume = value; }
		get { return _bgm_volume; }
	}

	public static float SeVolume
	{
		set { _se_volume = value; }
		get { return _se_volume; }
	}

	public enum types {SE, BGM};


	// Use this for initialization
	void Start ()
	{
		// Volume is read only once, at Start, so later changes to BgmVolume or SeVolume do not
		// reach this source.
		if ( audio ){ audio.volume = ( type == types.BGM ) ? BgmVolume : SeVolume; }
		if ( playOnAwake ){ PlayThis(); }
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}


	public
	void	PlayThis()
	{
		if (audio == null) { Debug.LogError("AudioController : No Audio exists."); }
		//	再生するかどうか
		if (BgmPlay && type == types.BGM)
		{
			_Play();

			if (PlayingBGM != null && PlayingBGM != audio){ PlayingBGM.Stop(); }
			PlayingBGM = audio;
		}
		else if (SePlay && type == types.SE)
		{
			_Play();
		}
	}

	//	OPが終了したあと鳴らすぜ！
	void	_Play()
	{
		// A positive delay defers the start by that many seconds, and zero or a negative delay
		// plays at once.
		if (delay > 0){ audio.PlayDelayed(delay); }
		else { audio.Play(); }
	}

	public
	void	StopThis()
	{
		audio.Stop();
		if (PlayingBGM == audio){ PlayingBGM = null; }
	}
}
