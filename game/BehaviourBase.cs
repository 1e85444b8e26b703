/*
 * Base class that records its creation time and caches the shared game data and its user in Awake.
 */
using UnityEngine;

public class BehaviourBase : MonoBehaviour {
	
	public float BornAt;
	public GameData game;
	public UserData user;
	
	
	protected void Awake()
	{
		BornAt = Time.timeSinceLevelLoad;
		game = GameData.instance;
		user = game.user;
	}
}
