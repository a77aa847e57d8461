/*
 * Rescales this object whenever the screen size changes, so that the 960x640 reference layout fits
 * the screen. Start records the reference size as the current one, so the first rescale happens
 * only when the real screen size differs from it.
 */
using UnityEngine;

public class AutoScaleRenderer : MonoBehaviour {
	
	int mScreenWidth;
	int mScreenHeight;

	static int SCREEN_WIDTH = 960;
	static int SCREEN_HEIGHT = 640;
	
	void Start () {
		mScreenWidth = SCREEN_WIDTH;
		mScreenHeight = SCREEN_HEIGHT;		
	}
	
	void ScaleScreen () 
	{
		if ((float)Screen.width/(float)Screen.height < (float)SCREEN_WIDTH/(float)SCREEN_HEIGHT)
		{
			// When the screen is narrower than 3:2, the scale is taken from the reference height
			// that fits the width. Integer math runs first, so 1024x768 gives 960*768/1024 = 720
			// and a scale of 360. Wider screens use 640/2 = 320.
			float mScaleTemp = SCREEN_WIDTH*Screen.height/Screen.width;
			this.transform.localScale = new Vector3(mScaleTemp/2, mScaleTemp/2, 1);
		}
		else
		{
			float mScaleTemp = SCREEN_HEIGHT;
			this.transform.localScale = new Vector3(mScaleTemp/2, mScaleTemp/2, 1);
		}
	}

	void Update () {
		if ((mScreenWidth != Screen.width) || (mScreenHeight != Screen.height))
		{
			mScreenWidth = Screen.width;
			mScreenHeight = Screen.height;
			ScaleScreen();	
		}		
	}

}
