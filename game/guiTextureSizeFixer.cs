/*
 * Every frame, resizes a GUITexture so one side scales with the screen at sizePer160 per 160
 * pixels while the texture keeps its aspect ratio. It also offsets the pixel inset so the chosen
 * anchor point sits at the object's position.
 */
using UnityEngine;

public class guiTextureSizeFixer : MonoBehaviour
{
	public ANCHOR_X anchorX;
	public ANCHOR_Y anchorY;
	public SIZEFIX fixTo;
	public float sizePer160;
	
	public enum ANCHOR_X {LEFT,CENTER,RIGHT}
	public enum ANCHOR_Y {TOP,CENTER,BOTTOM}
	public enum SIZEFIX {HEIGHT,WIDTH};

	
	// Use this for initialization
	void Start () {
		
		Resize ();
	}
	
	// Update is called once per frame
	void Update () {
		Resize();
	}
	
	private void Resize(){
		
		if ( guiTexture == null ){ Debug.LogError("guiTextureSizeFixer Error : No guiTexture exists."); return; }

		float xx = 0;
		float yy = 0;
		float width;
		float height;
		float scale;
		float size;
		float baseSize;
		float baseScreenSize;

		baseScreenSize = (fixTo == SIZEFIX.HEIGHT) ? Screen.height : Screen.width;
		baseSize = (fixTo==SIZEFIX.HEIGHT) ? guiTexture.texture.height : guiTexture.texture.width;
		size = baseScreenSize * sizePer160 / 160;
		// With a screen height of 800, sizePer160 of 20 and a 50x100 texture fixed to height, size
		// is 100 and scale is 1, giving an image 50 wide and 100 high.
		scale = size / baseSize;

		height = (fixTo==SIZEFIX.HEIGHT) ? size : 0;
		width = (fixTo==SIZEFIX.HEIGHT) ? guiTexture.texture.width * scale : size;
		Debug.Log(size);

		height = (fixTo==SIZEFIX.HEIGHT) ? height : guiTexture.texture.height * scale;

		switch(anchorX)
		{
			case ANCHOR_X.LEFT:
				xx = 0;
				break;
			case ANCHOR_X.CENTER:
				xx = -width/2;
				break;
			case ANCHOR_X.RIGHT:
				xx = -width;
				break;
		}


		// Screen y grows upward, so TOP puts the inset wholly below the position (yy = -height)
		// and BOTTOM puts it wholly above.
		switch(anchorY)
		{
			case ANCHOR_Y.TOP:
				yy = -height;
				break;
			case ANCHOR_Y.CENTER:
				yy = -height/2;
				break;
			case ANCHOR_Y.BOTTOM:
				yy = 0;
				break;
		}
		guiTexture.pixelInset = new Rect(xx,yy,width,height);
	}
}
