/*
 * Sets up an Android ad plugin through JNI calls and places four icon ads in a row near the bottom
 * of the screen, on an object that survives scene loads. On pause it stops the ads. On resume it
 * fetches the current activity again, reactivates the plugin and restarts the ads.
 */
using UnityEngine;

public class CmSpace : MonoBehaviour {
	
	private AndroidJavaClass  unityPlayer;
	private AndroidJavaObject activity;
	private AndroidJavaClass plugin;
	// Use this for initialization
	void Start () {
		
		DontDestroyOnLoad(gameObject);
		
		unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
	
		plugin = new AndroidJavaClass("jp.basicinc.gamefeat.android.unity.GameFeatUnityPlugin");
	
		/*activateGF(Activity activity, boolean isLandscape,
            boolean isTesting, boolean autoFinish)*/
		plugin.CallStatic ("activateGF", activity,false,true,true);
		
		
		// Each icon is a square a tenth of the screen height, placed at 90% of the height; on a
		// 1000-pixel-high screen that gives size 100 and y 900.
		int size = (int)(Screen.height * 0.1f);
		float y = Screen.height*0.9f;
		/*setIconAd(Activity activity, int width, int height,
            float x, float y)*/
		plugin.CallStatic ("setIconAd",activity,size,size,Screen.width*0.5f - size * 2.5f,y);
		plugin.CallStatic ("setIconAd",activity,size,size,Screen.width*0.5f - size * 1.5f,y);
		plugin.CallStatic ("setIconAd",activity,size,size,Screen.width*0.5f + size * 1.5f,y);
		plugin.CallStatic ("setIconAd",activity,size,size,Screen.width*0.5f + size * 2.5f,y);
		
		plugin.CallStatic ("loadIconAd",activity);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void  OnApplicationPause(bool pauseStatus ){
		if(pauseStatus)
		{
			plugin.CallStatic ("stopIconAd",activity);
		}
		else
		{	unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
	
			plugin = new AndroidJavaClass("jp.basicinc.gamefeat.android.unity.GameFeatUnityPlugin");
	
			plugin.CallStatic ("activateGF", activity,false,true,false);
			
			plugin.CallStatic ("startIconAd",activity);
		}
	}
}
