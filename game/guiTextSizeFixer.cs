/*
 * Every frame, sets the GUIText font size from the screen height or width, at sizePer160 points
 * per 160 pixels.
 */
using UnityEngine;

public class guiTextSizeFixer : MonoBehaviour
{
	public SIZEFIX fixTo;
	public float sizePer160;
	public enum SIZEFIX {HEIGHT,WIDTH};
	
	// Use this for initialization
	void Start ()
	{
		Resize ();
	}
	
	// Update is called once per frame
	void Update () {
	
		Resize ();
	}
	
	private void Resize(){
	
		if ( guiText == null ){ Debug.LogError("guiTextSizeFixer Error : No guiText exists."); return; }

		float	f;

		f = ( fixTo == SIZEFIX.HEIGHT ) ? Screen.height : Screen.width;
		// A height of 800 with sizePer160 of 20 gives 100, and any fraction is rounded down.
		f = f * sizePer160 / 160;


		guiText.fontSize = Mathf.FloorToInt(f);
	}
}
