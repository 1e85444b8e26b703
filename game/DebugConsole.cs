/*
 * Toggles a debug overlay with F3 or a ten-finger touch. While the overlay is on, it counts frames
 * and shows frames per second and heap use in the bottom tenth of the screen. The object survives
 * scene loads.
 */
using UnityEngine;

public class DebugConsole : MonoBehaviour {
	
	private bool debugMode;
	
	
	private int frame = 0;
	private const float FPS_MEASUREMENT_PERIOD = 1.0f;
	
	private float passTime = 0;
	
	private int lastFPS = -1;
	
	// Use this for initialization
	void Start () {
		DontDestroyOnLoad(gameObject);
	}
	
	// Update is called once per frame
	void Update () {
		if (Input.touchCount>=10)
		{
			debugMode = !debugMode;
		}

		if (Input.GetKeyDown (KeyCode.F3))
		{
			debugMode = !debugMode;
		}
		
		if (debugMode)
		{
			
			passTime += Time.deltaTime;
			
			frame ++;
			// Subtracting the period, instead of resetting to zero, keeps the leftover time, so
			// each count covers about one second.
			if (passTime>FPS_MEASUREMENT_PERIOD)
			{
				passTime-=FPS_MEASUREMENT_PERIOD;
				lastFPS = frame;
				frame = 0;
			}
		}
	}
	
	private void OnGUI()
	{
		if (debugMode)
		{
			
			Rect rect = new Rect (0,Screen.height*0.9f,Screen.width*1,Screen.height*0.1f);
			GUI.Box (rect,"Debug Mode");
			GUILayout.BeginArea (rect);
			GUILayout.Space(20.0f);
			GUILayout.Label ("FPS: " + lastFPS);
			GUILayout.Label ("Memory: " + (Profiler.usedHeapSize / (1024*1024)) + " / "+ (System.GC.GetTotalMemory(false)/(1024*1024)) +" MB" );
			
			GUILayout.EndArea();
		}
	}
}
